/*
 * Covers the App's document pages: the filtered documents list, order, invoice and claim views,
 * document editing, preview, provisioning JSON, the query builder and a dashboard. Each test opens
 * a route on a fresh ProgramContext and acts through On and the helpers built on it. It checks the
 * rendered grid with Column or the saved document with Doc, which reads the store's GetDocuments
 * rows by Uid. Waits use the ten-second Timeout and retry the assertion until it stops throwing.
 */
using System.Text.Json.Nodes;
using AngleSharp.Dom;

namespace B2BAdmin50.Tests;

public class DocumentsTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Uids of seeded documents, used in routes and looked up with Doc.
    /// </summary>
    private const string Order1 = "d0c00000-0000-4000-8000-000000000001", Claim = "d0c00000-0000-4000-8000-000000000004",
        Sub1 = "d0c00000-0000-4000-8000-000000000005", Sub2 = "d0c00000-0000-4000-8000-000000000006";

    /// <summary>
    /// scope is put in front with a space, so the default empty scope covers the whole page while a
    /// selector such as "#x" limits the read to grids under that element.
    /// </summary>
    private static string[] Column(IRenderedComponent<App> app, string header, string scope = "")
    {
        // A missing caption gives -1, and reading any row then throws, which a surrounding wait
        // retries.
        var index = app.FindAll(scope + " .sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf(header);
        return app.FindAll(scope + " .sf-grid-table tbody tr.e-row").Select(r => r.QuerySelectorAll("td")[index].TextContent.Trim()).ToArray();
    }

    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // Exact trimmed text, or containment when the element is a TR.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    /// <summary>
    /// Acts on the first match of selector, whatever its text.
    /// </summary>
    private static void Change(IRenderedComponent<App> app, string selector, string value) => On(app, selector, null, e => e.Change(value));

    private static void Nth(IRenderedComponent<App> app, string selector, int index, Action<IElement> act)
    {
        // Waits until at least index + 1 elements match; for index 1 that means two.
        app.WaitForAssertion(() => Assert.True(app.FindAll(selector).Count > index), Timeout);
        // The list is fetched again inside InvokeAsync, so the element acted on is current.
        app.InvokeAsync(() => act(app.FindAll(selector)[index])).Wait();
    }

    private static void FilterColumn(IRenderedComponent<App> app, string header, string value) => On(app, ".sf-grid-filterbar", null, bar =>
    {
        // Runs inside On, so the header position and the filter bar are retried together; the
        // bar's th cells must share the header row's order.
        var index = app.FindAll(".sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim()).ToList().IndexOf(header);
        bar.QuerySelectorAll("th")[index].QuerySelector("input").Change(value);
    });

    private static JsonObject Doc(ProgramContext ctx, string uid) => ctx.Store.Rows("GetDocuments").Single(d => (string)d["Uid"] == uid);

    [Fact]
    public void DocumentsListFiltersByClientAndStateAndChangesAState()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Documents/6");
        app.WaitForAssertion(() => Assert.Equal(new[] { "ORD-1002", "ORD-1001" }, Column(app, "Reference")), Timeout);

        FilterColumn(app, "Client name", "hotel");
        app.WaitForAssertion(() => Assert.Equal(new[] { "ORD-1002" }, Column(app, "Reference")), Timeout);
        // The client filter is emptied first, so only the state filter narrows the list.
        FilterColumn(app, "Client name", "");
        FilterColumn(app, "Document state", "New");
        app.WaitForAssertion(() => Assert.Equal(new[] { "ORD-1001" }, Column(app, "Reference")), Timeout);

        // The clickable span in the first row opens the state dialog.
        Click(app, ".sf-grid-table tbody tr.e-row span[style='cursor: pointer;']");
        // The option is chosen by visible text, and its value attribute is what the change sends.
        On(app, ".modal-body select", null, e => e.Change(e.QuerySelectorAll("option").Single(o => o.TextContent == "Shipped").GetAttribute("value")));
        Change(app, ".modal-body input", "Sent by courier");
        Click(app, ".modal-footer button", "Add");

        // Shipped no longer passes the New filter, so the list empties; the store then holds the
        // new state and the note as the first history entry.
        app.WaitForAssertion(() => Assert.Empty(Column(app, "Reference")), Timeout);
        var order = Doc(ctx, Order1);
        Assert.Equal("Shipped", (string)order["DocumentStateName"]);
        Assert.Equal("Sent by courier", (string)order["StateHistory"][0]["Note"]);
    }

    [Fact]
    public void OrderShowsItsNotesAndRelatedInvoice()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/Document/{Order1}/Orders");
        app.WaitForAssertion(() => Assert.Contains("ORD-1001", app.Markup), Timeout);
        // The related grid lists the invoice linked to this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "INV-2001" }, Column(app, "Reference")), Timeout);
        Assert.Contains("Fresh batch", app.Markup);

        app = ctx.Open("/Document/d0c00000-0000-4000-8000-000000000003/Invoices");
        app.WaitForAssertion(() => Assert.Contains("INV-2001", app.Markup), Timeout);
        // Order() sorts to CLM-3001, ORD-1001, and reversing gives ORD-1001, CLM-3001, so the
        // grid's own row order does not matter.
        app.WaitForAssertion(() => Assert.Equal(new[] { "ORD-1001", "CLM-3001" }, Column(app, "Reference").Order().ToArray().Reverse().ToArray()), Timeout);
    }

    [Fact]
    public void ClaimSavesItsStateAndQuantities()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/Document/{Claim}/Claims");
        app.WaitForAssertion(() => Assert.Contains("CLM-3001", app.Markup), Timeout);

        // Only the first #qtyInput is changed.
        Change(app, "#qtyInput", "1");
        On(app, ".invoice-print-area select", null, e => e.Change(e.QuerySelectorAll("option").Single(o => o.TextContent == "Claim approved").GetAttribute("value")));
        Click(app, "div.btn.btn-primary", "Submit");

        // The save renders nothing new, so the server is polled.
        SpinWait.SpinUntil(() => (string)Doc(ctx, Claim)["DocumentStateName"] == "Claim approved", Timeout);
        Assert.Equal("Claim approved", (string)Doc(ctx, Claim)["DocumentStateName"]);
        var claim = Doc(ctx, Claim);
        Assert.Equal(2, (int)claim["DocumentState"]);
        // Both stored item quantities must be 1, although only the first input was changed.
        Assert.Equal(new[] { 1m, 1m }, claim["DocumentItems"].AsArray().Select(i => (decimal)i["Qty"]));
    }

    [Fact]
    public void DocumentEditSavesHeaderAndItems()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/DocumentEdit/{Sub1}");
        app.WaitForAssertion(() => Assert.Equal(new[] { "TEA-02" }, Column(app, "Id")), Timeout);

        // Autocompletes take typed text and then a list item; indexes follow document order of the
        // matches.
        Nth(app, ".sfautocomplete input", 0, e => e.Input("Pek"));
        Click(app, ".sfautocomplete li", "Pekara Nis");
        // Comboboxes open from their icon: the first one holds the sales person, the second the
        // currency.
        Nth(app, ".sfcombobox .e-ddl-icon", 0, e => e.Click());
        Click(app, ".sfcombobox li", "Milan Ilic");
        Nth(app, ".sfcombobox .e-ddl-icon", 1, e => e.Click());
        Click(app, ".sfcombobox li", "Dinar");
        Nth(app, ".sfautocomplete input", 1, e => e.Input("Esp"));
        Click(app, ".sfautocomplete li", "Espresso beans");
        Click(app, "button", "Add");
        // Add appends the chosen product after the seeded TEA-02 row.
        app.WaitForAssertion(() => Assert.Equal(new[] { "TEA-02", "ESP-01" }, Column(app, "Id")), Timeout);
        Click(app, "button.invoice-send-btn", "Save");

        // The wait is on the client name; the other fields are then read from the same stored row.
        app.WaitForAssertion(() => Assert.Equal("Pekara Nis", (string)Doc(ctx, Sub1)["ClientName"]), Timeout);
        var sub = Doc(ctx, Sub1);
        Assert.Equal("Dinar", (string)sub["CurrencyName"]);
        Assert.Equal("Milan Ilic", (string)sub["ClientSalesPersonName"]);
        Assert.Equal(2, sub["DocumentItems"].AsArray().Count);
    }

    [Fact]
    public void DocumentEditRefusedSaveShowsTheServersError()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/DocumentEdit/{Sub1}");
        app.WaitForAssertion(() => Assert.Equal(new[] { "TEA-02" }, Column(app, "Id")), Timeout);
        // Sets Sub2's ID to 4001 while holding a lock on the GetDocuments list, so that saving
        // Sub1 is refused with the duplicate-ID message checked below.
        lock (ctx.Store.List("GetDocuments")) Doc(ctx, Sub2)["ID"] = 4001;

        Click(app, "button.invoice-send-btn", "Save");
        app.WaitForAssertion(() => Assert.Contains("This ID already exists", app.Find(".alert-danger").TextContent), Timeout);
        // The refused save leaves Sub1's stored client name unchanged.
        Assert.Equal("Hotel Novi Sad", (string)Doc(ctx, Sub1)["ClientName"]);
    }

    [Fact]
    public void PreviewShowsTheDocumentAndLeadsToProvisioning()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/DocumentPreview/{Sub1}");
        app.WaitForAssertion(() => Assert.Contains("Jovana Petrovic", app.Markup), Timeout);
        Assert.Contains("Hotel Novi Sad", app.Markup);
        // The preview renders no autocomplete inputs.
        Assert.Empty(app.FindAll(".sfautocomplete"));

        Click(app, "button.invoice-send-btn", "Provisioning");
        // The JSON may sit in the textarea's value attribute or in its text, so both are read; the
        // compact form "seats":5 is expected.
        app.WaitForAssertion(() => Assert.Contains("\"seats\":5", app.Find("textarea").GetAttribute("value") ?? app.Find("textarea").TextContent), Timeout);
    }

    [Fact]
    public void ProvisioningSavesJsonAndRefusesInvalidJson()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open($"/DocumentProvisioning/{Sub1}");
        app.WaitForAssertion(() => Assert.Contains("seats", app.Find("textarea").GetAttribute("value") ?? ""), Timeout);

        // JSON without its closing brace must be refused with a read error, leaving the stored
        // settings at seats 5.
        Change(app, "textarea", "{\"seats\": 8");
        Click(app, "button.invoice-send-btn", "Save");
        app.WaitForAssertion(() => Assert.Contains("The data could not be read.", app.Markup), Timeout);
        Assert.Contains("\"seats\":5", (string)Doc(ctx, Sub1)["ProvisioningSettings"]);

        Change(app, "textarea", "{\"seats\": 8}");
        Click(app, "button.invoice-send-btn", "Save");
        // Valid JSON is stored exactly as typed, spacing included.
        app.WaitForAssertion(() => Assert.Equal("{\"seats\": 8}", (string)Doc(ctx, Sub1)["ProvisioningSettings"]), Timeout);
    }

    [Fact]
    public void DocumentQueryListsTheDocumentsMatchingARule()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/DocumentQuery");
        // Six document rows must show before any rule is added.
        app.WaitForAssertion(() => Assert.Equal(6, app.FindAll(".sf-grid-table tbody tr.e-row").Count), Timeout);

        Click(app, ".e-add-rule");
        Change(app, ".e-rule-field", "DocumentType");
        Change(app, ".e-rule-value", "11");
        // A DocumentType rule with value 11 leaves the two SUB documents; Order() sorts them, so
        // grid order does not matter.
        app.WaitForAssertion(() => Assert.Equal(new[] { "SUB-4001", "SUB-4002" }, Column(app, "References").Order()), Timeout);
    }

    [Fact]
    public void Dashboard1ShowsDocumentQueryWidgets()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/dashboard1");
        // Empty card titles are dropped, and the remaining ones must come in this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Posete", "Fakture", "Porudzbine" }, app.FindAll(".card-title").Select(t => t.TextContent.Trim()).Where(t => t.Length > 0).ToArray()), Timeout);
        app.WaitForAssertion(() => Assert.Contains("INV-2001", app.Markup), Timeout);
        app.WaitForAssertion(() => Assert.Contains("ORD-1002", app.Markup), Timeout);
        // The claim must not appear in any widget.
        Assert.DoesNotContain("CLM-3001", app.Markup);
    }
}
