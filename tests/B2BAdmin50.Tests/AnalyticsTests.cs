/*
 * Drives the analytics pages of the rendered App. Each test opens a ProgramContext as SuperAdmin,
 * navigates to a route, works the controls through the On, Click, Dates and Seller helpers, and
 * then checks either the markup or the JS interop calls the page made. Every wait goes through
 * WaitForAssertion with a 30-second limit, because the pages keep re-rendering as their data
 * arrives. Excel exports are read back through Download, which decodes the base64 workbook given
 * to the last downloadFile call and opens its first sheet with ClosedXML.
 */
using AngleSharp.Dom;
using B2BAdmin.Models;
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;

namespace B2BAdmin50.Tests;

public class AnalyticsTests
{
    /// <summary>
    /// One limit for the waits in this class; the export waits write the same 30 seconds inline.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

    // The shell keeps rendering while it loads, so wait for the element, then find it and raise the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act, int index = 0)
    {
        // Filters by selector, then by text found anywhere in TextContent (no text filter when
        // text is null), then takes the index-th match. An index past the end gives null, which
        // the NotNull below turns into another retry.
        IElement Pick() => app.FindAll(selector).Where(e => text == null || e.TextContent.Contains(text)).ElementAtOrDefault(index);
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    /// <summary>
    /// Clicks the first element matching selector whose text contains text, or the first match at
    /// all when text is null.
    /// </summary>
    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    /// <summary>
    /// Sets the first date picker to from and the second to to. The order of the two inputs in the
    /// page decides which date is the start and which is the end.
    /// </summary>
    private static void Dates(IRenderedComponent<App> app, string from, string to)
    {
        On(app, "input.e-datepicker", null, e => e.Change(from));
        On(app, "input.e-datepicker", null, e => e.Change(to), 1);
    }

    private static void Seller(IRenderedComponent<App> app, int index)
    {
        // Waits for an option whose value is the index, so the change is raised only after the
        // seller list has loaded. The value sent is the index as text, for example "0" for the
        // first seller.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll($"select.e-input option[value='{index}']")), Timeout);
        On(app, "select.e-input", null, e => e.Change(index.ToString()));
    }

    private static IXLWorksheet Download(ProgramContext ctx, string fileName)
    {
        // Uses the most recent downloadFile call. Argument 0 is the workbook as base64 and
        // argument 2 is the file name, so the name is checked before the sheet is read.
        var call = ctx.JSInterop.Invocations["downloadFile"].Last();
        Assert.Equal(fileName, call.Arguments[2]);
        // Only the first worksheet is returned; the MemoryStream wraps the decoded bytes so that
        // ClosedXML can open them.
        return new XLWorkbook(new MemoryStream(Convert.FromBase64String((string)call.Arguments[0]))).Worksheets.First();
    }

    [Fact]
    public void LiveTrackingShowsSellersAndFollowsTheChosenOne()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analytic/live");
        // Before any seller is chosen, the live feed lists three notifications.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".notification-container .list-title").Count), Timeout);
        app.WaitForAssertion(() => Assert.Contains("9 / 12", app.Find(".commercial-list").TextContent), Timeout);

        // Choosing a seller card narrows the feed to that seller's single notification.
        Click(app, ".commercial-list .card", "Jelena Jovanovic");
        app.WaitForAssertion(() => Assert.Equal(new[] { "Jelena Jovanovic zapocela posetu: Univerexport Liman" },
            app.FindAll(".notification-container .list-title").Select(e => e.TextContent)), Timeout);
        // The map markers come from the last ReadMarkerts call, whose first argument is the list
        // of users to draw. After the choice, that list holds only the chosen seller.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Jelena Jovanovic" },
            ((IEnumerable<User>)ctx.JSInterop.Invocations["ReadMarkerts"].Last().Arguments[0]).Select(u => u.Name)), Timeout);
    }

    [Fact]
    public void LiveTrackingWarnsWhenTheSellerHasNoPosition()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analytic/live");
        // For a seller with no GPS data, the page shows a warning in the element with class
        // e-toast.
        Click(app, ".commercial-list .card", "Nikola Ilic");
        app.WaitForAssertion(() => Assert.Contains("Nikola Ilic ne postoje podaci o GPS lokaciji", app.Find(".e-toast").TextContent), Timeout);
    }

    [Fact]
    public void DailyGpsDrawsTheSellersTrackAndClientPins()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/dailygps");
        // Only a seller and one date are set for the daily track; the second date picker is left
        // alone.
        Seller(app, 0);
        On(app, "input.e-datepicker", null, e => e.Change("2026-12-01"));
        Click(app, ".btn-primary", "Show");
        // Single requires that the pins were sent exactly once. The pins are the two clients named
        // here, in this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Maxi Vracar", "Idea Zemun" },
            ((List<ClientLocation>)ctx.JSInterop.Invocations["AddClientPins"].Single().Arguments[0]).Select(p => p.name)), Timeout);
        // AddMapLayers is also called exactly once, and its first argument holds four layers.
        Assert.Equal(4, ((List<object>)ctx.JSInterop.Invocations["AddMapLayers"].Single().Arguments[0]).Count);
    }

    [Fact]
    public void DailyGpsWithoutSellerDrawsNothing()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/dailygps");
        // Four options in the seller select show that the list has loaded, so Show is clicked with
        // no seller chosen.
        app.WaitForAssertion(() => Assert.Equal(4, app.FindAll("select.e-input option").Count), Timeout);
        Click(app, ".btn-primary", "Show");
        // Without a seller, AddMapLayers is never called.
        Assert.Empty(ctx.JSInterop.Invocations["AddMapLayers"]);
    }

    [Fact]
    public void SellerReviewsSumsTheRangeShowsReviewsAndExports()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/seller/SellerReviews");
        Dates(app, "2026-12-01", "2026-12-03");
        Click(app, ".btn-primary", "Show");
        // Each row is joined from its cells, skipping the fourth cell (index 3). Jelena's row is
        // read as name, 2, 1, then 0 from the fifth cell.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Jelena Jovanovic 2 1 0", "Marko Petrovic 5 3 2" },
            app.FindAll("#table-marketing-campaigns tbody tr").Select(r => string.Join(" ", r.QuerySelectorAll("td").Where((_, i) => i != 3).Select(td => td.TextContent.Trim())))), Timeout);
        // The chart series titles carry the totals for the whole range.
        Assert.Equal(new[] { "Realizovane posete: 4", "Ne realizovane posete: 3" }, app.FindAll(".e-accumulation-series title").Select(t => t.TextContent));

        // Clicking Marko's row opens a modal with his reviews. One day shows its review text, and
        // another shows the text used when no day summary was entered.
        Click(app, "#table-marketing-campaigns tbody tr", "Marko Petrovic");
        app.WaitForAssertion(() => Assert.Contains("Dobar dan, dve posete.", app.Find(".modal-content").TextContent), Timeout);
        Assert.Contains("Rezime dana nije unet", app.Find(".modal-content").TextContent);

        // The export is triggered once the table is shown, and the test waits for the download
        // call.
        Click(app, ".btn-success", "Export");
        app.WaitForAssertion(() => Assert.NotEmpty(ctx.JSInterop.Invocations["downloadFile"]), TimeSpan.FromSeconds(30));
        var sheet = Download(ctx, "Salesperson reviews.xlsx");
        // The sheet uses rows up to 4, and row 2, column 3 holds the first review text seen in the
        // modal.
        Assert.Equal(4, sheet.LastRowUsed().RowNumber());
        Assert.Equal("Dobar dan, dve posete.", sheet.Cell(2, 3).GetString());
    }

    [Fact]
    public void SellerReviewsRefusesAnEndBeforeTheStart()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/seller/SellerReviews");
        // The start date is after the end date, so the page shows its validation message and draws
        // no table.
        Dates(app, "2026-12-03", "2026-12-01");
        Click(app, ".btn-primary", "Show");
        app.WaitForAssertion(() => Assert.Contains("The end date must be after the start date.", app.Markup), Timeout);
        Assert.Empty(app.FindAll("#table-marketing-campaigns"));
    }

    [Fact]
    public void ByScenarioShowsVisitAnswersAndImagesAndExports()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/seller/byScenario");
        // Seller first, then dates, then Show: the same order as in the ByUser test.
        Seller(app, 0);
        Dates(app, "2026-12-01", "2026-12-03");
        Click(app, ".btn-primary", "Show");
        // #numTotalFields counts the visits found, three here, which matches the three object
        // names below. Each name is cut at " (" to drop whatever follows it in the span.
        app.WaitForAssertion(() => Assert.Equal("3", app.Find("#numTotalFields").TextContent), Timeout);
        Assert.Equal(new[] { "Maxi Vracar", "Idea Zemun", "Maxi Vracar" }, app.FindAll(".object-name span").Select(s => s.TextContent.Split(" (")[0]));
        Assert.Contains("Dogovorena akcija za decembar", app.Markup);
        // Single requires exactly one image item labelled Keks, and its checkbox must carry the
        // checked attribute.
        var keks = app.FindAll(".visit-data-image div").Single(d => d.TextContent == "Keks");
        Assert.True(keks.QuerySelector("input").HasAttribute("checked"));
        // Images are inlined as data URLs, so only the prefix is checked.
        Assert.StartsWith("data:image;base64,", app.Find("img.visit-img").GetAttribute("src"));

        Click(app, ".btn-success", "Export");
        app.WaitForAssertion(() => Assert.NotEmpty(ctx.JSInterop.Invocations["downloadFile"]), TimeSpan.FromSeconds(30));
        var sheet = Download(ctx, "Visits by scenario.xlsx");
        // The exported sheet uses six rows, with the question text in row 3, column 4.
        Assert.Equal(6, sheet.LastRowUsed().RowNumber());
        Assert.Equal("Prisutni brendovi", sheet.Cell(3, 4).GetString());
    }

    [Fact]
    public void ByScenarioWithoutSellerAsksNothing()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/seller/byScenario");
        // No seller is chosen. Show still runs, the count reads 0, and no visit is listed.
        Dates(app, "2026-12-01", "2026-12-03");
        Click(app, ".btn-primary", "Show");
        app.WaitForAssertion(() => Assert.Equal("0", app.Find("#numTotalFields").TextContent), Timeout);
        Assert.Empty(app.FindAll(".object-name"));
    }

    [Fact]
    public void ByUserListsDaysOpensAVisitsAnswersAndExports()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/seller/byuser");
        Seller(app, 0);
        Dates(app, "2026-12-01", "2026-12-03");
        Click(app, ".btn-primary", "Show");
        // The range gives two day groups holding four visits in all, listed in this order across
        // both days.
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll(".marketing-campaigns").Count), Timeout);
        Assert.Equal(new[] { "Maxi Vracar", "Idea Zemun", "Maxi Vracar", "Univerexport Liman" },
            app.FindAll("tr.enter-to-scenario-review td:first-child").Select(td => td.TextContent.Trim()));

        // Opening the Idea Zemun visit shows that visit's answers in a modal.
        Click(app, "tr.enter-to-scenario-review", "Idea Zemun");
        app.WaitForAssertion(() => Assert.Contains("Popunjena polica", app.Find(".modal-content").TextContent), Timeout);

        Click(app, ".btn-success", "Export");
        app.WaitForAssertion(() => Assert.NotEmpty(ctx.JSInterop.Invocations["downloadFile"]), TimeSpan.FromSeconds(30));
        var sheet = Download(ctx, "Visits by salesperson.xlsx");
        // The by-salesperson export uses five rows.
        Assert.Equal(5, sheet.LastRowUsed().RowNumber());
    }

    [Fact]
    public void ByUserWithoutSellerAsksForIt()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/seller/byuser");
        // With the same missing seller, this page shows a required-field message instead of an
        // empty result.
        Dates(app, "2026-12-01", "2026-12-03");
        Click(app, ".btn-primary", "Show");
        app.WaitForAssertion(() => Assert.Contains("This field is required.", app.Markup), Timeout);
        Assert.Empty(app.FindAll(".marketing-campaigns"));
    }

    [Fact]
    public void SalesPersonOverviewListsTotals()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/Analytic/SalesPerson/Overview");
        // Each grid row is named by its first cell whose text contains a space, i.e. a first and
        // last name. The order asserted is Marko, then Jelena.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Marko Petrovic", "Jelena Jovanovic" },
            app.FindAll(".sf-grid-table tbody tr.e-row").Select(r => r.QuerySelectorAll("td").First(td => td.TextContent.Contains(' ')).TextContent.Trim())), Timeout);
    }

    [Fact]
    public void DemoPagesOpen()
    {
        using var ctx = new ProgramContext("SuperAdmin");
        var app = ctx.Open("/analitic/demo/demo1");
        app.WaitForAssertion(() => Assert.Equal("Visit scenarios overview", app.Find(".breadcrumb li:last-child a").TextContent), Timeout);

        // The route is changed through NavigationManager, so the same rendered App follows it
        // without being opened again.
        ctx.Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().NavigateTo("/analitic/demo/demo3");
        // The third demo page shows its fixed RSD total.
        app.WaitForAssertion(() => Assert.Contains("1.466.631,02 RSD", app.Markup), Timeout);
        Click(app, ".btn-primary", "Show");
        // After Show, a row carrying the hidden attribute must be present.
        app.WaitForAssertion(() => Assert.NotNull(app.Find("div.row[hidden]")), Timeout);
    }

    [Theory]
    [InlineData("/analitic/seller/SearchPowerBIReport", "Search report")]
    [InlineData("/analitic/seller/CarrierServicesPowerBIReport", "Carrier services report")]
    [InlineData("/analitic/seller/OrderedItemsInTheBasketPowerBIReport", "Ordered items in the basket report")]
    public void PowerBiReportEmbedsThePageNamingIt(string route, string name)
    {
        using var ctx = new ProgramContext("SuperAdmin");
        // In loose mode the module answers unplanned calls with default values, so the page's
        // other calls on powerbi-embed.js do not fail. Only embedReport is checked.
        var module = ctx.JSInterop.SetupModule("./powerbi-embed.js");
        module.Mode = JSRuntimeMode.Loose;
        var app = ctx.Open(route);
        // The embed call follows the last render, so it is polled for.
        SpinWait.SpinUntil(() => module.Invocations["embedReport"].Any(), Timeout);
        Assert.NotEmpty(module.Invocations["embedReport"]);
        var call = module.Invocations["embedReport"].Last();
        // Argument 2 of embedReport is a URL the test server answers, and the page it returns must
        // name the report. Argument 3 must be the fixed token string.
        var page = ctx.Server.CreateClient().GetStringAsync((string)call.Arguments[2]).Result;
        Assert.Contains("Power BI report: " + name, page);
        Assert.Equal("stand-in-embed-token", call.Arguments[3]);
    }
}
