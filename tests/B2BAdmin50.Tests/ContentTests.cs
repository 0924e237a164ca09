/*
 * Walks the App's five-step new-discount wizard, filling fields, ticking products in grids and
 * uploading an Excel sheet, and then checks the store's discountwizardmanager rows. Small helpers
 * build on On: Click and Next click elements, WaitFor waits for a selector, TickRow ticks a named
 * grid row, and Excel builds an in-memory workbook with ClosedXML. Each step waits for its #step-N
 * container before acting, so the tests follow the wizard's step order. A second test checks that
 * a missing name or missing products keep the wizard on the same step.
 */
using AngleSharp.Dom;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Components.Forms;

namespace B2BAdmin50.Tests;

public class ContentTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    // Waits for the element, then finds it and raises the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text);
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    /// <summary>
    /// With text left null, the first element matching the selector is clicked.
    /// </summary>
    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    /// <summary>
    /// Clicks the first primary button in the wizard's action bar.
    /// </summary>
    private static void Next(IRenderedComponent<App> app) => Click(app, ".wizard-actions button.btn-primary");

    private static void WaitFor(IRenderedComponent<App> app, string selector) =>
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(selector)), Timeout);

    // Ticks the checkbox of the grid row showing the given name.
    private static void TickRow(IRenderedComponent<App> app, string name)
    {
        // A row matches when any of its cells has exactly the given trimmed name.
        IElement Row() => app.FindAll("#Grid tr.e-row").FirstOrDefault(r => r.QuerySelectorAll("td").Any(td => td.TextContent.Trim() == name));
        app.WaitForAssertion(() => Assert.NotNull(Row()), Timeout);
        // The row is looked up again at click time rather than kept from the wait, so the click
        // reaches the current element.
        app.InvokeAsync(() => Row().QuerySelector("input[type=checkbox]").Click()).Wait();
    }

    private static byte[] Excel(params string[] cells)
    {
        using var book = new XLWorkbook();
        var sheet = book.AddWorksheet("Items");
        // Writes each value into column A, one per row starting at row 1; for ("TEA-02", "NOPE-9")
        // that fills A1 and A2.
        for (int i = 0; i < cells.Length; i++) sheet.Cell(i + 1, 1).Value = cells[i];
        using var ms = new MemoryStream();
        book.SaveAs(ms);
        // The workbook is saved to memory and handed back as bytes for an upload.
        return ms.ToArray();
    }

    [Fact]
    public void NewDiscountWizardSavesCampaignShownOnDiscounts()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/newdiscount");
        On(app, "input[placeholder='Naziv popusta']", null, e => e.Change("Summer coffee"));
        On(app, "input[placeholder='Naziv stickera']", null, e => e.Change("-15%"));
        app.WaitForAssertion(() => Assert.Contains("Wholesale", app.Markup), Timeout);
        // The price-group select is found by its option text and set to the id that the saved
        // priceGroupId is compared with below.
        app.InvokeAsync(() => app.FindAll("select").First(s => s.TextContent.Contains("Wholesale")).Change("c0b00000-0000-4000-8000-000000000002")).Wait();
        On(app, "input[placeholder='Procenat popusta']", null, e => e.Change("15"));
        Next(app);

        WaitFor(app, "#step-2");
        Next(app);

        WaitFor(app, "#step-3");
        Click(app, "#step-3 button", "Odaberi proizvode");
        TickRow(app, "Espresso beans");
        // Waits only until grid rows exist.
        On(app, "#Grid tr.e-row", null, _ => { });
        // Opens the Tea sampler row's detail cell so the next TickRow can find Sampler mint tea.
        app.InvokeAsync(() => app.FindAll("#Grid tr.e-row").First(r => r.TextContent.Contains("Tea sampler")).QuerySelector("td.e-detailrowcollapse").Click()).Wait();
        TickRow(app, "Sampler mint tea");
        Click(app, "#step-3 button", "Upload datoteke");
        WaitFor(app, ".e-upload");
        // The sheet goes to the last InputFile on the page; NOPE-9 must then show up in the
        // markup.
        app.FindComponents<InputFile>().Last().UploadFiles(InputFileContent.CreateFromBinary(Excel("TEA-02", "NOPE-9"), "items.xlsx"));
        app.WaitForAssertion(() => Assert.Contains("NOPE-9", app.Markup), Timeout);
        Click(app, "#step-3 button", "Dodaj proizvode");
        // After adding, the selected-items grid must hold three rows.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("#gridSelectedItems tr.e-row").Count), Timeout);
        Next(app);

        WaitFor(app, "#step-4");
        // The select must offer more than one option before value "1" is chosen.
        On(app, "#step-4 .sfdropdownlist select", null, e => { Assert.True(e.QuerySelectorAll("option").Length > 1); e.Change("1"); });
        Next(app);

        // Green tea is already in the seeded campaign, so the last step lists it.
        WaitFor(app, "#step-5");
        app.WaitForAssertion(() => Assert.Contains("Green tea", app.Find("#step-5").TextContent), Timeout);
        Next(app);

        app.WaitForAssertion(() => Assert.Contains("Summer coffee", app.Markup), Timeout);
        // The discounts list shows the new campaign next to the seeded Winter tea one.
        Assert.Contains("Winter tea", app.Markup);
        var saved = ctx.Store.Rows("discountwizardmanager").Single(r => (string)r["discountName"] == "Summer coffee");
        Assert.Equal("c0b00000-0000-4000-8000-000000000002", (string)saved["priceGroupId"]);
        // Order is checked too: the two ticked products, then Green tea.
        Assert.Equal(new[] { "Espresso beans", "Sampler mint tea", "Green tea" }, saved["productList"].AsArray().Select(p => (string)p["name"]));
        Assert.Equal("c0d00000-0000-4000-8000-000000000002", (string)saved["selectedCampaignId"]);
    }

    [Fact]
    public void NewDiscountWizardStopsWithoutNameOrProducts()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/newdiscount");
        WaitFor(app, "#step-1");
        Next(app);
        // Next on an empty step 1 must show the required-name message and stay on step 1.
        app.WaitForAssertion(() => Assert.Contains("The DiscountName field is required.", app.Markup), Timeout);
        Assert.NotEmpty(app.FindAll("#step-1"));

        On(app, "input[placeholder='Naziv popusta']", null, e => e.Change("Summer coffee"));
        On(app, "input[placeholder='Naziv stickera']", null, e => e.Change("-15%"));
        Next(app);
        WaitFor(app, "#step-2");
        Next(app);
        WaitFor(app, "#step-3");
        Next(app);
        // No wait is used here, because Next waits on the click, so the message must already be in
        // the markup.
        Assert.Contains("Potrebno je unijeti proizvode", app.Markup);
        Assert.NotEmpty(app.FindAll("#step-3"));
    }
}
