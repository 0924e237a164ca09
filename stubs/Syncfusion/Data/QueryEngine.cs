// Stand-in for the in-memory side of Syncfusion's DataManager: applies a Query's filter, sort and paging to a local list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syncfusion.Blazor.Data
{
    internal static class QueryEngine
    {
        public static object GetValue(object row, string field)
        {
            foreach (var name in (field ?? "").Split('.'))
            {
                if (row == null) return null;
                if (row is IDictionary dict) { row = dict.Contains(name) ? dict[name] : null; continue; }
                var prop = row.GetType().GetProperty(name);
                row = prop != null ? prop.GetValue(row) : row.GetType().GetField(name)?.GetValue(row);
            }
            return row;
        }

        /// <summary>
        /// Only where, sort and paging are applied here; the real DataManager also handles search,
        /// grouping and aggregates.
        /// </summary>
        public static DataResult<T> Apply<T>(IEnumerable<T> source, Query query)
        {
            var q = query.Queries;
            IEnumerable<T> rows = source ?? Enumerable.Empty<T>();
            foreach (var w in q.Where) rows = rows.Where(r => Matches(GetValue(r, w.Field), w));
            IOrderedEnumerable<T> ordered = null;
            foreach (var s in q.Sorted)
            {
                bool desc = s.Direction?.StartsWith("desc", StringComparison.OrdinalIgnoreCase) == true;
                Func<T, object> key = r => GetValue(r, s.Name);
                ordered = ordered == null
                    ? (desc ? rows.OrderByDescending(key, Comparer) : rows.OrderBy(key, Comparer))
                    : (desc ? ordered.ThenByDescending(key, Comparer) : ordered.ThenBy(key, Comparer));
            }
            var list = (ordered ?? rows).ToList();
            var page = list.Skip(q.Skip);
            if (q.Take > 0) page = page.Take(q.Take);
            return new DataResult<T> { Result = page.ToList(), Count = list.Count };
        }

        static readonly IComparer<object> Comparer = Comparer<object>.Create(Compare);

        public static int Compare(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is Enum) a = Convert.ToInt64(a);
            if (b is Enum) b = Convert.ToInt64(b);
            if (a is string || b is string) return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
            if (a.GetType() != b.GetType())
            {
                try { b = Convert.ChangeType(b, a.GetType(), CultureInfo.InvariantCulture); }
                catch { return string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal); }
            }
            return a is IComparable c ? c.CompareTo(b) : 0;
        }

        /// <summary>
        /// IgnoreAccent is never read here, so accented text is matched as written; the real
        /// DataManager can ignore accents.
        /// </summary>
        private static bool Matches(object actual, WhereFilter w)
        {
            var op = w.Operator?.ToLowerInvariant() ?? "equal";
            if (op is "contains" or "startswith" or "endswith")
            {
                var a = Convert.ToString(actual, CultureInfo.InvariantCulture) ?? "";
                var v = Convert.ToString(w.value, CultureInfo.InvariantCulture) ?? "";
                var cmp = w.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                return op == "contains" ? a.Contains(v, cmp) : op == "startswith" ? a.StartsWith(v, cmp) : a.EndsWith(v, cmp);
            }
            object value = w.value;
            if (actual is string sa && value is string sv && w.IgnoreCase) { actual = sa.ToLowerInvariant(); value = sv.ToLowerInvariant(); }
            if (actual is Guid && value is string gs && Guid.TryParse(gs, out var g)) value = g;
            if (actual != null && value is string vs && actual is not string)
            {
                try { value = Convert.ChangeType(vs, actual.GetType(), CultureInfo.InvariantCulture); } catch { }
            }
            int c = Compare(actual, value);
            // Any operator not listed, such as isnull or doesnotcontain, falls to equality here,
            // while the real DataManager handles those operators itself.
            return op switch
            {
                "notequal" => c != 0,
                "greaterthan" => c > 0,
                "greaterthanorequal" => c >= 0,
                "lessthan" => c < 0,
                "lessthanorequal" => c <= 0,
                _ => c == 0
            };
        }
    }
}
