/*
 * Checks the shipping-method, payment-method and comment-type grids and the licence page. Each
 * test renders a page in a fresh ProgramContext, reads grid columns by header, adds a row through
 * the edit form and checks the host's Store. Pick here needs one match on exact trimmed text, with
 * no table-row rule, since these tests never select rows. Fill takes an object so checkboxes can
 * be set to true.
 */
using AngleSharp.Dom;

namespace B2BAdmin50.Tests;

public class SettingsPagesTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// The header's position in the first header row picks the cell read from each tr.e-row, in
    /// display order.
    /// </summary>
    private static string[] Column(IRenderedComponent<App> app, string header)
    {
        var index = app.FindAll(".sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf(header);
        return app.FindAll(".sf-grid-table tbody tr.e-row").Select(r => r.QuerySelectorAll("td")[index].TextContent.Trim()).ToArray();
    }

    // Waits for the element, then finds it and raises the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        IElement Pick() => app.FindAll(selector).SingleOrDefault(e => text == null || e.TextContent.Trim() == text);
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    private static void Fill(IRenderedComponent<App> app, string field, object value) =>
        On(app, $".sf-grid-editform input[name={field}]", null, e => e.Change(value));

    private static void Save(IRenderedComponent<App> app) => Click(app, ".sf-grid-editbuttons button", "Save");

    [Fact]
    public void ShippingMethodListsAndAdds()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/ShippingMethod");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Courier", "Pickup" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Name", "Post");
        Fill(app, "Description", "Parcel post");
        // A bool is passed so the checkbox receives a boolean change value.
        Fill(app, "NeedsPayment", true);
        Fill(app, "Order", "3");
        Fill(app, "isActive", true);
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Post", Column(app, "Name")), Timeout);
        var post = ctx.Store.Rows("ShippingMethod").Single(r => (string)r["Name"] == "Post");
        Assert.Equal("Parcel post", (string)post["Description"]);
        // The Store holds NeedsPayment as a bool and Order as an int, converted from the form's
        // values.
        Assert.True((bool)post["NeedsPayment"]);
        Assert.Equal(3, (int)post["Order"]);
    }

    [Fact]
    public void PaymentMethodListsAndAdds()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/PaymentMethod");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Cash", "Card" }, Column(app, "Name")), Timeout);
        // Headers are matched by their exact trimmed text, so these multi-word headers must render
        // exactly as written.
        Assert.Equal(new[] { "0.00", "5.00" }, Column(app, "Discount value"));
        // The processor column shows names such as Intesa bank rather than the stored processor
        // values.
        Assert.Equal(new[] { "No processor", "Intesa bank" }, Column(app, "External payment processor"));

        Click(app, "#Grid_add");
        Fill(app, "Name", "Transfer");
        Fill(app, "Description", "Bank transfer");
        Fill(app, "Order", "3");
        Fill(app, "isActive", true);
        Fill(app, "ShowForClient", true);
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Transfer", Column(app, "Name")), Timeout);
        var transfer = ctx.Store.Rows("PaymentMethod").Single(r => (string)r["Name"] == "Transfer");
        Assert.Equal("Bank transfer", (string)transfer["Description"]);
        Assert.True((bool)transfer["ShowForClient"]);
    }

    [Fact]
    public void CommentTypesListsAndAdds()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/CommentTypes");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Complaint", "Note" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_add");
        // This form's field is named in lower case, while its column header is Name.
        Fill(app, "name", "Question");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Question", Column(app, "Name")), Timeout);
        // Store order puts the added Question after the two seeded types.
        Assert.Equal(new[] { "Complaint", "Note", "Question" }, ctx.Store.Rows("CommentTypesGrid").Select(r => (string)r["name"]));
    }

    [Fact]
    public void LicenceInfoShowsLicenceAndApplications()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/LicenceInfo");
        // The page has no grid, so its text is checked in the whole markup once the licence line
        // has appeared.
        app.WaitForAssertion(() => Assert.Contains("Licence: Business", app.Markup), Timeout);
        Assert.Contains("Users package: 25", app.Markup);
        Assert.Contains("5000", app.Markup);
        Assert.Contains("shop.example.com", app.Markup);
        Assert.Contains("B2C Shop", app.Markup);
    }
}
