/*
 * Drives the PowerEditor wizard, the product add page and the price tab of the product details
 * through a rendered App, checking the Store after each action. PowerEditor picks the sales-list
 * editor and an action in the wizard, PickSummer then selects the seeded Summer offer list, and
 * each test submits from the visible tab panel. AddProduct walks from the products grid to its add
 * page. Prices opens the price tab of a seeded product and selects one price row. Several checks
 * poll the Store, since a save can finish after the click has returned.
 */
using AngleSharp.Dom;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace B2BAdmin50.Tests;

public class ProductsMoreTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
    /// <summary>
    /// Uid of the seeded Summer offer sales list; its items are stored under the entity
    /// "SalesListItems-" plus this uid.
    /// </summary>
    private const string Summer = "e1a00000-0000-4000-8000-000000000001";
    /// <summary>
    /// Scopes selectors to the visible tab panel; hidden wizard steps keep their markup, and an
    /// unscoped selector could match an input or button in one of them.
    /// </summary>
    private const string Shown = "div[role=tabpanel]:not([hidden])";

    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // A table row counts as a match when it contains the text, so a grid row can be picked by
        // one cell.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    private static IRenderedComponent<App> PowerEditor(ProgramContext ctx, string action)
    {
        var app = ctx.Open("/PowerEditor");
        // The sales-list editor is chosen first; the action select inside the vertical wizard only
        // appears after that, and On waits for it.
        On(app, "select#step01", null, e => e.Change("PowerEditorSalesList"));
        On(app, "#vertical-wizard select#step01", null, e => e.Change(action));
        return app;
    }

    private static IRenderedComponent<App> PickSummer(ProgramContext ctx, string action)
    {
        var app = PowerEditor(ctx, action);
        Click(app, $"{Shown} .sf-grid-table tbody tr.e-row", "Summer offer");
        return app;
    }

    [Fact]
    public void PowerEditorRenamesASalesList()
    {
        using var ctx = new ProgramContext();
        var app = PickSummer(ctx, "ChangeName");
        On(app, $"{Shown} input#feedback1", null, e => e.Change("Autumn offer"));
        Click(app, $"{Shown} .btn-primary", "Submit");
        app.WaitForAssertion(() => Assert.Contains("Sales list name updated", app.Markup), Timeout);
        // The rename is checked in the GetSalesList store rows as well as the confirmation
        // message.
        app.WaitForAssertion(() => Assert.Contains("Autumn offer", ctx.Store.Rows("GetSalesList").Select(r => (string)r["Name"])), Timeout);
    }

    [Fact]
    public void PowerEditorEmptiesASalesList()
    {
        using var ctx = new ProgramContext();
        var app = PickSummer(ctx, "Empty");
        Click(app, $"{Shown} .btn-primary", "Submit");
        // Emptying removes every item of the list while the list itself stays.
        app.WaitForAssertion(() => Assert.Empty(ctx.Store.Rows("SalesListItems-" + Summer)), Timeout);
    }

    [Fact]
    public void PowerEditorDeletesASalesList()
    {
        using var ctx = new ProgramContext();
        var app = PickSummer(ctx, "Delete");
        Click(app, $"{Shown} .btn-primary", "Submit");
        // Two lists are seeded; after the delete only New arrivals remains.
        app.WaitForAssertion(() => Assert.Equal(new[] { "New arrivals" }, ctx.Store.Rows("GetSalesList").Select(r => (string)r["Name"])), Timeout);
    }

    [Fact]
    public void PowerEditorCreatesASalesListFromSelectedProducts()
    {
        using var ctx = new ProgramContext();
        var app = PowerEditor(ctx, "CreateNew");
        On(app, $"{Shown} input#feedback1", null, e => e.Change("Coffee corner"));
        // The first Save creates the named list; the product grid used next is then shown in the
        // visible panel.
        Click(app, $"{Shown} .btn-primary", "Save");
        // Products are selected by clicking the checkbox inside each row, not the row itself.
        On(app, $"{Shown} .sf-grid-table tbody tr.e-row", "Espresso beans", e => e.QuerySelector("input[type=checkbox]").Click());
        On(app, $"{Shown} .sf-grid-table tbody tr.e-row", "Espresso cups", e => e.QuerySelector("input[type=checkbox]").Click());
        Click(app, $"{Shown} .btn-primary", "Save");
        app.WaitForAssertion(() => Assert.Contains("Coffee corner", ctx.Store.Rows("GetSalesList").Select(r => (string)r["Name"])), Timeout);
        var list = (string)ctx.Store.Rows("GetSalesList").Single(r => (string)r["Name"] == "Coffee corner")["Uid"];
        // The new list's items are stored under its own uid, in the order the products were
        // ticked.
        Assert.Equal(new[] { "Espresso beans", "Espresso cups" }, ctx.Store.Rows("SalesListItems-" + list).Select(r => (string)r["SalesItemName"]));
    }

    [Fact]
    public void PowerEditorRefusesAnEmptyName()
    {
        using var ctx = new ProgramContext();
        var app = PickSummer(ctx, "ChangeName");
        Click(app, $"{Shown} .btn-primary", "Submit");
        // Submitting with the name left empty shows this message, and the stored name stays Summer
        // offer.
        app.WaitForAssertion(() => Assert.Contains("Sales list not found", app.Markup), Timeout);
        Assert.Equal("Summer offer", (string)ctx.Store.Rows("GetSalesList").Single(r => (string)r["Uid"] == Summer)["Name"]);
    }

    private static IRenderedComponent<App> AddProduct(ProgramContext ctx, string name, string identifier)
    {
        var app = ctx.Open("/SalesItemsGrid");
        string href = null;
        // The lambda throws while the add button is missing, so the href is read once it renders.
        app.WaitForAssertion(() => href = app.Find("a.btn-primary.mb-1").GetAttribute("href"), Timeout);
        Assert.Equal("salesitemadd", href);
        // The add page is opened as a fresh render at the relative address from the button.
        app = ctx.Open("/" + href);
        On(app, "input[name=name]", null, e => e.Change(name));
        On(app, "input[name=identifier]", null, e => e.Change(identifier));
        Click(app, ".btn-success");
        return app;
    }

    [Fact]
    public void SalesItemsGridAddsAProduct()
    {
        using var ctx = new ProgramContext();
        var app = AddProduct(ctx, "Oolong tea", "TEA-09");
        var nav = ctx.Services.GetRequiredService<NavigationManager>();
        var row = WaitRow(ctx, "Oolong tea");
        Assert.Equal("TEA-09", (string)row["Identifier"]);
        // After saving, the app navigates to the new product's details, with the space in the name
        // encoded as a plus and the new row's Uid as the last segment.
        app.WaitForAssertion(() => Assert.EndsWith("salesitemdetails/Oolong+tea/" + (string)row["Uid"], nav.Uri), Timeout);
    }

    private static System.Text.Json.Nodes.JsonObject WaitRow(ProgramContext ctx, string name)
    {
        System.Text.Json.Nodes.JsonObject row = null;
        // Polls the store up to 100 times with 100 ms between tries, about 10 seconds, for a row
        // with that Name.
        for (var i = 0; i < 100 && row == null; i++) { row = ctx.Store.Rows("salesitemmodels").FirstOrDefault(r => (string)r["Name"] == name); if (row == null) Thread.Sleep(100); }
        Assert.NotNull(row);
        return row;
    }

    [Fact]
    public void SalesItemAddRefusesADuplicate()
    {
        using var ctx = new ProgramContext();
        // Green tea is one of the seeded products, so the add is refused with the duplicate
        // message.
        var app = AddProduct(ctx, "Green tea", "TEA-77");
        app.WaitForAssertion(() => Assert.Contains("Već postoji proizvod sa istim imenom ili šifrom", app.Markup), Timeout);
        // Four products are seeded, and the count shows nothing was added.
        Assert.Equal(4, ctx.Store.Rows("salesitemmodels").Count);
    }

    [Fact]
    public void SalesItemAddRequiresTheIdentifier()
    {
        using var ctx = new ProgramContext();
        // An empty identifier stops the save with the required-field error, leaving the four
        // seeded products.
        var app = AddProduct(ctx, "Oolong tea", "");
        app.WaitForAssertion(() => Assert.Contains("Došlo je do greške: podatak je obavezan", app.Markup), Timeout);
        Assert.Equal(4, ctx.Store.Rows("salesitemmodels").Count);
    }

    private static IRenderedComponent<App> Prices(ProgramContext ctx)
    {
        // Opens the details of the seeded Espresso beans by name and uid.
        var app = ctx.Open("/salesitemdetails/Espresso beans/a1a00000-0000-4000-8000-000000000001");
        Click(app, ".e-tab-header button", "Product prices");
        // Selects the price row shown as 1,200.00; its Uid is the one the delete and edit tests
        // check in salesitemprice.
        Click(app, ".e-content .sf-grid-table tbody tr.e-row", "1,200.00");
        return app;
    }

    [Fact]
    public void SalesItemDetailsDeletesAPrice()
    {
        using var ctx = new ProgramContext();
        var app = Prices(ctx);
        Click(app, "#Grid_delete");
        Click(app, ".sf-grid-confirm button", "OK");
        app.WaitForAssertion(() => Assert.DoesNotContain("f1a00000-0000-4000-8000-000000000001", ctx.Store.Rows("salesitemprice").Select(r => (string)r["Uid"])), Timeout);
    }

    [Fact]
    public void SalesItemDetailsEditsAPrice()
    {
        using var ctx = new ProgramContext();
        var app = Prices(ctx);
        Click(app, "#Grid_edit");
        On(app, ".sf-grid-editform input.e-numerictextbox", null, e => e.Change("1350"));
        Click(app, ".sf-grid-editbuttons button", "Save");
        // The grid shows the new price with thousands separator and two decimals, while the store
        // holds the plain decimal 1350.
        app.WaitForAssertion(() => Assert.Contains("1,350.00", app.Markup), Timeout);
        Assert.Equal(1350m, (decimal)ctx.Store.Rows("salesitemprice").Single(r => (string)r["Uid"] == "f1a00000-0000-4000-8000-000000000001")["Price"]);
    }
}
