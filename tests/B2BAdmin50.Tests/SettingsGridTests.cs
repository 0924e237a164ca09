/*
 * Exercises the currency, price-list and warehouse settings grids end to end. Each test opens a
 * page in its own ProgramContext and waits for the seeded rows. It then adds, edits and deletes
 * through the grid toolbar and edit form, and checks both the rendered column and the rows in the
 * host's Store. The helpers find elements by CSS selector and optional text, retry every
 * interaction inside WaitForAssertion until it goes through, and read a column by its header text.
 */
using AngleSharp.Dom;

namespace B2BAdmin50.Tests;

public class SettingsGridTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// The header's position in the first header row picks the cell read from each data row; only
    /// tr.e-row rows count, so an open edit form is not read as data. A header not yet rendered
    /// gives index -1, and the cell lookup then fails until the header appears.
    /// </summary>
    private static string[] Column(IRenderedComponent<App> app, string header)
    {
        var index = app.FindAll(".sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf(header);
        return app.FindAll(".sf-grid-table tbody tr.e-row").Select(r => r.QuerySelectorAll("td")[index].TextContent.Trim()).ToArray();
    }

    // The shell keeps rendering while it loads, so wait for the element, then find it and raise the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // && binds tighter than ||, so: with no text anything matches; otherwise the trimmed text
        // must equal it, or, for a table row, merely contain it, since a row's text joins all its
        // cells. SingleOrDefault throws when two elements match, so an ambiguous selector keeps
        // failing until the timeout rather than acting on the wrong element.
        IElement Pick() => app.FindAll(selector).SingleOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    private static void SelectRow(IRenderedComponent<App> app, string text) => On(app, ".sf-grid-table tbody tr.e-row", text, e => e.Click());

    /// <summary>
    /// Finds the edit form's input by its name attribute and raises its change event with the given
    /// string.
    /// </summary>
    private static void Fill(IRenderedComponent<App> app, string field, string value) =>
        On(app, $".sf-grid-editform input[name={field}]", null, e => e.Change(value));

    private static void Save(IRenderedComponent<App> app) => Click(app, ".sf-grid-editbuttons button", "Save");

    /// <summary>
    /// Rows come back in the Store's own order, which the final Equal checks depend on.
    /// </summary>
    private static string[] Names(ProgramContext ctx, string entity) =>
        ctx.Store.Rows(entity).Select(r => (string)r["Name"]).ToArray();

    [Fact]
    public void CurrencyListsAddsEditsAndDeletes()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Currency");
        // Waiting on the exact seeded list also waits out the page's loading renders.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Dinar", "Euro", "US Dollar" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Name", "Pound");
        Fill(app, "Iso", "GBP");
        Fill(app, "Format", "n2");
        Fill(app, "Decimals", "2");
        Fill(app, "Order", "4");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Pound", Column(app, "Name")), Timeout);
        // Single also fails if the save produced two Pound rows.
        var pound = ctx.Store.Rows("currency").Single(r => (string)r["Name"] == "Pound");
        Assert.Equal("GBP", (string)pound["Iso"]);

        // The toolbar's edit and delete act on the selected row.
        SelectRow(app, "Euro");
        Click(app, "#Grid_edit");
        Fill(app, "Name", "Euro (EU)");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Euro (EU)", Column(app, "Name")), Timeout);
        Assert.Contains("Euro (EU)", Names(ctx, "currency"));

        SelectRow(app, "US Dollar");
        Click(app, "#Grid_delete");
        Click(app, ".sf-grid-confirm button", "OK");
        app.WaitForAssertion(() => Assert.DoesNotContain("US Dollar", Column(app, "Name")), Timeout);
        // The expected order keeps the renamed Euro in its place and puts Pound last.
        Assert.Equal(new[] { "Dinar", "Euro (EU)", "Pound" }, Names(ctx, "currency"));
    }

    [Fact]
    public void CurrencyWithoutNameIsNotSaved()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Currency");
        app.WaitForAssertion(() => Assert.Equal(3, Column(app, "Name").Length), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Iso", "GBP");
        Fill(app, "Format", "n2");
        Save(app);
        // An empty Name shows the grid's validation message, and the Store still holds the three
        // seeded currencies, so nothing was posted.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(".sf-grid-validation")), Timeout);
        Assert.Equal(3, ctx.Store.Rows("currency").Count);
    }

    [Fact]
    public void PriceListsListsAddsWithACurrencyAndDeletes()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/PriceLists");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Retail", "Wholesale" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Name", "Export");
        Fill(app, "Type", "3");
        Fill(app, "ExternalUid", "VP-03");
        // The currency is a dropdown: its icon opens the list, then the Euro item is clicked.
        Click(app, ".sf-grid-editform .e-ddl-icon");
        Click(app, ".sf-grid-editform li", "Euro");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Export", Column(app, "Name")), Timeout);
        var export = ctx.Store.Rows("PriceGroup").Single(r => (string)r["Name"] == "Export");
        // The Store keeps the chosen currency's uid as a string, while the grid row shows the
        // currency's name.
        Assert.Equal("c1a00000-0000-4000-8000-000000000002", (string)export["CurrencyUidString"]);
        Assert.Contains("Euro", app.FindAll(".sf-grid-table tbody tr.e-row").Single(r => r.TextContent.Contains("Export")).TextContent);

        SelectRow(app, "Wholesale");
        // Unlike the currency and warehouse deletes, this grid removes the row with no confirm
        // dialog to answer.
        Click(app, "#Grid_delete");
        app.WaitForAssertion(() => Assert.DoesNotContain("Wholesale", Column(app, "Name")), Timeout);
        Assert.Equal(new[] { "Retail", "Export" }, Names(ctx, "PriceGroup"));
    }

    [Fact]
    public void WarehouseListsAddsEditsAndDeletes()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Warehouse");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Central", "North", "Old store" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Name", "South");
        Fill(app, "City", "Nis");
        Fill(app, "ExternalWarehouseID", "MP-04");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("South", Column(app, "Name")), Timeout);
        Assert.Equal("MP-04", (string)ctx.Store.Rows("warehouse").Single(r => (string)r["Name"] == "South")["ExternalWarehouseID"]);

        SelectRow(app, "North");
        Click(app, "#Grid_edit");
        Fill(app, "City", "Subotica");
        Save(app);
        // The edit is checked through the City column, since the row's name stays North.
        app.WaitForAssertion(() => Assert.Contains("Subotica", Column(app, "City")), Timeout);
        Assert.Equal("Subotica", (string)ctx.Store.Rows("warehouse").Single(r => (string)r["Name"] == "North")["City"]);

        SelectRow(app, "Old store");
        Click(app, "#Grid_delete");
        Click(app, ".sf-grid-confirm button", "OK");
        app.WaitForAssertion(() => Assert.DoesNotContain("Old store", Column(app, "Name")), Timeout);
        Assert.Equal(new[] { "Central", "North", "South" }, Names(ctx, "warehouse"));
    }
}
