namespace B2BAdmin50.Tests;

public class ShellTests
{
    private static string[] MenuSections(Bunit.IRenderedComponent<App> app) =>
        app.FindAll(".menu-section-header").Select(h => h.TextContent.Trim()).ToArray();

    [Fact]
    public void AdminSeesClaimsPassesGeneralPolicyAndGetsItsMenuSections()
    {
        using var ctx = new ProgramContext("Admin");
        var app = ctx.Open("/AuthDetails");
        app.WaitForAssertion(() => Assert.Equal(new[] { "General", "Settings", "Content", "Sync" }, MenuSections(app)));
        Assert.Contains("extension_testRole", app.Markup);
        Assert.Contains("General policy", app.Markup);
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
}
