// Stands in for the B2B API under api/: the shell's endpoints, a few page actions and the generic entity store, answered from memory.
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public static partial class Api
{
    public static void Map(WebApplication app)
    {
        MapSmartApi(app.MapGroup("/smartapi"));
        var api = app.MapGroup("/api");
        api.MapGet("/Notification/ReadAll", (Store s) =>
        {
            var list = s.List("Notification");
            lock (list) for (int i = 0; i < list.Count; i++) { var row = list[i].DeepClone().AsObject(); row["Read"] = true; list[i] = row; }
            return true;
        });
        api.MapPost("/SaveUserLanguage", (string language, Store s) => { s.Seed["language"] = language; return true; });
        MapDocumentsOpen(api);
        MapAnalyticsOpen(api);
        MapContentOpen(api);

        MapProductsOpen(api);
        MapSettingsOpen(api);
        MapClientsOpen(api);
        var secured = api.MapGroup("").AddEndpointFilter(async (context, next) =>
        {
            var header = context.HttpContext.Request.Headers.Authorization.ToString();
            return header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) && header[7..].Trim().Length > 0
                ? await next(context) : Results.Unauthorized();
        });
        secured.MapGet("/GetInterfaceDefinition", (Store s) => s.Seed["interfaces"]);
        secured.MapGet("/GetClientLicenceInfo", (Store s) => s.Seed["licence"]);
        secured.MapGet("/GetSelectedClient/{userId}", (string userId, Store s) => s.Seed["selectedClient"]);
        secured.MapGet("/Notification/GetAll", (Store s) => s.Rows("Notification").Where(n => (bool?)n["Read"] != true));
        secured.MapGet("/Notification/{uid:guid}", (Guid uid, Store s) =>
            s.Rows("Notification").FirstOrDefault(n => (string)n["Uid"] == uid.ToString()) is { } n ? Results.Json(n) : Results.NotFound());
        secured.MapGet("/GetCurrenciesForCbx", (Store s) =>
            s.Rows("currency").Select(c => new JsonObject { ["Id"] = c["Uid"]?.DeepClone(), ["Name"] = c["Name"]?.DeepClone() }));
        secured.MapPost("/DeleteCurrency({uid})", (string uid, Store s) =>
        {
            var list = s.List("currency");
            lock (list) list.RemoveAll(c => ODataFilter.Compare(Store.Value(c, "Uid"), uid) == 0);
            return true;
        });
        MapSettings(secured); MapProducts(secured); MapClients(secured); MapDocuments(secured);
        MapContent(secured); MapErp(api); MapAnalytics(secured); MapPages(api); MapCms(secured);
        secured.MapMethods("/{**path}", new[] { "GET", "POST", "PUT", "PATCH", "DELETE" }, (HttpRequest r, string path, Store s) => s.Handle(r, path));
    }

    // Each area of the program adds its own endpoints in Api.<Area>.cs.
    static partial void MapSettings(RouteGroupBuilder api);
    static partial void MapSettingsOpen(RouteGroupBuilder api);
    static partial void MapClientsOpen(RouteGroupBuilder api);
    static partial void MapProducts(RouteGroupBuilder api);
    // Product calls the program sends without a bearer token.
    static partial void MapProductsOpen(RouteGroupBuilder api);
    static partial void MapClients(RouteGroupBuilder api);
    static partial void MapDocuments(RouteGroupBuilder api);
    static partial void MapDocumentsOpen(RouteGroupBuilder api);
    static partial void MapContentOpen(RouteGroupBuilder api);
    static partial void MapContent(RouteGroupBuilder api);
    static partial void MapErp(RouteGroupBuilder api);
    static partial void MapAnalytics(RouteGroupBuilder api);
    static partial void MapPages(RouteGroupBuilder api);
    static partial void MapCms(RouteGroupBuilder api);
    static partial void MapSmartApi(RouteGroupBuilder smartApi);
}
