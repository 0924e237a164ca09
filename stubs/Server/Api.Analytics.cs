// Stands in for the B2B API's analytics endpoints and the Power BI service: seller reports, GPS tracks, Excel exports and report embeds, answered from memory.
using System.Globalization;
using System.Net;
using System.Text.Json.Nodes;
using ClosedXML.Excel;

namespace B2BAdmin50.Server;

public static partial class Api
{
    static DateTime AnalyticsDate(JsonObject r, string field) => DateTime.Parse((string)r[field], CultureInfo.InvariantCulture).Date;

    static IEnumerable<JsonObject> AnalyticsRows(Store s, string entity, string dateField, DateTime from, DateTime to, Guid? user = null) =>
        s.Rows(entity).Where(r => AnalyticsDate(r, dateField) >= from.Date && AnalyticsDate(r, dateField) <= to.Date
            && (user == null || ODataFilter.Compare(Store.Value(r, "user_uid"), user.ToString()) == 0));

    static IResult AnalyticsExcel(string sheet, IEnumerable<JsonObject> rows, params string[] fields)
    {
        using var book = new XLWorkbook();
        var ws = book.AddWorksheet(sheet);
        for (int c = 0; c < fields.Length; c++) ws.Cell(1, c + 1).Value = fields[c];
        int row = 2;
        foreach (var r in rows)
        {
            for (int c = 0; c < fields.Length; c++) ws.Cell(row, c + 1).Value = Store.Value(r, fields[c]) switch { double d => d, bool b => b, var v => v?.ToString() };
            row++;
        }
        using var stream = new MemoryStream();
        book.SaveAs(stream);
        return Results.File(stream.ToArray(), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", sheet + ".xlsx");
    }

    // Power BI: reached without a bearer token (the program sends none), so mapped on the open /api group.
    static void MapAnalyticsOpen(RouteGroupBuilder api)
    {
        foreach (var name in new[] { "SearchPowerBIReport", "CarrierServicesPowerBIReport", "OrderedItemsInTheBasketPowerBIReport" })
            api.MapGet("/" + name, (Store s) =>
            {
                var report = s.Seed["powerBIReports"][name].DeepClone().AsObject();
                // The embed URL points at this server's own page below, not at the Power BI
                // service, and the embed token is a fixed string rather than one issued by Power
                // BI.
                report["EmbedUrl"] = "/api/PowerBIEmbed/" + (string)report["ReportId"];
                return new JsonObject { ["Type"] = "Report", ["EmbedReport"] = new JsonArray(report), ["EmbedToken"] = new JsonObject { ["Token"] = "stand-in-embed-token" } };
            });
        // Unlike a Power BI report embed, this answers with a static HTML page that shows only the
        // report's name and dataset id, with no report visuals.
        api.MapGet("/PowerBIEmbed/{id:guid}", (Guid id, Store s) =>
            s.Seed["powerBIReports"].AsObject().Select(p => p.Value).FirstOrDefault(r => (string)r["ReportId"] == id.ToString()) is { } r
                ? Results.Content($"<!DOCTYPE html><html><body><h1>Power BI report: {WebUtility.HtmlEncode((string)r["ReportName"])}</h1><p>Dataset {r["DatasetId"]}</p></body></html>", "text/html")
                : Results.NotFound());
    }

    static partial void MapAnalytics(RouteGroupBuilder api)
    {
        api.MapGet("/GetDailyGPSReport/{date:datetime}/{user:guid}", (DateTime date, Guid user, Store s) =>
            AnalyticsRows(s, "gpsPoint", "Time", date, date, user).OrderBy(r => (string)r["Time"]));
        api.MapGet("/GetDailyClientPins/{date:datetime}/{user:guid}", (DateTime date, Guid user, Store s) =>
            AnalyticsRows(s, "scenarioVisit", "date", date, date, user).GroupBy(r => (string)r["client_name"])
                .Select(g => new JsonObject { ["name"] = g.Key, ["latitude"] = g.First()["latitude"]?.DeepClone(), ["longitude"] = g.First()["longitude"]?.DeepClone() }));

        api.MapGet("/GetSellersReviews/{from:datetime}/{to:datetime}", (DateTime from, DateTime to, Store s) => AnalyticsRows(s, "sellerReview", "date", from, to));
        api.MapGet("/ExportToExcelSellerReviewsReport/SellersReview/{from:datetime}/{to:datetime}", (DateTime from, DateTime to, Store s) =>
            AnalyticsExcel("SellersReview", AnalyticsRows(s, "sellerReview", "date", from, to), "seller_name", "date", "review", "calendar_total", "visit_count", "order_count"));

        api.MapGet("/ByScenarioVisit({from:datetime},{to:datetime},{user:guid},{client:guid})", (DateTime from, DateTime to, Guid user, Guid client, Store s) =>
            AnalyticsRows(s, "scenarioVisit", "date", from, to, user).Where(r => client == Guid.Empty || (string)r["client_uid"] == client.ToString()));
        api.MapGet("/GetScenarioImage/{name}", (string name, Store s) =>
            s.Seed["scenarioImages"]?[name] is { } image ? new JsonObject { ["FileContents"] = image.DeepClone() } : null);
        api.MapGet("/ExportToExcelByScenarioVisitReport/{from:datetime}/{to:datetime}/{user:guid}", (DateTime from, DateTime to, Guid user, Store s) =>
            AnalyticsExcel("ByScenarioVisit", AnalyticsRows(s, "scenarioVisit", "date", from, to, user).SelectMany(v => v["QuestionnaireAnswerQuestions"].AsArray().OfType<JsonObject>()
                .Select(q => new JsonObject { ["username"] = (string)v["username"], ["date"] = (string)v["date"], ["client_name"] = (string)v["client_name"], ["question"] = (string)q["QuestionnaireQuestion"]["title"], ["value"] = (string)q["value"] })),
                "username", "date", "client_name", "question", "value"));

        api.MapGet("/ByUser/{from:datetime}/{to:datetime}/{user:guid}", (DateTime from, DateTime to, Guid user, Store s) => AnalyticsRows(s, "visit", "start_date", from, to, user));
        api.MapGet("/GetQuestionaryAnswer({uid:guid})", (Guid uid, Store s) =>
            s.Rows("scenarioVisit").FirstOrDefault(r => (string)r["Uid"] == uid.ToString()) is { } v ? Results.Json(v["QuestionnaireAnswerQuestions"]) : Results.NotFound());
        api.MapGet("/ExportToExcelDocumentAnswerClientReport/DocumentAnswerClient/{from:datetime}/{to:datetime}/{user:guid}", (DateTime from, DateTime to, Guid user, Store s) =>
            AnalyticsExcel("DocumentAnswerClient", AnalyticsRows(s, "visit", "start_date", from, to, user),
                "client_name", "client_address", "start_date", "end_date", "InCalendar", "total_orders", "total_orders_sum", "total_invoices_sum"));
    }
}
