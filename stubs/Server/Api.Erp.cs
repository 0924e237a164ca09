// Stands in for the B2B API's ERP interface endpoints and the SmartApi back end, answered from the in-memory store.
namespace B2BAdmin50.Server;

public static partial class Api
{
    // The interface form reads these without a token, so they are mapped outside the token check.
    static partial void MapErp(RouteGroupBuilder api)
    {
        api.MapGet("/GetCalculusConfig", (Store s) => s.Seed["calculusConfig"]);
        foreach (var name in new[] { "GetCalculusPodaciOrgJed", "GetCalculusTipoviCenovnika", "GetCalculusVrednostiSvojstva", "GetCalculusVrstaDokumenta" })
            api.MapGet("/" + name, (HttpRequest r, Store s) => s.Handle(r, name));
    }

    static partial void MapSmartApi(RouteGroupBuilder smartApi)
    {
        smartApi.MapGet("/GetApiKeys", (HttpRequest r, Store s) =>
            s.Rows("SmartApiKey").Where(k => string.IsNullOrEmpty(r.Headers["client_id"]) || (string)k["ClientUid"] == r.Headers["client_id"]));
        smartApi.MapGet("/GetCallHistory", (Guid apiKeyUid, int month, Store s) =>
            s.Rows("SmartApiCall").Where(c => (string)c["ApiKeyUid"] == apiKeyUid.ToString() && (month == 0 || DateTime.Parse((string)c["CallDate"]).Month == month)));
    }
}
