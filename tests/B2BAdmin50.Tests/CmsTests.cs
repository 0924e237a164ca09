/*
 * Checks the CMS pages of the App: page listing, page editing, content-type listing and header
 * deletion, each on a fresh ProgramContext. Tests open a route, wait up to the ten-second Timeout
 * for rows or values, act through On, and read saved values back from the store's GetAllPages and
 * structuredcontentheader rows. Row finds a grid row by an exact cell value and returns null when
 * none matches, so tests can assert both presence and absence.
 */
using AngleSharp.Dom;

namespace B2BAdmin50.Tests;

public class CmsTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// App1 comes before Page2 in the editor route.
    /// </summary>
    private const string App1 = "c3b00000-0000-4000-8000-000000000001", Page2 = "c3a00000-0000-4000-8000-000000000002";

    // Waits for the element, then finds it and raises the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // Matches on exact trimmed text only; table rows get no containment match here.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text);
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    /// <summary>
    /// A row matches when any of its td cells has exactly the given trimmed text.
    /// </summary>
    private static IElement Row(IRenderedComponent<App> app, string text) =>
        app.FindAll("tr.e-row").FirstOrDefault(r => r.QuerySelectorAll("td").Any(td => td.TextContent.Trim() == text));

    [Fact]
    public void PagesListsEachApplicationsPagesAndLinksToTheEditor()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/CMS/Pages");
        app.WaitForAssertion(() => Assert.NotNull(Row(app, "Orders")), Timeout);
        // The Orders row must also name its application.
        Assert.Contains("Sales App", Row(app, "Orders").TextContent);
        Assert.Equal($"/CMS/Pages/Edit/{App1}/{Page2}", Row(app, "Catalogue").QuerySelector("a").GetAttribute("href"));
    }

    [Fact]
    public void EditPageSavesPathAndSeoSettings()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/CMS/Pages/Edit/{App1}/{Page2}");
        // GetAttribute gives null until the input carries a value attribute, so this waits for the
        // loaded page.
        app.WaitForAssertion(() => Assert.NotNull(app.Find("input[placeholder=Url]").GetAttribute("value")), Timeout);
        Assert.Equal("/catalogue", app.Find("input[placeholder=Url]").GetAttribute("value"));
        On(app, "input[placeholder=Url]", null, e => e.Change("/products"));
        On(app, "input[placeholder='Master Template']", null, e => e.Change("Wide"));
        // The EditForm is nested in the page's own form, which an HTML parser drops, so its form is found on the component.
        var form = app.FindComponent<Microsoft.AspNetCore.Components.Forms.EditForm>();
        // Submit is raised through the EditForm component's own renderer.
        form.InvokeAsync(() => form.Find("form").Submit()).Wait();
        // The saved page is found among the GetAllPages rows by its PathId.
        app.WaitForAssertion(() => Assert.Equal("/products", (string)ctx.Store.Rows("GetAllPages").Single(p => (string)p["PathId"] == Page2)["Path"]), Timeout);
        Assert.Equal("Wide", (string)ctx.Store.Rows("GetAllPages").Single(p => (string)p["PathId"] == Page2)["MasterTemplate"]);
    }

    [Theory]
    [InlineData(0, "Company news", "Home banners")]
    [InlineData(1, "Home banners", "Company news")]
    public void TypesListsContentTypesOfTheKind(int type, string shown, string hidden)
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/CMS/Types/{type}");
        app.WaitForAssertion(() => Assert.NotNull(Row(app, shown)), Timeout);
        Assert.Null(Row(app, hidden));
        // The uid's last digit is built as type + 1, followed by the type and the shown name; for
        // type 0 the link ends "...000000000001/0/Company news".
        Assert.EndsWith($"/CMS/Headers/c3c00000-0000-4000-8000-00000000000{type + 1}/{type}/{shown}", Row(app, shown).QuerySelector("a").GetAttribute("href"));
    }

    [Fact]
    public void HeadersListsTheTypesItemsAndDeletesOne()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/CMS/Headers/c3c00000-0000-4000-8000-000000000001/0/Company news");
        app.WaitForAssertion(() => Assert.Contains("Holiday hours", app.Markup), Timeout);
        Assert.Contains("New warehouse opened", app.Markup);
        // Headers of the other type must not appear on this page.
        Assert.DoesNotContain("Winter sale banner", app.Markup);
        // Clicks the first dropdown item reading exactly Delete.
        On(app, "div.dropdown-item", "Delete", e => e.Click());
        // The store must keep exactly one header of this type, and the page must then show a
        // single card title.
        app.WaitForAssertion(() => Assert.Single(ctx.Store.Rows("structuredcontentheader"), h => (string)h["TypeUid"] == "c3c00000-0000-4000-8000-000000000001"), Timeout);
        app.WaitForAssertion(() => Assert.Single(app.FindAll(".card.mb-1 h4.card-title")), Timeout);
    }
}
