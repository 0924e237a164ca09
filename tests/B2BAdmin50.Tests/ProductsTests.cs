/*
 * Tests the product card list, the sales lists grid, a sales list's item grid and the product
 * details form against seeded data in a fresh ProgramContext. Each test acts through On and Click,
 * which retry until the element is there, then reads back card titles or a grid column and checks
 * the matching Store entity. Cards reads the titles on the product list, and Column reads the
 * first grid on the page by its full header text.
 */
using AngleSharp.Dom;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;

namespace B2BAdmin50.Tests;

public class ProductsTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
    private const string Summer = "e1a00000-0000-4000-8000-000000000001";

    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // A table row counts as a match when it contains the text, so a grid row can be picked by
        // one cell.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    /// <summary>
    /// Product titles in their displayed order, so filter and sort results can be compared as
    /// arrays.
    /// </summary>
    private static string[] Cards(IRenderedComponent<App> app) => app.FindAll(".card-title span").Select(e => e.TextContent.Trim()).ToArray();

    private static string[] Column(IRenderedComponent<App> app, string header)
    {
        // Only the first grid on the page is read; with no grid at all the result is empty, which
        // the emptying check below also accepts.
        var table = app.FindAll(".sf-grid-table").FirstOrDefault();
        if (table == null) return Array.Empty<string>();
        // Headers are matched on their whole trimmed text, so titles of several words such as Type
        // name work here.
        var index = table.QuerySelectorAll("thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf(header);
        return table.QuerySelectorAll("tbody tr.e-row").Select(r => r.QuerySelectorAll("td")[index].TextContent.Trim()).ToArray();
    }

    [Fact]
    public void SalesItemsSearchesFiltersSortsAndActivates()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/SalesItems");
        // Four products are seeded, one card each.
        app.WaitForAssertion(() => Assert.Equal(4, Cards(app).Length), Timeout);

        On(app, "#searchbar", null, e => e.Change("espresso"));
        // The search text is set first and is applied on the Enter key-up, after which only the
        // two espresso products remain.
        On(app, "#searchbar", null, e => e.KeyUp(new KeyboardEventArgs { Code = "Enter" }));
        app.WaitForAssertion(() => Assert.Equal(new[] { "Espresso beans", "Espresso cups" }, Cards(app)), Timeout);

        // Ticking the active filter narrows the search result to the one active espresso product.
        On(app, ".sfmultiselect label.e-list-item", "Active sales items", e => e.QuerySelector("input").Change(true));
        app.WaitForAssertion(() => Assert.Equal(new[] { "Espresso beans" }, Cards(app)), Timeout);
        // Clicking the filter's badge removes the filter, bringing back both search results.
        Click(app, ".badge-light-primary", "Active sales items");
        app.WaitForAssertion(() => Assert.Equal(2, Cards(app).Length), Timeout);

        On(app, "#searchbar", null, e => e.Change(""));
        // With the search cleared, the primary button reloads all four products before the sort
        // option is chosen.
        Click(app, "button.btn-primary");
        On(app, ".sflistbox select", null, e => e.Change("0"));
        app.WaitForAssertion(() => Assert.Equal(new[] { "Espresso cups", "Cocoa powder", "Green tea", "Espresso beans" }, Cards(app)), Timeout);

        // The first Activate item belongs to the first card, Espresso cups after the sort, so one
        // more product shows Active, three in all.
        Click(app, ".dropdown-item", "Activate");
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".badge-light-success").Count(b => b.TextContent == "Active")), Timeout);
        Assert.True((bool)ctx.Store.Rows("salesitemmodels").Single(r => (string)r["Name"] == "Espresso cups")["IsActive"]);
    }
    private static void Fill(IRenderedComponent<App> app, string field, string value) =>
        On(app, $".sf-grid-editform input[name={field}]", null, e => e.Change(value));

    [Fact]
    public void SalesListsListsEditsAndDeletes()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/SalesLists");
        // Two lists are seeded, in this order, with the types shown under Type name.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Summer offer", "New arrivals" }, Column(app, "Name")), Timeout);
        Assert.Equal(new[] { "Action", "Novelty" }, Column(app, "Type name"));

        Click(app, ".sf-grid-table tbody tr.e-row", "New arrivals");
        Click(app, "#Grid_edit");
        Fill(app, "Name", "Spring arrivals");
        Click(app, ".sf-grid-editbuttons button", "Save");
        app.WaitForAssertion(() => Assert.Contains("Spring arrivals", Column(app, "Name")), Timeout);

        Click(app, ".sf-grid-table tbody tr.e-row", "Summer offer");
        Click(app, "#Grid_delete");
        Click(app, ".sf-grid-confirm button", "OK");
        app.WaitForAssertion(() => Assert.DoesNotContain("Summer offer", Column(app, "Name")), Timeout);
        Assert.Equal(new[] { "Spring arrivals" }, ctx.Store.Rows("GetSalesList").Select(r => (string)r["Name"]));
    }
    [Fact]
    public void SalesListItemsAddsFromThePickerDeletesAndEmpties()
    {
        using var ctx = new ProgramContext();
        // The route carries the list's uid and its name; the items are stored under
        // "SalesListItems-" plus that uid.
        var app = ctx.Open($"/SalesListItems/{Summer}/Summer offer");
        var entity = "SalesListItems-" + Summer;
        app.WaitForAssertion(() => Assert.Equal(new[] { "Espresso beans", "Green tea" }, Column(app, "Sales item name")), Timeout);

        Click(app, "#AddItems");
        // The picker in the modal lists products not yet in the list; Cocoa powder is added from
        // it.
        Click(app, ".modal-body .sf-grid-table tbody tr.e-row", "Cocoa powder");
        Click(app, ".modal-footer button", "Add");
        app.WaitForAssertion(() => Assert.Contains("Cocoa powder", Column(app, "Sales item name")), Timeout);
        Assert.Equal(3, ctx.Store.Rows(entity).Count);

        Click(app, ".sf-grid-table tbody tr.e-row", "Green tea");
        Click(app, "#DeleteItem");
        Click(app, ".modal-footer button", "Delete");
        app.WaitForAssertion(() => Assert.DoesNotContain("Green tea", Column(app, "Sales item name")), Timeout);
        // Deleting an item also updates the item count on the list's own row in GetSalesList,
        // where Summer offer is the first row.
        Assert.Equal(2, (int)ctx.Store.Rows("GetSalesList").First()["SalesItemCount"]);

        Click(app, "#EmptyList");
        Click(app, ".modal-footer button", "Empty");
        // After emptying, the item grid shows no rows and the list's store entity holds none.
        app.WaitForAssertion(() => Assert.Empty(Column(app, "Sales item name")), Timeout);
        Assert.Empty(ctx.Store.Rows(entity));
    }
    [Theory]
    [InlineData("Espresso beans 1kg", "Espresso beans 1kg")]
    [InlineData("", "Espresso beans")]
    public void SalesItemBasicInfoSavesANameAndRefusesAnEmptyOne(string typed, string kept)
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/salesitemdetails/Espresso beans/a1a00000-0000-4000-8000-000000000001");
        app.WaitForAssertion(() => Assert.Contains(app.FindAll("input.form-control"), e => e.GetAttribute("value") == "Espresso beans"), Timeout);

        // The name input is found by its current value attribute, then given the new text, or an
        // empty one.
        On(app, "input.form-control[value='Espresso beans']", null, e => e.Change(typed));
        Click(app, ".btn-success");
        // In both cases the save returns to /SalesItems; the empty name is not written and the
        // seeded name stays.
        app.WaitForAssertion(() => Assert.EndsWith("/SalesItems", ctx.Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().Uri), Timeout);
        // The first salesitemmodels row is the Espresso beans product opened above.
        Assert.Equal(kept, (string)ctx.Store.Rows("salesitemmodels").First()["Name"]);
    }
}
