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

        // Power editor: sales-list actions sent without a token.
        api.MapPost("/RenameSalesList", (JsonObject c, Store s) =>
        {
            if (string.IsNullOrWhiteSpace((string)c["SalesListName"]) || Row(s, "GetSalesList", (string)c["SalesListUid"]) == null) return Results.NotFound();
            Set(s, "GetSalesList", (string)c["SalesListUid"], r => r["Name"] = (string)c["SalesListName"]);
            return Results.Ok(true);
        });
        api.MapDelete("/EmptySalesList/{list:guid}", (Guid list, Store s) => { s.List(Items(list)).Clear(); Count(s, list); return true; });
        api.MapDelete("/DeleteSalesList/{list:guid}", (Guid list, Store s) =>
        {
            var lists = s.List("GetSalesList");
            lock (lists) lists.RemoveAll(r => ODataFilter.Compare(Store.Value(r, "Uid"), list.ToString()) == 0);
            s.List(Items(list)).Clear();
            return true;
        });
        api.MapPut("/CreateSalesList", (JsonObject c, Store s) =>
        {
            if (string.IsNullOrWhiteSpace((string)c["SalesListName"])) return Results.BadRequest("Name is required");
            var list = Guid.NewGuid();
            var items = s.List(Items(list));
            foreach (var uid in c["SalesItemUids"]?.AsArray().Select(u => (string)u) ?? [])
                if (Row(s, "salesitem", uid, "uid") is { } i)
                    lock (items) items.Add(new JsonObject { ["Uid"] = Guid.NewGuid().ToString(), ["SalesItemUid"] = uid, ["SalesItemIdentifier"] = (string)i["identifier"], ["SalesItemName"] = (string)i["name"], ["Order"] = items.Count + 1 });
            var lists = s.List("GetSalesList");
            lock (lists) lists.Add(new JsonObject { ["Uid"] = list.ToString(), ["Name"] = (string)c["SalesListName"], ["SalesItemCount"] = items.Count, ["Active"] = true });
            return Results.Ok(true);
        });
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

        api.MapPost("/addsalesitem", (JsonObject m, Store s) =>
        {
            if (s.Rows("salesitemmodels").Any(r => (string)r["Name"] == (string)m["Name"] || (string)r["Identifier"] == (string)m["Identifier"]))
                return Results.BadRequest(new JsonObject { ["errorType"] = 2, ["message"] = "Duplicate sales item" });
            var uid = Guid.NewGuid().ToString();
            var unit = Row(s, "measureunit", (string)m["MeasureUnitId"]);
            var row = new JsonObject
            {
                ["Uid"] = uid, ["Name"] = (string)m["Name"], ["Identifier"] = (string)m["Identifier"], ["Description"] = (string)m["Description"],
                ["IsActive"] = (bool?)m["IsActive"] ?? false, ["MeasureUnitUid"] = (string)unit?["Uid"], ["MeasureUnitName"] = (string)unit?["Name"],
                ["CreateDate"] = DateTime.Now.ToString("s"), ["Subname"] = (string)m["Name"] + " " + (string)m["Identifier"]
            };
            var list = s.List("salesitemmodels");
            lock (list) list.Add(row);
            return Results.Ok(Guid.Parse(uid));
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
