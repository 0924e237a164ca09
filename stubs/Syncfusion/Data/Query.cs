// Stand-in for Syncfusion.Blazor.Data.Query, WhereFilter and Sort: a fluent description of filter, sort, paging and extra parameters.
using System.Collections.Generic;
using System.Linq;
using Syncfusion.Blazor;

namespace Syncfusion.Blazor.Data
{
    public class WhereFilter
    {
        public string Field { get; set; }
        public string Operator { get; set; }
        public object value { get; set; }
        public bool IgnoreCase { get; set; }
        public bool IgnoreAccent { get; set; }
    }

    public class Sort
    {
        public string Name { get; set; }
        public string Direction { get; set; }
    }

    /// <summary>
    /// Only filter, sort, paging, select, count and params are kept; the real Query also offers
    /// Search, Group and Expand.
    /// </summary>
    public class Query
    {
        public DataManagerRequest Queries { get; set; } = new DataManagerRequest();

        public Query Where(string field, string op, object value) => Where(field, op, value, false, false);
        public Query Where(string field, string op, object value, bool ignoreCase) => Where(field, op, value, ignoreCase, false);
        public Query Where(string field, string op, object value, bool ignoreCase, bool ignoreAccent)
        {
            Queries.Where.Add(new WhereFilter { Field = field, Operator = op, value = value, IgnoreCase = ignoreCase, IgnoreAccent = ignoreAccent });
            return this;
        }
        public Query Where(List<WhereFilter> filters) { Queries.Where.AddRange(filters); return this; }
        public Query Sort(string field, string direction) { Queries.Sorted.Add(new Sort { Name = field, Direction = direction }); return this; }
        public Query Take(int count) { Queries.Take = count; return this; }
        public Query Skip(int count) { Queries.Skip = count; return this; }
        public Query Select(List<string> fields) { Queries.Select = fields.ToList(); return this; }
        public Query RequiresCount() { Queries.RequiresCounts = true; return this; }
        public Query AddParams(string key, object value) { Queries.Params[key] = value; return this; }

        internal Query Clone() => new Query
        {
            Queries = new DataManagerRequest
            {
                RequiresCounts = Queries.RequiresCounts, Skip = Queries.Skip, Take = Queries.Take,
                Where = Queries.Where.ToList(), Sorted = Queries.Sorted.ToList(), Select = Queries.Select.ToList(),
                Params = new Dictionary<string, object>(Queries.Params)
            }
        };

        internal string Signature() => string.Join(";", Queries.Where.Select(w => $"{w.Field}|{w.Operator}|{w.value}|{w.IgnoreCase}"))
            + "#" + string.Join(";", Queries.Sorted.Select(s => s.Name + s.Direction)) + "#" + Queries.Skip + "/" + Queries.Take
            + "#" + string.Join(";", Queries.Select) + "#" + string.Join(";", Queries.Params.Select(p => p.Key + "=" + p.Value));
    }
}
