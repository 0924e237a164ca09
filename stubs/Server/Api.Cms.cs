// Stands in for the B2B API's CMS endpoints: a site page's settings, read and saved; content types by kind, news and banner items listed and deleted.
using System.Text;
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public static partial class Api
{
    // Reads the entity through the store's UrlAdaptor answer, keeping only rows whose field holds the value.
    static Task<IResult> UrlReadWhere(HttpRequest r, Store s, string entity, JsonObject dm, string field, object value)
    {
        dm ??= new JsonObject();
        var where = dm["where"] as JsonArray ?? new JsonArray();
        where.Add(new JsonObject { ["field"] = field, ["operator"] = "equal", ["value"] = JsonValue.Create(value) });
        dm["where"] = where;
        dm["requiresCounts"] ??= true;
        r.Body = new MemoryStream(Encoding.UTF8.GetBytes(dm.ToJsonString()));
        return s.Handle(r, entity);
    }

    static partial void MapCms(RouteGroupBuilder api)
    {
        api.MapPost("/structuredcontenttype({typeId:int})", (int typeId, HttpRequest r, JsonObject dm, Store s) =>
            UrlReadWhere(r, s, "structuredcontenttype", dm, "structured_content_type", typeId));
        api.MapGet("/structuredcontentheadernew({typeUid:guid},{type:int})", (Guid typeUid, int type, HttpRequest r, Store s) =>
        {
            var q = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(r.QueryString.Value);
            string own = $"TypeUid eq '{typeUid}'", f = q.TryGetValue("$filter", out var v) && v.ToString().Length > 0 ? $"({v}) and {own}" : own;
            q["$filter"] = f;
            r.QueryString = QueryString.Create(q);
            return s.Handle(r, "structuredcontentheader");
        });
        api.MapDelete("/DeleteStructuredContent({uid:guid})", (Guid uid, Store s) =>
        {
            var list = s.List("structuredcontentheader");
            lock (list) return list.RemoveAll(h => Same(h["uid"], uid)) > 0 ? Results.Ok(true) : Results.NotFound();
        });
        api.MapGet("/GetPathByUid/{pathId:guid}/{applicationId:guid}", (Guid pathId, Guid applicationId, Store s) =>
            s.Rows("GetAllPages").FirstOrDefault(p => Same(p["PathId"], pathId) && Same(p["ApplicationId"], applicationId)) is { } p ? Results.Json(p) : Results.NotFound());
        api.MapPost("/PostPathSettings", (JsonObject page, Store s) =>
        {
            if (string.IsNullOrWhiteSpace((string)page["Path"])) return Results.BadRequest(new { Message = "Path is required" });
            var list = s.List("GetAllPages");
            lock (list)
            {
                int i = list.FindIndex(p => Same(p["PathId"], (string)page["PathId"]));
                if (i < 0) return Results.NotFound();
                var row = list[i].DeepClone().AsObject();
                foreach (var (k, v) in page) if (k != "ApplicationName") row[k] = v?.DeepClone();
                list[i] = row;
            }
            return Results.Ok(true);
        });
    }
}
