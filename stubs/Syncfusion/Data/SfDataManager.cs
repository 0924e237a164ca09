// Stand-in for Syncfusion.Blazor.Data.SfDataManager: reads and writes rows with the ODataV4, WebApi and Url adaptors' wire formats, or in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor;

namespace Syncfusion.Blazor.Data
{
    public interface IDataManagerHost { void SetDataManager(SfDataManager manager); }

    public class DataResult<T>
    {
        public List<T> Result { get; set; }
        public int Count { get; set; }
    }

    public class RemoteOptions
    {
        public HttpMethod UpdateType { get; set; } = HttpMethod.Patch;
    }

    public class ODataAdaptor
    {
        public RemoteOptions Options { get; set; } = new RemoteOptions();
    }

    public class SfDataManager : ComponentBase
    {
        internal static readonly JsonSerializerOptions ReadOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString
        };
        static readonly JsonSerializerOptions RequestOptions = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase };

        [Inject] private HttpClient Http { get; set; }
        [CascadingParameter] private IDataManagerHost Host { get; set; }

        [Parameter] public string Url { get; set; }
        [Parameter] public Adaptors Adaptor { get; set; }
        [Parameter] public IDictionary<string, string> Headers { get; set; }
        [Parameter] public bool CrossDomain { get; set; }
        [Parameter] public IEnumerable<object> Json { get; set; }

        private readonly ODataAdaptor odata = new ODataAdaptor();
        public object DataAdaptor => Adaptor == Adaptors.ODataV4Adaptor ? odata : null;

        private string lastUrl;
        private bool told;

        // The host hears of the manager again when its Url changes, e.g. once the page has set it.
        protected override void OnParametersSet()
        {
            if (told && lastUrl == Url) return;
            (told, lastUrl) = (true, Url);
            Host?.SetDataManager(this);
        }

        public async Task<DataResult<T>> ReadAsync<T>(Query query)
        {
            query ??= new Query();
            var q = query.Queries;
            if (Json != null)
                return QueryEngine.Apply(Json.Cast<T>(), query);
            if (Url == null)
                return new DataResult<T> { Result = new List<T>() };
            if (Adaptor == Adaptors.UrlAdaptor)
            {
                var body = new Dictionary<string, object>
                {
                    ["requiresCounts"] = true, ["skip"] = q.Skip, ["take"] = q.Take,
                    ["where"] = q.Where.Count == 0 ? null : q.Where.Select(w => new
                    {
                        isComplex = false, field = w.Field, @operator = w.Operator, value = w.value,
                        ignoreCase = w.IgnoreCase, ignoreAccent = w.IgnoreAccent
                    }),
                    ["sorted"] = q.Sorted.Count == 0 ? null : q.Sorted.Select(s => new { name = s.Name, direction = s.Direction }),
                    ["search"] = null,
                    ["select"] = q.Select.Count == 0 ? null : q.Select,
                    ["params"] = q.Params
                };
                var json = await SendAsync(HttpMethod.Post, Url, JsonSerializer.Serialize(body, RequestOptions));
                return Parse<T>(json, "result", "count");
            }
            var parts = new List<string>();
            if (Adaptor == Adaptors.ODataV4Adaptor) parts.Add("$count=true");
            if (q.Skip > 0) parts.Add("$skip=" + q.Skip);
            if (q.Take > 0) parts.Add("$top=" + q.Take);
            if (Adaptor == Adaptors.WebApiAdaptor) parts.Add("$inlinecount=allpages");
            if (q.Where.Count > 0)
                parts.Add("$filter=" + Uri.EscapeDataString(string.Join(" and ", q.Where.Select(ODataFilter))));
            if (q.Sorted.Count > 0)
                parts.Add("$orderby=" + Uri.EscapeDataString(string.Join(",", q.Sorted.Select(s =>
                    s.Name.Replace('.', '/') + (s.Direction?.StartsWith("desc", StringComparison.OrdinalIgnoreCase) == true ? " desc" : "")))));
            if (q.Select.Count > 0) parts.Add("$select=" + Uri.EscapeDataString(string.Join(",", q.Select)));
            foreach (var p in q.Params)
                parts.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture) ?? ""));
            var text = await SendAsync(HttpMethod.Get, Url + (Url.Contains('?') ? "&" : "?") + string.Join("&", parts), null);
            return Adaptor == Adaptors.ODataV4Adaptor ? Parse<T>(text, "value", "@odata.count") : Parse<T>(text, "Items", "Count");
        }

        public async Task<T> InsertAsync<T>(T item)
        {
            // Under in-memory data, the item is returned unchanged and is not added to the Json
            // collection, unlike Syncfusion's SfDataManager, which adds inserted records to its
            // local data source.
            if (Json != null) return item;
            string text = Adaptor == Adaptors.UrlAdaptor
                ? await SendAsync(HttpMethod.Post, Url, CrudBody(item, null, null, "insert"))
                : await SendAsync(HttpMethod.Post, Url, JsonSerializer.Serialize(item));
            try { return string.IsNullOrWhiteSpace(text) ? item : JsonSerializer.Deserialize<T>(text, ReadOptions); }
            catch (JsonException) { return item; }
        }

        public async Task UpdateAsync<T>(string keyField, object key, T item)
        {
            // Under in-memory data, nothing is changed, unlike Syncfusion's SfDataManager, which
            // updates the matching record in its local data source.
            if (Json != null) return;
            if (Adaptor == Adaptors.UrlAdaptor)
                await SendAsync(HttpMethod.Post, Url, CrudBody(item, key, keyField, "update"));
            else if (Adaptor == Adaptors.WebApiAdaptor)
                await SendAsync(HttpMethod.Put, Url, JsonSerializer.Serialize(item));
            else
                await SendAsync(odata.Options?.UpdateType == HttpMethod.Put ? HttpMethod.Put : HttpMethod.Patch, Url + "(" + ODataKey(key) + ")", JsonSerializer.Serialize(item));
        }

        public async Task RemoveAsync(string keyField, object key)
        {
            // Under in-memory data, nothing is removed, unlike Syncfusion's SfDataManager, which
            // deletes the matching record from its local data source.
            if (Json != null) return;
            if (Adaptor == Adaptors.UrlAdaptor)
                await SendAsync(HttpMethod.Post, Url, CrudBody<object>(null, key, keyField, "remove"));
            else if (Adaptor == Adaptors.WebApiAdaptor)
                await SendAsync(HttpMethod.Delete, Url.TrimEnd('/') + "/" + Uri.EscapeDataString(Convert.ToString(key, CultureInfo.InvariantCulture)), null);
            else
                await SendAsync(HttpMethod.Delete, Url + "(" + ODataKey(key) + ")", null);
        }

        private static string CrudBody<T>(T value, object key, string keyField, string action) =>
            "{\"value\":" + JsonSerializer.Serialize(value) + ",\"key\":" + JsonSerializer.Serialize(key)
            + ",\"keyColumn\":" + JsonSerializer.Serialize(keyField) + ",\"action\":\"" + action + "\"}";

        private async Task<string> SendAsync(HttpMethod method, string url, string json)
        {
            using var request = new HttpRequestMessage(method, url);
            if (json != null) request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            if (Headers != null)
                foreach (var h in Headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using var response = await Http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}", new Exception(text), response.StatusCode);
            return text;
        }

        private static DataResult<T> Parse<T>(string text, string itemsName, string countName)
        {
            using var doc = JsonDocument.Parse(string.IsNullOrWhiteSpace(text) ? "[]" : text);
            var root = doc.RootElement;
            JsonElement items = root, count = default;
            if (root.ValueKind == JsonValueKind.Object)
            {
                foreach (var p in root.EnumerateObject())
                {
                    if (string.Equals(p.Name, itemsName, StringComparison.OrdinalIgnoreCase)) items = p.Value;
                    else if (string.Equals(p.Name, countName, StringComparison.OrdinalIgnoreCase)) count = p.Value;
                }
            }
            var list = items.ValueKind == JsonValueKind.Array ? items.Deserialize<List<T>>(ReadOptions) : new List<T>();
            return new DataResult<T> { Result = list, Count = count.ValueKind == JsonValueKind.Number ? count.GetInt32() : list.Count };
        }

        internal static string ODataKey(object key) => key is string s ? "'" + s.Replace("'", "''") + "'" : Literal(key);

        private static string Literal(object v) => v switch
        {
            null => "null",
            string s => "'" + s.Replace("'", "''") + "'",
            bool b => b ? "true" : "false",
            DateTime d => (d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "Z",
            DateTimeOffset d => d.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "Z",
            Enum e => Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => v.ToString()
        };

        private static string ODataFilter(WhereFilter w)
        {
            var field = w.Field.Replace('.', '/');
            var value = w.value;
            if (w.IgnoreCase && value is string s) { field = "tolower(" + field + ")"; value = s.ToLowerInvariant(); }
            var lit = Literal(value);
            switch (w.Operator?.ToLowerInvariant())
            {
                case "contains": return $"contains({field},{lit})";
                case "startswith": return $"startswith({field},{lit})";
                case "endswith": return $"endswith({field},{lit})";
                case "notequal": return $"{field} ne {lit}";
                case "greaterthan": return $"{field} gt {lit}";
                case "greaterthanorequal": return $"{field} ge {lit}";
                case "lessthan": return $"{field} lt {lit}";
                case "lessthanorequal": return $"{field} le {lit}";
                default: return $"{field} eq {lit}";
            }
        }
    }
}
