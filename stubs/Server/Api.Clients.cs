// Stands in for the B2B API's client endpoints: client lists by type, the client form, client choice, per-client grids, API keys, comments, target bonuses.
using System.Text;
using System.Text.Json.Nodes;
using ClosedXML.Excel;

namespace B2BAdmin50.Server;

public static partial class Api
{
    static JsonObject ClientRow(Store s, Guid uid) => s.List("clients").FirstOrDefault(c => (string)c["uid"] == uid.ToString());

    // Reads and inserts of a grid sent for one client (header) keep to that client's rows (field).
    static void Scoped(RouteGroupBuilder api, string path, string header, string field) =>
        api.MapMethods(path, new[] { "GET", "POST" }, (HttpRequest r, Store s) => ScopedHandle(r, s, path, header, field));

    static async Task<IResult> ScopedHandle(HttpRequest r, Store s, string entity, string header, string field)
    {
        var owner = (string)r.Headers[header];
        if (r.Method == "GET")
        {
            var f = $"{field} eq {owner}";
            r.QueryString = QueryString.Create(r.Query.Where(q => q.Key != "$filter").Select(q => KeyValuePair.Create(q.Key, q.Value.ToString()))
                .Append(KeyValuePair.Create("$filter", string.IsNullOrEmpty(r.Query["$filter"]) ? f : $"({r.Query["$filter"]}) and {f}")));
            return await s.Handle(r, entity);
        }
        var body = JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()) as JsonObject ?? new JsonObject();
        if (body["action"] != null) { if ((string)body["action"] == "insert" && body["value"] is JsonObject v) v[field] = owner; }
        else if (body.Count > 0 && !new[] { "requiresCounts", "skip", "take", "where", "sorted", "search", "params" }.Any(body.ContainsKey)) body[field] = owner;
        else (body["where"] as JsonArray ?? (JsonArray)(body["where"] = new JsonArray())).Add(new JsonObject { ["field"] = field, ["operator"] = "equal", ["value"] = owner });
        r.Body = new MemoryStream(Encoding.UTF8.GetBytes(body.ToJsonString()));
        return await s.Handle(r, entity);
    }

    // SelectClient posts without a token.
    static partial void MapClientsOpen(RouteGroupBuilder api)
    {
        api.MapPost("/SelectClient", (JsonObject command, Store s) =>
        {
            var client = s.Seed["userClients"].AsArray().FirstOrDefault(c => (string)c["Id"] == (string)command["ClientId"]);
            if (client == null) return Results.NotFound();
            lock (s.Seed) s.Seed["selectedClient"]["SelectedClient"] = client.DeepClone();
            return Results.Ok(true);
        });
    }

    static partial void MapClients(RouteGroupBuilder api)
    {
        // ClientsList sends its ClientType; the discount wizard (content) reads "client" without it.
        api.MapGet("/client", (HttpRequest r, Store s) => r.Headers.ContainsKey("ClientType")
            ? ScopedHandle(r, s, "clients", "ClientType", "ClientType") : s.Handle(r, "client"));
        api.MapGet("/combopartners", (HttpRequest r, Store s) => s.Handle(r, "clients"));
        api.MapGet("/getclient/{uid:guid}", (Guid uid, Store s) =>
        {
            if (ClientRow(s, uid) is not { } row) return Results.NotFound();
            var model = row.DeepClone().AsObject();
            model["Uid"] = row["uid"]?.DeepClone(); model["ExternalId"] = row["ExternalUid"]?.DeepClone();
            return Results.Json(model);
        });
        api.MapPost("/addclient", (JsonObject model, Store s) =>
        {
            if (string.IsNullOrWhiteSpace((string)model["Name"])) return Results.BadRequest(new { Message = "Name is required" });
            var list = s.List("clients");
            lock (list)
            {
                var row = Guid.TryParse((string)model["Uid"], out var uid) ? ClientRow(s, uid) : null;
                if (row == null) { row = new JsonObject { ["uid"] = (uid = Guid.NewGuid()).ToString(), ["create_date"] = DateTime.Now, ["ClientType"] = 0, ["Active"] = true }; list.Add(row); }
                // The program posts camelCase names: each goes onto the row's own spelling.
                foreach (var (k, v) in model.ToList())
                    if (!new[] { "Uid", "IsClientTypeSelected", "ClientType" }.Contains(k, StringComparer.OrdinalIgnoreCase))
                        row[row.FirstOrDefault(p => p.Key.Equals(k, StringComparison.OrdinalIgnoreCase)).Key ?? char.ToUpper(k[0]) + k[1..]] = v?.DeepClone();
                row["ExternalUid"] = model["ExternalId"]?.DeepClone();
                row["GroupName"] = s.Rows("allclientgroups").FirstOrDefault(g => (string)g["uid"] == (string)model["ClientGroupId"])?["GroupName"]?.DeepClone();
                // Saving a registration activates it: it becomes a client.
                if ((int?)row["ClientType"] == 9) { row["ClientType"] = 0; row["Active"] = true; }
                return Results.Json(uid);
            }
        });
        api.MapPost("/PostClientLogo", async (HttpRequest r, Store s) =>
            (await r.ReadFormAsync()).Files.Count == 0 ? Results.BadRequest(new { Message = "no file" }) : Results.Ok());
        api.MapGet("/GetUserClients", (Store s) => s.Seed["userClients"]);

        Scoped(api, "/clientlocation", "CurrentClientId", "ClientId");
        Scoped(api, "/clientdirrection", "ClientId", "ClientId");
        Scoped(api, "/ClientTargetBonus", "ClientId", "ClientUid");
        Scoped(api, "/PaymentMethodBySpecificClient", "ClientId", "ClientId");
        Scoped(api, "/ShippingMethodBySpecificClient", "ClientId", "ClientId");
        api.MapGet("/PaymentMethodsCmb", (Store s) => s.Rows("PaymentMethod"));
        api.MapGet("/ShippingMethodsCmb", (Store s) => s.Rows("ShippingMethod"));
        api.MapGet("/clientinfo/{uid:guid}", (Guid uid, Store s) => s.Seed["clientInfo"]?[uid.ToString()] ?? new JsonObject());
        api.MapGet("/visits/{uid:guid}", (Guid uid, Store s) => s.Rows("visits").Where(v => (string)v["ClientId"] == uid.ToString()));

        api.MapGet("/ClientApiKey/{uid:guid}", (Guid uid, Store s) => s.Rows("ClientApiKey").FirstOrDefault(k => (string)k["ClientId"] == uid.ToString()) is { } k
            ? Results.Json(new JsonObject { ["api_key"] = k["api_key"]?.DeepClone(), ["active"] = k["active"]?.DeepClone() }) : Results.Json(new JsonObject()));
        api.MapPost("/CreateClientApiKey/{uid:guid}", (Guid uid, Store s) =>
        {
            var list = s.List("ClientApiKey");
            lock (list)
            {
                list.RemoveAll(k => (string)k["ClientId"] == uid.ToString());
                list.Add(new JsonObject { ["ClientId"] = uid.ToString(), ["api_key"] = Guid.NewGuid().ToString("N"), ["active"] = true });
            }
            return true;
        });
        api.MapPut("/ActivationClientApiKey/{uid:guid}", (Guid uid, JsonObject key, Store s) =>
        {
            var list = s.List("ClientApiKey");
            lock (list) foreach (var k in list.Where(k => (string)k["ClientId"] == uid.ToString())) k["active"] = key["active"]?.DeepClone();
            return true;
        });

        api.MapGet("/GetCommentTypes", (Store s) => s.Rows("CommentTypesGrid"));
        api.MapGet("/allclientcomments/{uid:guid}/{count:int}", (Guid uid, int count, Store s) =>
            s.Rows("clientcomments").Where(c => (string)c["client_uid"] == uid.ToString()).OrderByDescending(c => (string)c["create_date"]).Take(count));
        api.MapPost("/sendreplycomment", (JsonObject reply, Store s) =>
        {
            if (string.IsNullOrWhiteSpace((string)reply["Message"])) return Results.BadRequest(new { Message = "empty comment" });
            var list = s.List("clientcomments");
            var type = s.Rows("CommentTypesGrid").FirstOrDefault(t => (string)t["uid"] == (string)reply["CommentTypeId"]);
            var comment = new JsonObject
            {
                ["comment_uid"] = Guid.NewGuid().ToString(), ["client_uid"] = reply["ClientId"]?.DeepClone(), ["comment_type_uid"] = reply["CommentTypeId"]?.DeepClone(),
                ["comment_type_name"] = type?["name"]?.DeepClone(), ["username"] = "Admin", ["create_date"] = DateTime.Now.ToString("s"),
                ["DecodedComment"] = reply["Message"]?.DeepClone(), ["replies"] = new JsonArray()
            };
            lock (list)
            {
                var parent = list.FirstOrDefault(c => reply["CommentId"] != null && (string)c["comment_uid"] == (string)reply["CommentId"]);
                if (parent != null) ((JsonArray)(parent["replies"] ??= new JsonArray())).Add(comment); else list.Add(comment);
            }
            return Results.Ok(true);
        });
        api.MapPost("/DeleteComment", (Guid uid, Store s) =>
        {
            var list = s.List("clientcomments");
            lock (list)
            {
                list.RemoveAll(c => (string)c["comment_uid"] == uid.ToString());
                foreach (var c in list) (c["replies"] as JsonArray)?.Where(x => (string)x["comment_uid"] == uid.ToString()).ToList().ForEach(x => c["replies"].AsArray().Remove(x));
            }
            return true;
        });

        // An Excel file of targets: Target, Bonus, TargetType, StartDate, EndDate in columns A-E after a header row.
        api.MapPost("/UploadClientTargetBonuses/Zip({uid:guid})/{deactivate:bool}", async (Guid uid, bool deactivate, HttpRequest r, Store s) =>
        {
            var file = (await r.ReadFormAsync()).Files.FirstOrDefault();
            if (file == null) return Results.BadRequest(new { Message = "no file" });
            var rows = new List<JsonObject>();
            try
            {
                using var book = new XLWorkbook(file.OpenReadStream());
                foreach (var row in book.Worksheet(1).RowsUsed().Skip(1))
                    rows.Add(new JsonObject
                    {
                        ["Uid"] = Guid.NewGuid().ToString(), ["ClientUid"] = uid.ToString(), ["Target"] = row.Cell(1).GetDouble(), ["Bonus"] = row.Cell(2).GetDouble(),
                        ["TargetType"] = row.Cell(3).GetString(), ["StartDate"] = row.Cell(4).GetDateTime(), ["EndDate"] = row.Cell(5).GetDateTime(), ["Active"] = true
                    });
            }
            catch (Exception) { return Results.BadRequest(new { Message = "not an Excel file of targets" }); }
            var list = s.List("ClientTargetBonus");
            lock (list)
            {
                if (deactivate) foreach (var b in list.Where(b => (string)b["ClientUid"] == uid.ToString())) b["Active"] = false;
                list.AddRange(rows);
            }
            return Results.Ok(rows.Count);
        });
    }
}
