// Stands in for the B2B API's database: in-memory JSON lists, one per entity, read and written as Syncfusion's ODataV4, WebApi and Url adaptors ask.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public class Store
{
    public JsonObject Seed { get; }
    readonly Dictionary<string, List<JsonObject>> lists = new(StringComparer.OrdinalIgnoreCase);

    public Store()
    {
        Seed = new JsonObject();
        // seed.json and one seed.<area>.json per area of the program; entity lists add up.
        foreach (var resource in typeof(Store).Assembly.GetManifestResourceNames().Where(n => n.StartsWith("seed")).Order())
        {
            using var stream = typeof(Store).Assembly.GetManifestResourceStream(resource);
            foreach (var (key, value) in JsonNode.Parse(stream).AsObject())
                if (key != "entities") Seed[key] = value.DeepClone();
                else foreach (var (name, rows) in value.AsObject())
                        List(name).AddRange(rows.AsArray().Select(r => r.DeepClone().AsObject()));
        }
    }

    public List<JsonObject> List(string entity)
    {
        lock (lists) return lists.TryGetValue(entity, out var list) ? list : lists[entity] = new List<JsonObject>();
    }

    public List<JsonObject> Rows(string entity) { var list = List(entity); lock (list) return list.ToList(); }

    public static string KeyField(IEnumerable<JsonObject> rows) =>
        rows.SelectMany(r => r.Select(p => p.Key)).FirstOrDefault(k => k.Equals("uid", StringComparison.OrdinalIgnoreCase) || k.Equals("id", StringComparison.OrdinalIgnoreCase)) ?? "Uid";

    static bool IsId(string s) => Guid.TryParse(s, out _) || long.TryParse(s, out _);

    public async Task<IResult> Handle(HttpRequest req, string path)
    {
        var segments = (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (segments.Length == 0) return Results.NotFound();
        string key = null, last = segments[^1];
        int paren = last.IndexOf('(');
        if (paren > 0 && last.EndsWith(')'))
        {
            key = last[(paren + 1)..^1].Trim('\'');
            segments[^1] = last[..paren];
        }
        var names = segments.Where(s => !IsId(s)).ToArray();
        if (names.Length == 0) return Results.NotFound();
        var entity = names[^1];
        if (key == null && req.Method != "GET" && req.Method != "POST" && IsId(segments[^1])) key = segments[^1];
        var list = List(entity);

        if (req.Method == "GET") return Read(list, req.Query);
        var body = await Body(req);
        if (req.Method == "DELETE") return Remove(list, null, key);
        if (body is not JsonObject o) return Results.BadRequest("a JSON object is expected");
        if (req.Method == "POST")
        {
            string action = (string)o["action"];
            if (action == "insert") return Insert(entity, list, o["value"] as JsonObject);
            if (action == "update") return Update(entity, list, (string)o["keyColumn"], Text(o["key"]), o["value"] as JsonObject, false);
            if (action == "remove") return Remove(list, (string)o["keyColumn"], Text(o["key"]));
            if (o.Count == 0 || new[] { "requiresCounts", "skip", "take", "where", "sorted", "search", "params" }.Any(o.ContainsKey))
                return UrlRead(list, o);
            return Insert(entity, list, o);
        }
        return Update(entity, list, null, key, o, req.Method == "PATCH");
    }

    static async Task<JsonNode> Body(HttpRequest req)
    {
        var text = await new StreamReader(req.Body).ReadToEndAsync();
        try { return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text); }
        catch (JsonException) { return null; }
    }

    static string Text(JsonNode n) => n is JsonValue v && v.GetValueKind() == JsonValueKind.String ? (string)v : n?.ToJsonString();

    static IResult Read(List<JsonObject> list, IQueryCollection q)
    {
        IEnumerable<JsonObject> rows;
        lock (list) rows = list.ToList();
        if (!string.IsNullOrEmpty(q["$filter"])) rows = rows.Where(ODataFilter.Parse(q["$filter"])).ToList();
        if (!string.IsNullOrEmpty(q["$orderby"]))
            rows = Sort(rows, q["$orderby"].ToString().Split(',').Select(s => s.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Select(p => (p[0], p.Length > 1 && p[1].Equals("desc", StringComparison.OrdinalIgnoreCase))));
        var count = rows.Count();
        if (int.TryParse(q["$skip"], out var skip)) rows = rows.Skip(skip);
        if (int.TryParse(q["$top"], out var top)) rows = rows.Take(top);
        var page = rows.ToList();
        if (q.ContainsKey("$inlinecount")) return Results.Json(new Dictionary<string, object> { ["Items"] = page, ["Count"] = count });
        if (q.Keys.Any(k => k.StartsWith('$'))) return Results.Json(new Dictionary<string, object> { ["@odata.count"] = count, ["value"] = page });
        return Results.Json(page);
    }

    static IResult UrlRead(List<JsonObject> list, JsonObject dm)
    {
        IEnumerable<JsonObject> rows;
        lock (list) rows = list.ToList();
        if (dm["where"] is JsonArray where) { var p = Predicate(where); rows = rows.Where(p).ToList(); }
        if (dm["search"] is JsonArray search)
            foreach (var s in search.OfType<JsonObject>())
            {
                var fields = s["fields"]?.AsArray().Select(f => (string)f).ToList() ?? new List<string>();
                var value = Literal(s["key"]);
                var op = (string)s["operator"] ?? "contains";
                rows = rows.Where(r => fields.Any(f => ODataFilter.Test(op, Value(r, f), value))).ToList();
            }
        if (dm["sorted"] is JsonArray sorted)
            rows = Sort(rows, sorted.OfType<JsonObject>().Select(s => ((string)s["name"], ((string)s["direction"] ?? "").StartsWith("desc", StringComparison.OrdinalIgnoreCase))));
        var count = rows.Count();
        if (dm["skip"] is JsonValue skip) rows = rows.Skip(skip.GetValue<int>());
        if (dm["take"] is JsonValue take && take.GetValue<int>() > 0) rows = rows.Take(take.GetValue<int>());
        var page = rows.ToList();
        if ((bool?)dm["requiresCounts"] == true) return Results.Json(new Dictionary<string, object> { ["result"] = page, ["count"] = count });
        return Results.Json(page);
    }

    static Func<JsonObject, bool> Predicate(JsonNode w)
    {
        if (w is JsonArray all) { var ps = all.Select(Predicate).ToList(); return r => ps.All(p => p(r)); }
        var o = w.AsObject();
        if ((bool?)o["isComplex"] == true)
        {
            var ps = o["predicates"].AsArray().Select(Predicate).ToList();
            if (((string)o["condition"])?.Equals("or", StringComparison.OrdinalIgnoreCase) == true) return r => ps.Any(p => p(r));
            return r => ps.All(p => p(r));
        }
        string field = (string)o["field"], op = (string)o["operator"];
        var value = Literal(o["value"]);
        return r => ODataFilter.Test(op, Value(r, field), value);
    }

    static IEnumerable<JsonObject> Sort(IEnumerable<JsonObject> rows, IEnumerable<(string Field, bool Desc)> keys)
    {
        IOrderedEnumerable<JsonObject> sorted = null;
        var comparer = Comparer<object>.Create(ODataFilter.Compare);
        foreach (var (field, desc) in keys)
        {
            Func<JsonObject, object> by = r => Value(r, field);
            sorted = sorted == null ? (desc ? rows.OrderByDescending(by, comparer) : rows.OrderBy(by, comparer))
                : (desc ? sorted.ThenByDescending(by, comparer) : sorted.ThenBy(by, comparer));
        }
        return sorted?.ToList() ?? rows;
    }

    public static object Value(JsonObject row, string path)
    {
        JsonNode node = row;
        foreach (var name in path.Split('/', '.'))
        {
            if (node is not JsonObject o) return null;
            node = o.TryGetPropertyValue(name, out var n) ? n : o.FirstOrDefault(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value;
        }
        return Literal(node);
    }

    public static object Literal(JsonNode node) => node is not JsonValue v ? null : v.GetValueKind() switch
    {
        JsonValueKind.String => (string)v,
        JsonValueKind.Number => double.Parse(v.ToJsonString(), CultureInfo.InvariantCulture),
        JsonValueKind.True => true,
        JsonValueKind.False => false,
        _ => null
    };

    JsonObject Find(List<JsonObject> list, string keyField, string key, out int index)
    {
        keyField ??= KeyField(list);
        index = list.FindIndex(r => ODataFilter.Compare(Value(r, keyField), key) == 0);
        return index < 0 ? null : list[index];
    }

    IResult Insert(string entity, List<JsonObject> list, JsonObject row)
    {
        if (row == null) return Results.BadRequest("no row");
        row = row.DeepClone().AsObject();
        lock (list)
        {
            var keyField = list.Count > 0 ? KeyField(list) : KeyField(new[] { row });
            var key = Value(row, keyField);
            if (key == null || key is "" || key is "00000000-0000-0000-0000-000000000000" || key is 0d)
                row[keyField] = key is double || list.Any(r => Value(r, keyField) is double)
                    ? list.Select(r => Value(r, keyField)).OfType<double>().DefaultIfEmpty(0).Max() + 1
                    : Guid.NewGuid().ToString();
            Fill(entity, row);
            list.Add(row);
        }
        return Results.Json(row, statusCode: 201);
    }

    IResult Update(string entity, List<JsonObject> list, string keyField, string key, JsonObject changes, bool merge)
    {
        if (changes == null) return Results.BadRequest("no row");
        lock (list)
        {
            keyField ??= KeyField(list);
            key ??= Value(changes, keyField)?.ToString();
            var old = Find(list, keyField, key, out var index);
            if (old == null) return Results.NotFound();
            var row = merge ? old.DeepClone().AsObject() : new JsonObject();
            foreach (var (name, value) in changes) row[name] = value?.DeepClone();
            if (Value(row, keyField) == null) row[keyField] = old[keyField]?.DeepClone();
            Fill(entity, row);
            list[index] = row;
            return Results.Json(row);
        }
    }

    IResult Remove(List<JsonObject> list, string keyField, string key)
    {
        lock (list)
        {
            var old = Find(list, keyField, key, out var index);
            if (old == null) return Results.NotFound();
            list.RemoveAt(index);
            return Results.Json(old);
        }
    }

    void Fill(string entity, JsonObject row)
    {
        if (entity.Equals("PriceGroup", StringComparison.OrdinalIgnoreCase) && row["CurrencyUidString"] is JsonValue currency)
            row["CurrencyName"] = Rows("currency").FirstOrDefault(c => ODataFilter.Compare(Value(c, "Uid"), (string)currency) == 0)?["Name"]?.DeepClone();
    }
}
