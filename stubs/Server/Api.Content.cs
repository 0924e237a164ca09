// Stands in for the B2B API's discount and CMS endpoints: the discount wizard's checks and Excel upload, site pages, structured content and its images.
using System.Text.Json.Nodes;
using ClosedXML.Excel;

namespace B2BAdmin50.Server;

public static partial class Api
{
    // The program posts these without a token (its own HttpClient call, the uploader), so they answer without one.
    static void Open(IEndpointConventionBuilder b) => b.AllowAnonymous();

    static bool Same(JsonNode a, object b) => ODataFilter.Compare(Store.Literal(a), b?.ToString()) == 0;

    static JsonNode Field(JsonObject row, string name) =>
        row.FirstOrDefault(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value;

    static partial void MapContent(RouteGroupBuilder api)
    {
        // Items already in a saved campaign: the wizard's last step warns that their prices will be overwritten.
        api.MapPost("/checkdiscountitems", (List<Guid> uids, Store s) =>
        {
            var discounted = s.Rows("discountwizardmanager").SelectMany(d => (Field(d, "ProductList") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                .Select(i => (string)Field(i, "uid")).ToHashSet(StringComparer.OrdinalIgnoreCase);
            return s.Rows("salesitem").Where(r => uids.Any(u => Same(r["uid"], u)) && discounted.Contains((string)r["uid"]));
        });
    }

    // The program calls these without a token: the wizard's product detail grids and Excel upload, the uploader's image files.
    static partial void MapContentOpen(RouteGroupBuilder api)
    {
        // The product selector's detail grids read without Headers.
        api.MapGet("/salesitem", (HttpRequest r, Store s) => s.Handle(r, "salesitem"));
        // An Excel file of product identifiers (or uids) in its first column.
        api.MapPost("/UploadData", async (HttpRequest r, Store s) =>
        {
            var file = (await r.ReadFormAsync()).Files.FirstOrDefault();
            if (file == null) return Results.BadRequest(new { Message = "no file" });
            List<string> cells;
            try
            {
                using var book = new XLWorkbook(file.OpenReadStream());
                cells = book.Worksheet(1).Column(1).CellsUsed().Select(c => c.GetString().Trim()).Where(c => c.Length > 0).ToList();
            }
            catch (Exception) { return Results.BadRequest(new { Message = "not an Excel file" }); }
            var items = s.Rows("salesitem");
            JsonObject Find(string c) => items.FirstOrDefault(i => Same(i["identifier"], c) || Same(i["uid"], c));
            return Results.Json(new
            {
                foundItems = cells.Select(Find).Where(i => i != null).Distinct().ToList(),
                notFoundUids = cells.Where(c => Find(c) == null && Guid.TryParse(c, out _)).ToList(),
                notFoundIdentifiers = cells.Where(c => Find(c) == null && !Guid.TryParse(c, out _)).ToList()
            });
        });
    }
}
