/*
 * Drives the ERP and SmartApi admin pages through a rendered App in a ProgramContext and checks
 * the result both in the markup and in the context's Store. Each test opens one address, then
 * moves between pages with Go, so every step shares one running app and one store. The grid
 * helpers wait and retry: On picks an element and acts on it inside WaitForAssertion, and Click,
 * Fill and Save are built on it. Column and Rows read the grid's current page back as text so it
 * can be compared with the seeded rows.
 */
using AngleSharp.Dom;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace B2BAdmin50.Tests;

public class ErpTests
{
    /// <summary>
    /// Upper bound for every WaitForAssertion and SpinUntil in this class; a wait that runs past it
    /// fails the test.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

    /// <summary>
    /// Reads one grid column from the page shown. Each header's text is cut at its first space, so
    /// a header such as "Name" still matches when the grid adds text after it, but a header of two
    /// words can only be found by its first word.
    /// </summary>
    private static string[] Column(IRenderedComponent<App> app, string header)
    {
        var index = app.FindAll(".sf-grid-table thead tr:first-child th").Select(h => h.TextContent.Trim().Split(' ')[0]).ToList().IndexOf(header);
        // Takes the cell at the header's index in each data row, so the result follows the grid's
        // current sort and page.
        return app.FindAll(".sf-grid-table tbody tr.e-row").Select(r => r.QuerySelectorAll("td")[index].TextContent.Trim()).ToArray();
    }

    /// <summary>
    /// Whole text of each data row, for checks that only need a value to appear somewhere in a row.
    /// </summary>
    private static string[] Rows(IRenderedComponent<App> app) => app.FindAll(".sf-grid-table tbody tr.e-row").Select(r => r.TextContent).ToArray();

    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // With null text the first match is taken. Otherwise the trimmed text must equal it, or,
        // for a table row, the row only has to contain it, so a row can be picked by any one of
        // its cells.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    // Follows a link the way the browser does: the router opens the address in the same running app.
    private static void Go(ProgramContext ctx, IRenderedComponent<App> app, string uri) =>
        app.InvokeAsync(() => ctx.Services.GetRequiredService<NavigationManager>().NavigateTo(uri)).Wait();

    /// <summary>
    /// Clicks the first header whose text starts with the given name. There is no retry, so the
    /// grid must already be rendered; each second click on the same header reverses the order.
    /// </summary>
    private static void SortBy(IRenderedComponent<App> app, string header) =>
        app.InvokeAsync(() => app.FindAll(".sf-grid-table thead tr:first-child th").First(h => h.TextContent.Trim().StartsWith(header)).Click()).Wait();

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    /// <summary>
    /// Edit-form inputs are found by their name attribute, which carries the bound field name, such
    /// as configKey.
    /// </summary>
    private static void Fill(IRenderedComponent<App> app, string field, string value) =>
        On(app, $".sf-grid-editform input[name={field}]", null, e => e.Change(value));

    private static void Save(IRenderedComponent<App> app) => Click(app, ".sf-grid-editbuttons button", "Save");

    /// <summary>
    /// Config keys in store order; a new row is appended at the end, so deletions and additions
    /// show up in this order.
    /// </summary>
    private static string[] Keys(ProgramContext ctx) => ctx.Store.Rows("InterfaceConfig").Select(r => (string)r["configKey"]).ToArray();

    [Fact]
    public void CalculusDashboardOpensAndConfigListsAddsEditsAndDeletes()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ERP/Calculus/Dashboard");
        app.WaitForAssertion(() => Assert.Contains("Calculus Dashboard", app.Markup), Timeout);

        Go(ctx, app, "/ERP/Calculus/Config");
        // Three config rows are seeded; the grid lists them in this order under the Name column.
        app.WaitForAssertion(() => Assert.Equal(new[] { "ErpUrl", "SyncInterval", "OrderDocument" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "configKey", "Warehouse");
        Fill(app, "configValue", "MP-01");
        // The new row goes in with Order 4, one past the three seeded rows.
        Fill(app, "Order", "4");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("Warehouse", Column(app, "Name")), Timeout);
        // The store is checked as well as the grid, so the save must reach the data layer and not
        // just the grid's view.
        Assert.Equal("MP-01", (string)ctx.Store.Rows("InterfaceConfig").Single(r => (string)r["configKey"] == "Warehouse")["configValue"]);

        Click(app, ".sf-grid-table tbody tr.e-row", "SyncInterval");
        Click(app, "#Grid_edit");
        Fill(app, "configValue", "30");
        Save(app);
        // The config value is shown in the column headed Description, so the edited value is
        // looked for there.
        app.WaitForAssertion(() => Assert.Contains("30", Column(app, "Description")), Timeout);
        Assert.Equal("30", (string)ctx.Store.Rows("InterfaceConfig").Single(r => (string)r["configKey"] == "SyncInterval")["configValue"]);

        Click(app, ".sf-grid-table tbody tr.e-row", "OrderDocument");
        Click(app, "#Grid_delete");
        Click(app, ".sf-grid-confirm button", "OK");
        app.WaitForAssertion(() => Assert.DoesNotContain("OrderDocument", Column(app, "Name")), Timeout);
        // After OrderDocument is removed, the row added above sits last, behind the two remaining
        // seeded keys.
        Assert.Equal(new[] { "ErpUrl", "SyncInterval", "Warehouse" }, Keys(ctx));
    }

