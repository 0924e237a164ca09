// Stands in for the B2B API's settings endpoints: site settings, route drivers and clients, user activation, method lists, manufacturer images, type names.
using System.Text;
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public static partial class Api
{
    // Hands a rewritten body on to the generic store.
    static Task<IResult> Pass(HttpRequest r, string path, Store s, JsonNode body)
    {
        r.Body = new MemoryStream(Encoding.UTF8.GetBytes(body.ToJsonString()));
        return s.Handle(r, path);
    }

    // Inserts and updates of the entity get the enum name of its type number in TypeName, as the grids show it.
    static void NameType(RouteGroupBuilder api, string entity, string field, Dictionary<int, string> names)
    {
        async Task<IResult> Write(HttpRequest r, string path, Store s)
        {
            var row = JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync());
            if (row is JsonObject o && o[field] is JsonValue t && names.TryGetValue(t.GetValue<int>(), out var name)) o["TypeName"] = name;
            return await Pass(r, path, s, row);
        }
        api.MapPost("/" + entity, (HttpRequest r, Store s) => Write(r, entity, s));
        api.MapMethods("/" + entity + "({key})", new[] { "PATCH", "PUT" }, (HttpRequest r, string key, Store s) => Write(r, entity + "(" + key + ")", s));
    }

    // Rows of a shipping or payment method's own list: Field holds the method's uid.
    static void MethodList(RouteGroupBuilder api, string entity, string field)
    {
        api.MapGet("/" + entity + "/{method:guid}", (Guid method, Store s) =>
        {
            var rows = s.Rows(entity).Where(r => (string)r[field] == method.ToString()).ToList();
            return Results.Json(new Dictionary<string, object> { ["@odata.count"] = rows.Count, ["value"] = rows });
        });
    }

    // The application selector and the user activation send no token.
    static partial void MapSettingsOpen(RouteGroupBuilder api)
    {
        api.MapGet("/GetApplications", (Store s) => s.Rows("GetAspnetApplications"));
        // The manufacturer form keeps the image on the row it saves; the uploader's own save and remove only have to succeed.
        api.MapPost("/SampleData/Save", (HttpRequest r) => r.HasFormContentType && r.Form.Files.Count > 0 ? Results.Ok() : Results.BadRequest("no file"));
        api.MapPost("/SampleData/Remove", () => Results.Ok());
        api.MapPut("/RemoveAutorImage({uid:guid})", (Guid uid, Store s) =>
        {
            var list = s.List("Autors");
            lock (list)
                foreach (var autor in list.Where(a => (string)a["Uid"] == uid.ToString())) { autor["AutorImage"] = null; autor["ImageType"] = null; }
            return true;
        });
        api.MapPatch("/clientusers/{userId:guid}", (Guid userId, JsonNode suspend, Store s) =>
        {
            var list = s.List("clientusers");
            lock (list)
                foreach (var user in list.Where(u => (string)u["UserId"] == userId.ToString())) user["suspended"] = suspend?.GetValue<bool>() == true ? 1 : 0;
            return true;
        });
    }

    static partial void MapSettings(RouteGroupBuilder api)
    {
        api.MapGet("/GetSiteSettings/{app:guid}", (Guid app, Store s) => s.Seed["siteSettings"]?[app.ToString()] ?? new JsonObject());
        api.MapGet("/GetPaths/{app:guid}", (Guid app, Store s) => s.Seed["paths"]);
        api.MapPost("/SaveSiteSettings/{app:guid}", (Guid app, JsonObject settings, Store s) =>
        {
            lock (s.Seed) (s.Seed["siteSettings"] ??= new JsonObject())[app.ToString()] = settings;
            return true;
        });
        api.MapPut("/RemoveDriverFromRoute/{uid:guid}", (Guid uid, Store s) =>
        {
            var list = s.List("Routes");
            lock (list)
                foreach (var route in list.Where(r => (string)r["uid"] == uid.ToString())) { route["current_user_uid"] = null; route["User"] = null; }
            return true;
        });
        api.MapMethods("/clientusers/{**rest}", new[] { "GET", "POST", "PUT", "DELETE" }, (HttpRequest r, string rest, Store s) =>
        {
            foreach (var (name, value) in s.Seed["clientUsersHeaders"].AsObject())
                if (r.Headers[name] != (string)value) return Task.FromResult(Results.Unauthorized());
            return s.Handle(r, "clientusers/" + rest);
        });
        api.MapGet("/RouteClients", (HttpRequest r, Store s) =>
        {
            var rows = s.Rows("RouteClients").Where(c => (string)c["Route"]?["uid"] == r.Headers["routeUid"]).ToList();
            return Results.Json(new Dictionary<string, object> { ["Items"] = rows, ["Count"] = rows.Count });
        });
        api.MapPost("/RouteClients", async (HttpRequest r, Store s) =>
        {
            var row = JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()).AsObject();
            var route = s.Rows("Routes").FirstOrDefault(x => (string)x["uid"] == r.Headers["routeUid"]);
            var client = s.Rows("comboclients").FirstOrDefault(x => (string)x["uid"] == (string)row["client_uid"]);
            if (route == null || client == null) return Results.BadRequest("unknown route or client");
            row["Route"] = new JsonObject { ["uid"] = route["uid"]?.DeepClone(), ["name"] = route["name"]?.DeepClone() };
            row["Client"] = new JsonObject { ["uid"] = client["uid"]?.DeepClone(), ["name"] = client["Name"]?.DeepClone(), ["external_uid"] = client["ExternalUid"]?.DeepClone() };
            row["order"] = s.Rows("RouteClients").Count(x => (string)x["Route"]?["uid"] == (string)route["uid"]) + 1;
            return await Pass(r, "RouteClients", s, row);
        });
        MethodList(api, "ShippingMethodClient", "ShippingMethodUid");
        MethodList(api, "ShippingMethodWarehouse", "ShippingMethodUid");
        MethodList(api, "PaymentMethodClient", "PaymentMethodUid");
        api.MapGet("/GetClientListForCbx", (Store s) =>
            s.Rows("comboclients").Select(c => new JsonObject { ["Id"] = c["uid"]?.DeepClone(), ["Name"] = c["Name"]?.DeepClone() }));
        api.MapPost("/ShippingMethodClient/{method:guid}", (Guid method, JsonObject row, Store s) =>
        {
            var client = s.Rows("comboclients").FirstOrDefault(c => (string)c["uid"] == (string)row["uid"]);
            if (client == null) return Results.BadRequest("choose a client");
            row["ShippingMethodUid"] = method.ToString();
            row["name"] = client["Name"]?.DeepClone();
            var list = s.List("ShippingMethodClient");
            lock (list)
                if (!list.Any(r => (string)r["ShippingMethodUid"] == method.ToString() && (string)r["uid"] == (string)row["uid"])) list.Add(row);
            return Results.Json(row, statusCode: 201);
        });
        api.MapDelete("/ShippingMethodClient/{method:guid}({uid:guid})", (Guid method, Guid uid, Store s) =>
        {
            var list = s.List("ShippingMethodClient");
            lock (list) list.RemoveAll(r => (string)r["ShippingMethodUid"] == method.ToString() && (string)r["uid"] == uid.ToString());
            return Results.NoContent();
        });
        api.MapPost("/ShippingMethodPriceRange/{method:guid}", async (Guid method, HttpRequest r, Store s) =>
        {
            var dm = JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()).AsObject();
            if ((string)dm["action"] == "insert" && dm["value"] is JsonObject value) value["terms_shipping_method_uid"] = method.ToString();
            else if (dm["action"] == null)
            {
                if (dm["where"] is not JsonArray) dm["where"] = new JsonArray();
                dm["where"].AsArray().Add(new JsonObject { ["field"] = "terms_shipping_method_uid", ["operator"] = "equal", ["value"] = method.ToString() });
            }
            return await Pass(r, "ShippingMethodPriceRange", s, dm);
        });
        NameType(api, "DocumentState", "type", new() { [0] = "Open", [1] = "InProgress", [4] = "Canceled", [7] = "Closed", [12] = "Rejected" });
        NameType(api, "DocumentType", "document_type", new() { [0] = "DOCUMENT_TYPE_INVOICE", [6] = "DOCUMENT_TYPE_ORDER", [11] = "DOCUMENT_TYPE_SUBSCRIPTION", [1901] = "DOCUMENT_TYPE_CLAIMS" });
    }
}
