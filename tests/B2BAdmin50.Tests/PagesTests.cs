/*
 * Tests the onboarding test page, the Excel upload page and two small demo pages, each in a fresh
 * ProgramContext. The helpers wait for an element and raise its event in one renderer step.
 * Workbook builds an xlsx in memory that Upload hands to the page's ExcelDataUploader, and the
 * results are read from the not-found list and from the saveAsFile interop call that carries the
 * downloaded workbook.
 */
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using B2BAdmin50.Components;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Components.Forms;

namespace B2BAdmin50.Tests;

public class PagesTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Heading the upload page shows above its list of identifiers it could not match; its presence
    /// tells that outcome apart from the all-found and error messages.
    /// </summary>
    private const string Missing = "Proizvodi koji nisu pronađeni";

    // Waits for the element, then finds it and raises the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // SingleOrDefault throws when more than one element matches; inside WaitForAssertion that
        // counts as a failed try, so selector and text must together pick one element.
        IElement Pick() => app.FindAll(selector).SingleOrDefault(e => text == null || e.TextContent.Trim() == text);
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    // Waits for the input of the onboarding form row whose label is the given text, then changes it.
    private static void Fill(IRenderedComponent<App> app, string label, string input, object value, bool typed = false)
    {
        // A form group whose label is missing yields null here rather than an exception, so the
        // wait just keeps trying.
        IElement Pick() => app.FindAll(".form-group").SingleOrDefault(e => e.QuerySelector("label")?.TextContent.Trim() == label)?.QuerySelector(input);
        app.WaitForAssertion(() => Assert.NotNull(Pick()), Timeout);
        // Pick runs again inside the renderer call, so the element comes from the latest render.
        // With typed set, an input event goes before the change event, for fields that react to
        // typing.
        app.InvokeAsync(() => { if (typed) Pick().Input(value); Pick().Change(value); }).Wait();
    }

    // Laid out as the page's own download: A1 left empty, one identifier or uid a row from A2.
    private static byte[] Workbook(params string[] columnA)
    {
        using var book = new XLWorkbook();
        var sheet = book.AddWorksheet("Sheet1");
        // Values start in row 2 with i + 2, leaving row 1 empty: the first value goes to A2, the
        // second to A3.
        for (int i = 0; i < columnA.Length; i++) sheet.Cell(i + 2, 1).Value = columnA[i];
        using var stream = new MemoryStream();
        book.SaveAs(stream);
        return stream.ToArray();
    }

    private static void Upload(IRenderedComponent<App> app, byte[] bytes, string name)
    {
        // Waits until exactly one uploader is on the page before handing it the file.
        app.WaitForAssertion(() => Assert.Single(app.FindComponents<ExcelDataUploader>()), Timeout);
        // The file name goes with the bytes, and the uploader's type check looks at it.
        app.FindComponent<ExcelDataUploader>().FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(bytes, name));
    }

    private static string[] NotFound(IRenderedComponent<App> app) =>
        app.FindAll(".card-body li.e-list-item").Select(li => li.TextContent.Trim()).ToArray();

    [Fact]
    public void TestPageDumpsOnboardingJson()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/testpage");
        Fill(app, "* Select ERP type", "select", "0");
        Fill(app, "* ERP address", "input", "https://erp.example");
        // Checks the second warehouse item, whose id the JSON below reports as "2".
        Fill(app, "* Select warehouses to synchronize", "label.e-list-item:nth-of-type(2) input", true);
        // Typed into the price list field; the page stores the matching list's id, "2", not the
        // typed text.
        Fill(app, "B2B price list", "input", "Wholesale", typed: true);
        On(app, "button", "JSON", e => e.Click());

        app.WaitForAssertion(() => Assert.NotEmpty(app.Find("pre.json").TextContent), Timeout);
        var json = JsonNode.Parse(app.Find("pre.json").TextContent);
        Assert.Equal(0, (int)json["ErpType"]);
        Assert.Equal("https://erp.example", (string)json["ErpUri"]);
        // Only the one checked warehouse is listed in SelectedWarehouseIds.
        Assert.Equal(new[] { "2" }, json["SelectedWarehouseIds"].AsArray().Select(v => (string)v));
        Assert.Equal("2", (string)json["B2B_PriceListId"]);
    }

    [Fact]
    public void TestPageValidateNamesRequiredFields()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/testpage");
        On(app, "button", "Validate", e => e.Click());
        app.WaitForAssertion(() => Assert.Contains("The ErpType field is required.",
            app.FindAll(".validation-message").Select(m => m.TextContent)), Timeout);
        // With nothing filled in, both required fields must report a validation message.
        Assert.Contains("The SelectedWarehouseIds field is required.", app.FindAll(".validation-message").Select(m => m.TextContent));
    }

    [Fact]
    public void TestUploadPageFindsProductsAndDownloadsTheMissing()
    {
        using var ctx = new ProgramContext();
        var uid = Guid.NewGuid();
        // Seeds two sales items: one is looked up by its identifier, the other by its uid.
        ctx.Store.List("salesitem").AddRange(new[]
        {
            new JsonObject { ["uid"] = Guid.NewGuid().ToString(), ["identifier"] = "UPL-1", ["name"] = "Upload one" },
            new JsonObject { ["uid"] = uid.ToString(), ["identifier"] = "UPL-2", ["name"] = "Upload two" },
        });
        var unknown = Guid.NewGuid();
        var app = ctx.Open("/testuploadpage");
        // The workbook mixes a known identifier, a known uid, an unknown identifier and an unknown
        // uid.
        Upload(app, Workbook("UPL-1", uid.ToString(), "NOPE-9", unknown.ToString()), "products.xlsx");

        app.WaitForAssertion(() => Assert.Contains(Missing, app.Markup), Timeout);
        // Both unknown entries are listed, in the order they were uploaded.
        Assert.Equal(new[] { "NOPE-9", unknown.ToString() }, NotFound(app));

        On(app, "button", "Download", e => e.Click());
        // The click runs on the renderer before On returns, so the saveAsFile call is already
        // logged.
        var call = ctx.JSInterop.Invocations["saveAsFile"].Single();
        Assert.Equal("proizvodi.xlsx", call.Arguments[0]);
        using var book = new XLWorkbook(new MemoryStream(Convert.FromBase64String((string)call.Arguments[1])));
        Assert.Equal("NOPE-9", book.Worksheet(1).Cell("A2").GetString());
        // The downloaded sheet holds the unknown identifier in A2 and leaves A3 empty, so the
        // unknown uid is not written out.
        Assert.Equal("", book.Worksheet(1).Cell("A3").GetString());
    }

    [Fact]
    public void TestUploadPageReportsAllFound()
    {
        using var ctx = new ProgramContext();
        var uid = Guid.NewGuid();
        ctx.Store.List("salesitem").AddRange(new[]
        {
            new JsonObject { ["uid"] = Guid.NewGuid().ToString(), ["identifier"] = "UPL-3", ["name"] = "Upload three" },
            new JsonObject { ["uid"] = uid.ToString(), ["identifier"] = "UPL-4", ["name"] = "Upload four" },
        });
        var app = ctx.Open("/testuploadpage");
        Upload(app, Workbook("UPL-3", uid.ToString()), "products.xlsx");
        app.WaitForAssertion(() => Assert.Contains("Svi proizvodi su pronađeni", app.Markup), Timeout);
        Assert.Empty(NotFound(app));
    }

    [Fact]
    public void TestUploadPageRefusesWrongFiles()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/testuploadpage");
        Upload(app, "plain text"u8.ToArray(), "products.txt");
        // A .txt name is stopped by the uploader's file type check before the page reads it.
        app.WaitForAssertion(() => Assert.Contains("File type is not allowed", app.Find(".e-upload-files").TextContent), Timeout);

        Upload(app, "plain text"u8.ToArray(), "products.xlsx");
        // The same bytes under an .xlsx name pass the type check but are not a workbook, so the
        // page shows its error and neither result message.
        app.WaitForAssertion(() => Assert.Contains("Došlo je do greške", app.Markup), Timeout);
        Assert.DoesNotContain(Missing, app.Markup);
        Assert.DoesNotContain("Svi proizvodi su pronađeni", app.Markup);
    }

    [Fact]
    public void NewTestPagePrintsTheId()
    {
        using var ctx = new ProgramContext();
        var id = Guid.NewGuid();
        var app = ctx.Open("/newtestpage/" + id);
        // The id from the route is echoed in a span after the h3 heading.
        app.WaitForAssertion(() => Assert.Contains(id.ToString(), app.FindAll("h3 + div span").Select(s => s.TextContent)), Timeout);
    }

    [Fact]
    public void SwaperTestShowsTheCommentCards()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/SwaperTest");
        app.WaitForAssertion(() => Assert.Contains("Alan Reed", app.FindAll("h6.media-heading").Select(h => h.TextContent)), Timeout);
        Assert.Contains("Earnings", app.Find(".card-title").TextContent);
    }
}
