// Stands in for the B2B API's endpoints of the test pages: the lists of the onboarding form (the Excel upload is in Api.Content.cs).
namespace B2BAdmin50.Server;

public static partial class Api
{
    // The program reads these without a bearer token, so they are mapped on the open api group.
    static partial void MapPages(RouteGroupBuilder api)
    {
        api.MapGet("/GetCalculusDistinctVrednostiSvojstavaArtikla", (Store s) => s.Seed["attributeNames"]);
        foreach (var name in new[] { "GetCalculusAllTipoviCenovnika", "GetCalculusAllVrsteDokumenata", "GetCalculusAllGrupeKomitenata", "GetCalculusAllWarehouses" })
            api.MapGet("/" + name, (Store s) => s.Rows(name));
    }
}
