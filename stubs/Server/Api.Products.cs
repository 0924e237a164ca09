// Stands in for the B2B API's product and sales-list endpoints: activation, basic info, sales-list actions, answered from memory.
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public static partial class Api
{
    static JsonObject Row(Store s, string entity, string key, string field = "Uid") =>
        s.Rows(entity).FirstOrDefault(r => ODataFilter.Compare(Store.Value(r, field), key) == 0);

    static void Set(Store s, string entity, string key, Action<JsonObject> change, string field = "Uid")
    {
        var list = s.List(entity);
        lock (list) foreach (var r in list.Where(r => ODataFilter.Compare(Store.Value(r, field), key) == 0)) change(r);
    }

    static string Items(Guid list) => "SalesListItems-" + list;

    static void Count(Store s, Guid list) => Set(s, "GetSalesList", list.ToString(), r => r["SalesItemCount"] = s.Rows(Items(list)).Count);

    static partial void MapProductsOpen(RouteGroupBuilder api)
    {
        api.MapPatch("/ActivateSalesItem/{uid:guid}", (Guid uid, Store s) => { Set(s, "salesitemmodels", uid.ToString(), r => r["IsActive"] = true); return true; });
        api.MapPatch("/DeactivateSalesItem/{uid:guid}", (Guid uid, Store s) => { Set(s, "salesitemmodels", uid.ToString(), r => r["IsActive"] = false); return true; });
    }

    static partial void MapProducts(RouteGroupBuilder api)
    {
        api.MapGet("/allauthors", (Store s) => s.Seed["authors"]);
        api.MapGet("/GetListTypeForCbx", (Store s) => s.Seed["listTypes"]);

        api.MapGet("/salesitembasicinfo/{uid:guid}", (Guid uid, Store s) => Row(s, "salesitembasicinfo", uid.ToString()) is { } r ? Results.Json(r) : Results.NotFound());
        api.MapPost("/salesitembasicinfo/{uid:guid}", (Guid uid, JsonObject model, Store s) =>
        {
            if (string.IsNullOrWhiteSpace((string)model["Name"])) return Results.BadRequest("Name is required");
            model["Uid"] = uid.ToString();
            var list = s.List("salesitembasicinfo");
            lock (list) { list.RemoveAll(r => ODataFilter.Compare(Store.Value(r, "Uid"), uid.ToString()) == 0); list.Add(model); }
            var unit = Row(s, "measureunit", (string)model["MeasureUnitId"]);
            var authors = model["selectedAuthors"]?.AsArray().Select(a => (string)s.Seed["authors"].AsArray().FirstOrDefault(x => (string)x["UidString"] == (string)a)?["Name"]);
            Set(s, "salesitemmodels", uid.ToString(), r =>
            {
                r["Name"] = (string)model["Name"]; r["Description"] = (string)model["Description"]; r["IsActive"] = (bool?)model["IsActive"] ?? false;
                r["MeasureUnitUid"] = (string)model["MeasureUnitId"]; r["MeasureUnitName"] = (string)unit?["Name"];
                r["AuthorName"] = authors == null ? null : string.Join(", ", authors.Where(a => a != null));
            });
            return Results.Ok(true);
        });

        // Sales lists: each list's items are kept as their own entity, so the generic store reads them as OData asks.
        api.MapGet("/GetSalesListItems/{list:guid}", (Guid list, HttpRequest r, Store s) => s.Handle(r, Items(list)));
        api.MapGet("/EmptySalesListCRUD({list:guid})", (Guid list, Store s) => { s.List(Items(list)).Clear(); Count(s, list); return true; });
        api.MapDelete("/DeleteSalesListItem/{uid:guid}", (Guid uid, Store s) =>
        {
            foreach (var l in s.Rows("GetSalesList").Select(l => Guid.Parse((string)l["Uid"])))
            {
                var items = s.List(Items(l));
                int removed;
                lock (items) removed = items.RemoveAll(i => ODataFilter.Compare(Store.Value(i, "Uid"), uid.ToString()) == 0);
                if (removed > 0) { Count(s, l); return Results.Ok(true); }
            }
            return Results.NotFound();
        });
        api.MapPost("/salesitems", (JsonObject command, Store s) =>
        {
            var list = Guid.Parse((string)command["SalesListUid"]);
            var items = s.List(Items(list));
            lock (items)
                foreach (var item in command["SelectedSalesItems"]?.AsArray().OfType<JsonObject>() ?? [])
                {
                    if (items.Any(i => ODataFilter.Compare(Store.Value(i, "SalesItemUid"), (string)item["Uid"]) == 0)) continue;
                    items.Add(new JsonObject
                    {
                        ["Uid"] = Guid.NewGuid().ToString(), ["SalesItemUid"] = (string)item["Uid"], ["SalesItemIdentifier"] = (string)item["Identifier"],
                        ["SalesItemName"] = (string)item["Name"], ["Order"] = items.Count + 1
                    });
                }
            Count(s, list);
            return true;
        });
    }
}
