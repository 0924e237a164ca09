/*
 * Renders the whole app through a ProgramContext built for a role, or for none, opens a route and
 * checks what the shell shows: menu sections by role, the header's user and client, the
 * breadcrumb, notifications, culture switching, the not-found page and the sign-in redirect.
 * Checks on content that shows up after the first render go through WaitForAssertion, which
 * retries as the app re-renders. The checks after it then run on the settled markup.
 */
using B2BAdmin50.Pages;
using B2BAdmin50.Shared;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace B2BAdmin50.Tests;

public class ShellTests
{
    /// <summary>
    /// Returns the trimmed menu section headers in document order, so the comparisons also check
    /// their order.
    /// </summary>
    private static string[] MenuSections(Bunit.IRenderedComponent<App> app) =>
        app.FindAll(".menu-section-header").Select(h => h.TextContent.Trim()).ToArray();

    [Fact]
    public void AdminSeesClaimsPassesGeneralPolicyAndGetsItsMenuSections()
    {
        using var ctx = new ProgramContext("Admin");
        var app = ctx.Open("/AuthDetails");
        // Admin gets four sections, in exactly this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "General", "Settings", "Content", "Sync" }, MenuSections(app)));
        Assert.Contains("extension_testRole", app.Markup);
        Assert.Contains("General policy", app.Markup);
        // Checks that the refusal text is absent as well as that the granted text is present.
        Assert.DoesNotContain("No general policy", app.Markup);
    }

    [Fact]
    public void OrderManagerIsRefusedGeneralPolicyAndSeesOnlyTheGeneralSection()
    {
        using var ctx = new ProgramContext("OrderManager");
        var app = ctx.Open("/AuthDetails");
        app.WaitForAssertion(() => Assert.Contains("No general policy", app.Markup));
        Assert.Equal(new[] { "General" }, MenuSections(app));
    }

    /// <summary>
    /// Casts to bUnit's fake navigation manager so the tests can read Uri and History; the cast
    /// throws if the context registers another NavigationManager.
    /// </summary>
    private static BunitNavigationManager Navigation(ProgramContext ctx) =>
        (BunitNavigationManager)ctx.Services.GetRequiredService<NavigationManager>();

    [Fact]
    public void HeaderShowsUserAndSelectedClientAndLogoutGoesToSignOut()
    {
        using var ctx = new ProgramContext();
        // Replaces Authentication with a stub, so following the logout link renders no real
        // authentication component.
        ctx.ComponentFactories.AddStub<Authentication>();
        var app = ctx.Open("/AuthDetails");
        app.WaitForAssertion(() => Assert.Equal("Demo Client d.o.o.", app.Find(".user-status").TextContent));
        Assert.Equal("Test User", app.Find(".user-name").TextContent);
        app.FindAll(".dropdown-user a.dropdown-item").Single(a => a.TextContent.Contains("Logout")).Click();
        Assert.Equal("http://localhost/authentication/logout", Navigation(ctx).Uri);
    }

    [Fact]
    public void PageTrailShowsInTheHeaderBreadcrumb()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Currency");
        app.WaitForAssertion(() => Assert.Equal("/Settings/Currency", app.Find(".breadcrumb li:last-child a").GetAttribute("href")));
        Assert.Equal("Currencies", app.Find(".breadcrumb li:last-child a").TextContent);
    }

    [Fact]
    public void NotifyListsUnreadAndReadAllEmptiesItOnTheServer()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/AuthDetails");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Image import", "Sales list import" },
            app.FindAll(".dropdown-notification .media-heading").Select(h => h.TextContent)));
        app.Find(".dropdown-notification .dropdown-menu-header .cursor-pointer").Click();
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".dropdown-notification .media-heading")));
        // Read-all must be saved as well as shown: every Notification row in the store must end
        // with Read true.
        Assert.All(ctx.Store.Rows("Notification"), n => Assert.True((bool?)n["Read"]));
    }

    [Fact]
    public void ChoosingAnotherCultureSetsSavesAndReloads()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/AuthDetails");
        app.FindComponent<CultureSwitcher>().Find("select").Change("sr");
        Assert.Equal("sr", ctx.JSInterop.VerifyInvoke("blazorCulture.set").Arguments[0]);
        app.WaitForAssertion(() => Assert.Equal("sr", (string)ctx.Store.Seed["language"]));
        // Reloading the current page with ForceLoad is what applies the chosen culture.
        Assert.Contains(Navigation(ctx).History, h => h.Uri == "http://localhost/AuthDetails" && h.Options.ForceLoad);
    }

    [Fact]
    public void UnknownAddressShowsNotFoundTextAndTheDashboard()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/no-such-page");
        Assert.Contains("Sorry, there's nothing at this address.", app.Markup);
        // The not-found route still renders the dashboard cards below the message.
        Assert.NotNull(app.Find("#draggable-cards"));
    }

    [Fact]
    public void SignedOutUserIsSentToSignIn()
    {
        // A null role builds a signed-out user.
        using var ctx = new ProgramContext(role: null);
        ctx.ComponentFactories.AddStub<Authentication>();
        ctx.Open("/SelectClient");
        // Only the first navigation is checked, and its returnUrl is the base address, not
        // /SelectClient.
        Assert.Equal("authentication/login?returnUrl=http://localhost/", Navigation(ctx).History.First().Uri);
    }
}
