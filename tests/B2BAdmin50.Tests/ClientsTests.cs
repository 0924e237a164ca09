/*
 * Drives the client pages of the rendered App as bUnit components, and checks both the markup and
 * the rows in the context's store. Each test builds its own ProgramContext, opens a route, waits
 * for the grid or form to fill, and acts through On. It then reads the result back from the grid
 * with Column or from the store with Client. Column maps a header caption to a cell position, so
 * it relies on header and body rows sharing the same cell order.
 */
using AngleSharp.Dom;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using B2BAdmin50.Server;

namespace B2BAdmin50.Tests;

public class ClientsTests
{
    /// <summary>
    /// Upper bound for every WaitForAssertion here; the asserting lambda is retried until it stops
    /// throwing or this much time has passed.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);
    /// <summary>
    /// Uid of the client row that Client looks up, also used as the last segment of the details
    /// route.
    /// </summary>
    private const string Kafeterija = "b1a00000-0000-4000-8000-000000000001";
    /// <summary>
    /// Uid used in the registration route and later looked up among the clients rows once
    /// activated.
    /// </summary>
    private const string Pekara = "b1a00000-0000-4000-8000-000000000004";

    private static string[] Column(IRenderedComponent<App> app, string header)
    {
        // IndexOf gives -1 when the caption is absent; reading any row then throws, which inside a
        // wait only causes another try, while with no rows the result is simply empty.
        var index = app.FindAll(".sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf(header);
        return app.FindAll(".sf-grid-table tbody tr.e-row").Select(r => r.QuerySelectorAll("td")[index].TextContent.Trim()).ToArray();
    }

    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // With text null the first match wins. Otherwise an element matches on exact trimmed text,
        // or, because && binds tighter than ||, a TR matches when its text merely contains text,
        // so a row can be picked by one cell value.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    /// <summary>
    /// Single throws when no row or several rows carry the uid, which inside a wait is retried.
    /// </summary>
    private static JsonObject Client(ProgramContext ctx, string uid) => ctx.Store.Rows("clients").Single(c => (string)c["uid"] == uid);

    [Fact]
    public void ClientsListsClientsFiltersByNameAndLinksToDetails()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Clients");
        // Assert.Equal on arrays also checks order, so this is the grid's row order as rendered.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Market Nis", "Hotel Novi Sad", "Kafeterija Beograd" }, Column(app, "Name")), Timeout);
        // Waits only until the filter bar exists; the act does nothing.
        On(app, ".sf-grid-filterbar input", null, e => { });
        // The filter cell is picked by the Name header's position, so the filter bar's th cells
        // must line up with the header row's.
        var nameFilter = app.FindAll(".sf-grid-filterbar th")[app.FindAll(".sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf("Name")];
        app.InvokeAsync(() => nameFilter.QuerySelector("input").Change("hotel")).Wait();
        // The lowercase "hotel" still leaves Hotel Novi Sad, so the filter ignores case.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Hotel Novi Sad" }, Column(app, "Name")), Timeout);
        // The link holds the name with spaces written as '+', followed by the uid.
        Assert.Equal("ClientDetails/Hotel+Novi+Sad/b1a00000-0000-4000-8000-000000000002", app.Find(".sf-grid-table tbody tr.e-row a").GetAttribute("href"));
    }

    [Fact]
    public void RegistrationsListShowsOnlyRegistrationsLinkingToRegistration()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ClientsRegistrations");
        // Exactly these two rows must show, and every grid link must lead to the registration
        // route.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Milan Petrovic", "Pekara Subotica" }, Column(app, "Name")), Timeout);
        Assert.All(app.FindAll(".sf-grid-table tbody tr.e-row a"), a => Assert.StartsWith("ClientRegistration/", a.GetAttribute("href")));
    }

    [Fact]
    public void SelectingAClientShowsItInTheHeader()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/selectclient");
        // Picks the row containing the client's name and clicks the first button in it.
        On(app, "tr", "Kafeterija Beograd", row => row.QuerySelector("button").Click());
        app.WaitForAssertion(() => Assert.Equal("Kafeterija Beograd", (string)ctx.Store.Seed["selectedClient"]["SelectedClient"]["Name"]), Timeout);
        var reloaded = ctx.Open("/Clients");
        // A new Open of another route must show the same name in .user-status, so the selection
        // lasts beyond the first rendered app.
        reloaded.WaitForAssertion(() => Assert.Equal("Kafeterija Beograd", reloaded.Find(".user-status").TextContent), Timeout);
    }

    [Fact]
    public void ClientDetailsEditsAndSavesTheClient()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ClientDetails/Kafeterija+Beograd/" + Kafeterija);
        // Waits until the form shows the stored name before editing it.
        app.WaitForAssertion(() => Assert.Equal("Kafeterija Beograd", app.Find("input[name=ClientName]").GetAttribute("value")), Timeout);
        On(app, "input[name=ClientName]", null, e => e.Change("Kafeterija Centar"));
        On(app, "input[name=ClientPhone]", null, e => e.Change("011 999"));
        On(app, "div.btn-success", null, e => e.Click());
        app.WaitForAssertion(() => Assert.Equal("Kafeterija Centar", (string)Client(ctx, Kafeterija)["Name"]), Timeout);
        Assert.Equal("011 999", (string)Client(ctx, Kafeterija)["Phone"]);
        // GroupName is not edited by the test and must come through the save with this value.
        Assert.Equal("Horeca", (string)Client(ctx, Kafeterija)["GroupName"]);
    }

    [Fact]
    public void ClientWithoutNameIsNotSaved()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ClientDetails/Kafeterija+Beograd/" + Kafeterija);
        app.WaitForAssertion(() => Assert.Equal("Kafeterija Beograd", app.Find("input[name=ClientName]").GetAttribute("value")), Timeout);
        On(app, "input[name=ClientName]", null, e => e.Change(""));
        On(app, "div.btn-success", null, e => e.Click());
        // An empty name must raise at least one validation message and leave the stored name as it
        // was.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(".validation-message")), Timeout);
        Assert.Equal("Kafeterija Beograd", (string)Client(ctx, Kafeterija)["Name"]);
    }

    [Fact]
    public void ActivatingARegistrationMakesItAClientAndOpensItsDetails()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ClientRegistration/Pekara+Subotica/" + Pekara);
        On(app, "div.btn-success", "Aktiviraj", e => e.Click());
        // Activation is checked twice: ClientType becomes 0 in the stored row, then navigation
        // ends on the details route for the same name and uid.
        app.WaitForAssertion(() => Assert.Equal(0, (int)Client(ctx, Pekara)["ClientType"]), Timeout);
        app.WaitForAssertion(() => Assert.EndsWith("ClientDetails/Pekara+Subotica/" + Pekara, ctx.Services.GetRequiredService<NavigationManager>().Uri), Timeout);
    }

    [Fact]
    public void BonusesPerClientListsEachClientsBonus()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/analitic/general/BonusesPerClient");
        // This grid's caption is "Client name", and rows must come in this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Kafeterija Beograd", "Hotel Novi Sad", "Market Nis" }, Column(app, "Client name")), Timeout);
    }
}
