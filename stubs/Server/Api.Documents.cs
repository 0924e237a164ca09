// Stands in for the B2B API's document endpoints: state changes, claims, the edit form's load and save, provisioning JSON.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public static partial class Api
{
    const string Documents = "GetDocuments", States = "DocumentDocumentStates";

    static JsonObject Doc(Store s, string uid) => s.List(Documents).FirstOrDefault(d => ODataFilter.Compare(Store.Value(d, "Uid"), uid) == 0);

    static IResult OData(IEnumerable<JsonObject> rows) { var list = rows.ToList(); return Results.Json(new Dictionary<string, object> { ["@odata.count"] = list.Count, ["value"] = list }); }

    static bool IsClaim(JsonObject state) => (int?)state["DocumentType"] == 1901;

    static void SetState(JsonObject doc, JsonObject state)
    {
        doc["DocumentState"] = state["type"]?.DeepClone();
        doc["DocumentStateName"] = state["name"]?.DeepClone();
        doc["DocumentStateColor"] = state["color"]?.DeepClone();
    }

    // Copies the posted members (camelCase from the program) onto the stored row under the row's own names.
    static void Merge(JsonObject row, JsonObject changes)
    {
        foreach (var (name, value) in changes)
            row[row.Select(p => p.Key).FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? char.ToUpperInvariant(name[0]) + name[1..]] = value?.DeepClone();
    }

    static partial void MapDocuments(RouteGroupBuilder api)
    {
        api.MapGet("/" + States, (Store s) => OData(s.Rows(States).Where(r => !IsClaim(r))));
        api.MapGet("/DocumentDocumentStatesPerDocumentType/{type:int}", (int type, Store s) => OData(s.Rows(States).Where(r => (int?)r["DocumentType"] == type)));
        api.MapPost("/Document/UpdateDocumentState({doc},{state},{note})", (string doc, string state, string note, Store s) =>
        {
            var list = s.List(Documents);
            var st = s.Rows(States).FirstOrDefault(r => ODataFilter.Compare(Store.Value(r, "uid"), state) == 0);
            lock (list)
            {
                if (Doc(s, doc) is not { } d || st == null) return Results.NotFound();
                SetState(d, st);
                if (d["StateHistory"] is not JsonArray history) d["StateHistory"] = history = new JsonArray();
                history.Add(new JsonObject { ["State"] = st["name"]?.DeepClone(), ["Note"] = note == "-" ? null : note, ["Date"] = DateTime.Now });
                return Results.Ok(true);
            }
        });
        api.MapGet("/GetDocument", (Guid documentUid, Store s) => Doc(s, documentUid.ToString()) is { } d ? Results.Json(d) : Results.NotFound());
        api.MapGet("/GetDocumentRelations", (Guid documentUid, Store s) =>
        {
            var uid = documentUid.ToString();
            var parent = (string)Doc(s, uid)?["ParentUid"];
            return s.Rows(Documents).Where(r => (string)r["ParentUid"] == uid || parent != null && (string)r["Uid"] == parent);
        });
        api.MapPost("/UpdateDocumentStateAndQty", (JsonObject body, Store s) =>
        {
            var list = s.List(Documents);
            lock (list)
            {
                if (Doc(s, (string)Store.Value(body, "uid")) is not { } d) return Results.NotFound();
                var type = Store.Value(d, "DocumentType") as double?;
                var st = s.Rows(States).FirstOrDefault(r => IsClaim(r) && Store.Value(r, "type") as double? == Store.Value(body, "documentState") as double?);
                if (st != null) SetState(d, st);
                foreach (var item in (body["documentItems"] ?? body["DocumentItems"])?.AsArray().OfType<JsonObject>() ?? [])
                    if (d["DocumentItems"]?.AsArray().OfType<JsonObject>().FirstOrDefault(i => ODataFilter.Compare(Store.Value(i, "Uid"), Store.Value(item, "uid")) == 0) is { } stored)
                        stored["Qty"] = (item["qty"] ?? item["Qty"])?.DeepClone();
                return Results.Ok(true);
            }
        });
        api.MapGet("/GetDocumentProvisioningSettings/{id:guid}", (Guid id, Store s) =>
            Doc(s, id.ToString()) is { } d ? Results.Text((string)d["ProvisioningSettings"] ?? "{}", "application/json") : Results.NotFound());
        api.MapPost("/SaveDocumentProvisioningSettings/{id:guid}", async (Guid id, HttpRequest req, Store s) =>
        {
            var text = await new StreamReader(req.Body).ReadToEndAsync();
            try { JsonNode.Parse(text); }
            catch (JsonException e) { return Results.BadRequest(new { errorType = 4, message = e.Message }); }
            lock (s.List(Documents))
            {
                if (Doc(s, id.ToString()) is not { } d) return Results.NotFound();
                d["ProvisioningSettings"] = text;
            }
            return Results.Ok(true);
        });
    }

    // The program calls these without a bearer token (the document form and the query pages send none).
    static partial void MapDocumentsOpen(RouteGroupBuilder api)
    {
        api.MapMethods("/" + Documents, new[] { "GET", "POST" }, (HttpRequest r, Store s) => s.Handle(r, Documents));
        api.MapGet("/getdocument/{id:guid}", (Guid id, Store s) => Doc(s, id.ToString()) is { } d ? Results.Json(d) : Results.NotFound());
        api.MapGet("/allcurrencies", (Store s) => s.Rows("currency"));
        api.MapPost("/savedocument", (JsonObject body, Store s) =>
        {
            var list = s.List(Documents);
            lock (list)
            {
                var uid = (string)Store.Value(body, "uid");
                var id = Store.Value(body, "id");
                if (id != null && list.Any(r => Store.Value(r, "ID") is double other && other == (double)id && ODataFilter.Compare(Store.Value(r, "Uid"), uid) != 0))
                    return Results.BadRequest(new { errorType = 130, message = "A document with ID " + id + " already exists" });
                var d = Doc(s, uid);
                if (d == null) list.Add(d = new JsonObject { ["Uid"] = Guid.NewGuid().ToString() });
                body.Remove("uid");
                Merge(d, body);
                d["ClientName"] = d["DocumentClientName"]?.DeepClone();
                d["ClientUid"] = d["DocumentClientUid"]?.DeepClone();
                d["CurrencyName"] = s.Rows("currency").FirstOrDefault(c => ODataFilter.Compare(Store.Value(c, "Uid"), (string)d["CurrencyUid"]) == 0)?["Name"]?.DeepClone();
                return Results.Json(d);
            }
        });
    }
}