    [Fact]
    public void ConfigRowWithoutNameIsNotSaved()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ERP/Calculus/Config");
        app.WaitForAssertion(() => Assert.Equal(3, Column(app, "Name").Length), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "configValue", "x");
        Fill(app, "Order", "5");
        Save(app);
        // A row with no configKey must raise a grid validation message and must not reach the
        // store, which keeps its three rows.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(".sf-grid-validation")), Timeout);
        Assert.Equal(3, ctx.Store.Rows("InterfaceConfig").Count);
    }

    [Fact]
    public void EachCalculusTableListsItsRows()
    {
        // Maps each Calculus table route to a field whose first seeded value reads "<field> 1".
        // The link check below compares against this dictionary's enumeration, so the entries must
        // be written in the sidebar's order.
        var tables = new Dictionary<string, string>
        {
            ["GrupaArtUsl"] = "Name", ["PodaciArtikla"] = "Name", ["StanjeArtikla"] = "ItemName", ["CenovnikArtUsl"] = "ItemName",
            ["VrednostiSvojstavaArtikla"] = "AttributeValue", ["GrupeKomitenta"] = "ClientName", ["PodaciKomitenta"] = "Name",
            ["PodaciKomitentaOstalo"] = "ItemIdentifier", ["DajUslovePlacanja"] = "GroupName", ["DajAkcijskiPopust"] = "ClientName",
            ["ZaduzenjeKomitenata"] = "ClientName",
        };
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ERP/Calculus/Dashboard");
        Go(ctx, app, "/ERP/Table/PodaciArtikla");
        // The sidebar in .col-2 must list all 11 tables before the links are read.
        app.WaitForAssertion(() => Assert.Equal(11, app.FindAll(".col-2 a.nav-link").Count), Timeout);
        var links = app.FindAll(".col-2 a.nav-link").Select(a => a.GetAttribute("href")).ToArray();
        Assert.Equal(tables.Keys.Select(t => "/ERP/Table/" + t), links);
        foreach (var (table, field) in tables)
        {
            Go(ctx, app, "/ERP/Table/" + table);
            app.WaitForAssertion(() =>
            {
                Assert.Equal(table, app.Find(".card-header").TextContent.Trim());
                // Each table page shows its route name as the card header and at least one row
                // with the field's first value.
                Assert.Contains(Rows(app), r => r.Contains(field + " 1"));
            }, Timeout);
        }
    }

    [Fact]
    public void CalculusTablePagesSortsAndExports()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ERP/Table/GrupaArtUsl");
        // GrupaArtUsl has 17 seeded rows and the grid shows 15 a page, so the pager reads page 1
        // of 2 with 17 in all.
        app.WaitForAssertion(() => Assert.Equal(15, Column(app, "Name").Length), Timeout);
        Assert.Contains("1 / 2 (17)", app.Find(".sf-grid-pager").TextContent);

        SortBy(app, "Level");
        // The first click sorts Level ascending, so Name 1 comes first; the second reverses it to
        // Name 17.
        app.WaitForAssertion(() => Assert.Equal("Name 1", Column(app, "Name")[0]), Timeout);
        SortBy(app, "Level");
        app.WaitForAssertion(() => Assert.Equal("Name 17", Column(app, "Name")[0]), Timeout);

        Click(app, ".sf-grid-pager button", "›");
        // Still sorted descending, page 1 holds Name 17 to Name 3, so page 2 holds the last two
        // rows, Name 2 and then Name 1.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Name 2", "Name 1" }, Column(app, "Name")), Timeout);

        Click(app, "#Grid_excelexport");
        // The export finishes asynchronously, so the JS interop log is polled until the saveAsFile
        // call appears.
        Assert.True(SpinWait.SpinUntil(() => ctx.JSInterop.Invocations.Any(i => i.Identifier == "saveAsFile"), Timeout));
        // The second argument of saveAsFile is the workbook as base64.
        var file = ctx.JSInterop.Invocations.Single(i => i.Identifier == "saveAsFile").Arguments[1] as string;
        using var book = new XLWorkbook(new MemoryStream(Convert.FromBase64String(file)));
        var sheet = book.Worksheet(1);
        Assert.Equal("Name", sheet.Cell(1, 2).GetString());
        // Row 1 holds the headers, with Name in column 2, and 17 data rows follow, so the last
        // used row is 18: the export covers all rows, not only the page shown.
        Assert.Equal(18, sheet.LastRowUsed().RowNumber());
    }

    [Fact]
    public void InterfaceConfigFormLoadsItsConfigurationAndLists()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ERP/Table/InterfaceConfig");
        // The first text input is filled from the seeded configuration's address.
        app.WaitForAssertion(() => Assert.Equal("https://calculus.local/api", app.Find("input.form-control").GetAttribute("value")), Timeout);
        app.WaitForAssertion(() => Assert.Equal(12, app.FindAll("label.e-list-item").Count), Timeout);
        // Names repeat because the checked items come from more than one list on the form.
        Assert.Equal(new[] { "Name 1", "Name 2", "Name 1" }, app.FindAll("label.e-list-item").Where(l => l.QuerySelector("input").HasAttribute("checked")).Select(l => l.TextContent).ToArray());
        Assert.Equal(new[] { "Identifier 1", "Identifier 2" }, app.FindAll(".sfautocomplete input").Select(i => i.GetAttribute("value")).ToArray());
    }

    [Fact]
    public void InFormoAndPantheonGridsOpenFromTheirLinksAndListTheirRows()
    {
        // Each grid is reached both by its /ERP route and by its short route, and both must show
        // the same seeded row value.
        var pages = new Dictionary<string, string>
        {
            ["/ERP/InFormoTable/Roba"] = "name 1", ["/InFormo/Roba"] = "name 1",
            ["/InFormo/RobaKompozitni"] = "opis 1", ["/ERP/InFormoTable/RobaKompozitni"] = "opis 1",
            ["/ERP/PantheonTable/Productdata"] = "Name 1",
            ["/Pantheon-DocumentItem-Page"] = "ProductName 1", ["/ERP/PantheonTable/DocumentItem"] = "ProductName 1",
            ["/Pantheon-ExcangeRate-Page"] = "CurrencyId 1", ["/ERP/PantheonTable/ExcangeRate"] = "CurrencyId 1",
        };
        using var ctx = new ProgramContext();
        var app = ctx.Open("/ERP/Calculus/Dashboard");
        foreach (var (uri, value) in pages)
        {
            Go(ctx, app, uri);
            app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains(value)), Timeout);
        }
        foreach (var table in new[] { "InFormo/Akcija", "InFormo/Drzava", "InFormo/Komitent", "InFormo/KomitentCene", "InFormo/MestoIsporuke",
            "InFormo/RobaPosebni", "InFormo/RobaStanje", "InFormo/RobnaGrupa", "InFormo/SyncLog", "Pantheon/Atributtes", "Pantheon/Cassaconto",
            "Pantheon/CategoryDefinition", "Pantheon/ClientData", "Pantheon/ClientMovements", "Pantheon/ClientPricegroup", "Pantheon/ClientRabate",
            "Pantheon/DocumentHeader", "Pantheon/PantheonDocumentHead", "Pantheon/PantheonDocumentItem", "Pantheon/Productprice",
            "Pantheon/Productstock", "Pantheon/SalesPerson", "Pantheon/SyncLog", "Pantheon/Warehouses" })
        {
            // A route such as InFormo/Akcija becomes /ERP/InFormoTable/Akcija.
            Go(ctx, app, "/ERP/" + table.Replace("/", "Table/"));
            app.WaitForAssertion(() =>
            {
                Assert.Equal(table.Split('/')[1], app.Find(".card-header").TextContent.Trim());
                // Each of these tables is seeded with three rows.
                Assert.Equal(3, app.FindAll(".sf-grid-table tbody tr.e-row").Count);
            }, Timeout);
        }
    }

    [Fact]
    public void SmartApiDashboardShowsKeysChartAndAMonthsCallHistory()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/SmartApi/Dashboard");
        // The headline number on the dashboard must read 4.
        app.WaitForAssertion(() => Assert.Equal("4", app.Find("h1.text-primary").TextContent.Trim()), Timeout);
        Assert.Equal(new[] { "KEY-WEB-01", "KEY-MOB-02" }, app.FindAll("table.table-hover tbody tr td:first-child").Select(td => td.TextContent).ToArray());
        Assert.Contains("Mobile app", app.Find(".e-chart-points").TextContent);

        Click(app, "table.table-hover tbody tr", "KEY-WEB-01");
        // Clicking a key's row opens a modal with that key's call history; three calls are listed
        // at first.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll("table.table:not(.table-hover) tbody tr").Count), Timeout);
        On(app, ".modal-body select", null, e => e.Change("4"));
        // Changing the period select to option 4 leaves a single call, PostOrder; option 7 leaves
        // none, and the modal then shows its no-data message.
        app.WaitForAssertion(() => Assert.Single(app.FindAll("table.table:not(.table-hover) tbody tr")), Timeout);
        Assert.Contains("PostOrder", app.Find("table.table:not(.table-hover) tbody tr").TextContent);
        On(app, ".modal-body select", null, e => e.Change("7"));
        app.WaitForAssertion(() => Assert.Contains("Za odabani period ne postoje informacije!", app.Markup), Timeout);

        Go(ctx, app, "/SmartApi/InitConfiguration");
        // The InitConfiguration page only has to render its own route in the markup.
        app.WaitForAssertion(() => Assert.Contains("/SmartApi/InitConfiguration", app.Markup), Timeout);
    }
}
