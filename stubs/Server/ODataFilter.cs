// Stands in for OData's $filter evaluation (eq, ne, gt, ge, lt, le, and, or, not, contains, startswith, endswith, substringof, tolower, toupper) over JSON rows.
using System.Globalization;
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public class ODataFilter
{
    readonly List<(char Kind, string Text, object Value)> tokens = new();
    int pos;

    public static Func<JsonObject, bool> Parse(string text)
    {
        var parser = new ODataFilter(text);
        var expr = parser.Or();
        if (parser.pos < parser.tokens.Count) throw new BadHttpRequestException("$filter: unexpected " + parser.tokens[parser.pos].Text);
        return row => expr(row) is true;
    }

    ODataFilter(string s)
    {
        for (int i = 0; i < s.Length;)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c is '(' or ')' or ',') { tokens.Add(('p', c.ToString(), null)); i++; continue; }
            if (c == '\'')
            {
                var sb = new System.Text.StringBuilder();
                for (i++; i < s.Length; i++)
                {
                    if (s[i] == '\'' && i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i++; }
                    else if (s[i] == '\'') { i++; break; }
                    else sb.Append(s[i]);
                }
                tokens.Add(('l', sb.ToString(), sb.ToString()));
                continue;
            }
            int start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] is not ('(' or ')' or ',' or '\'')) i++;
            var word = s[start..i];
            if (word is "true" or "false") tokens.Add(('l', word, word == "true"));
            else if (word == "null") tokens.Add(('l', word, null));
            else if (Guid.TryParse(word, out _)) tokens.Add(('l', word, word));
            else if (double.TryParse(word.TrimEnd('m', 'M', 'd', 'D', 'f', 'F', 'L'), NumberStyles.Float, CultureInfo.InvariantCulture, out var n)) tokens.Add(('l', word, n));
            else if (char.IsDigit(word[0]) && DateTime.TryParse(word, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d)) tokens.Add(('l', word, d));
            else tokens.Add(('w', word, null));
        }
    }

    bool Peek(string text) => pos < tokens.Count && tokens[pos].Kind != 'l' && tokens[pos].Text.Equals(text, StringComparison.OrdinalIgnoreCase);

    void Expect(string text)
    {
        if (!Peek(text)) throw new BadHttpRequestException($"$filter: '{text}' expected");
        pos++;
    }

    Func<JsonObject, object> Or()
    {
        var left = And();
        while (Peek("or")) { pos++; var l = left; var r = And(); left = row => l(row) is true || r(row) is true; }
        return left;
    }

    Func<JsonObject, object> And()
    {
        var left = Unary();
        while (Peek("and")) { pos++; var l = left; var r = Unary(); left = row => l(row) is true && r(row) is true; }
        return left;
    }

    Func<JsonObject, object> Unary()
    {
        if (Peek("not")) { pos++; var e = Unary(); return row => e(row) is not true; }
        var left = Primary();
        // Only the six comparison operators may follow an operand here, so OData's add, sub, mul,
        // div, mod, in and has are not parsed and are rejected as unexpected tokens.
        foreach (var op in new[] { "eq", "ne", "gt", "ge", "lt", "le" })
            if (Peek(op)) { pos++; var right = Primary(); return row => Test(op, left(row), right(row)); }
        return left;
    }

    Func<JsonObject, object> Primary()
    {
        if (pos >= tokens.Count) throw new BadHttpRequestException("$filter: unexpected end");
        var t = tokens[pos++];
        if (t.Text == "(" && t.Kind == 'p') { var e = Or(); Expect(")"); return e; }
        if (t.Kind == 'l') return _ => t.Value;
        if (t.Kind == 'w' && Peek("("))
        {
            pos++;
            var args = new List<Func<JsonObject, object>>();
            if (!Peek(")")) { args.Add(Or()); while (Peek(",")) { pos++; args.Add(Or()); } }
            Expect(")");
            var name = t.Text.ToLowerInvariant();
            // Besides tolower, toupper and substringof, a function is evaluated as a Test
            // operator, so contains, startswith and endswith work, while other OData functions
            // such as length, indexof, substring, year or trim throw when a row is tested.
            return name switch
            {
                "tolower" => row => (args[0](row) as string)?.ToLowerInvariant(),
                "toupper" => row => (args[0](row) as string)?.ToUpperInvariant(),
                "substringof" => row => Test("contains", args[1](row), args[0](row)),
                _ => row => Test(name, args[0](row), args[1](row))
            };
        }
        if (t.Kind == 'w') return row => Store.Value(row, t.Text);
        throw new BadHttpRequestException("$filter: unexpected " + t.Text);
    }

    /// <summary>
    /// Strings are compared ignoring case here, also through Compare's last step, whereas in OData
    /// eq, ne, the ordering operators, contains, startswith and endswith compare strings
    /// case-sensitively and a filter needs tolower or toupper to ignore case.
    /// </summary>
    public static bool Test(string op, object a, object b)
    {
        string sa = Convert.ToString(a, CultureInfo.InvariantCulture) ?? "", sb = Convert.ToString(b, CultureInfo.InvariantCulture) ?? "";
        return op?.ToLowerInvariant() switch
        {
            "eq" or "equal" => Compare(a, b) == 0,
            "ne" or "notequal" => Compare(a, b) != 0,
            "gt" or "greaterthan" => a != null && b != null && Compare(a, b) > 0,
            "ge" or "greaterthanorequal" => a != null && b != null && Compare(a, b) >= 0,
            "lt" or "lessthan" => a != null && b != null && Compare(a, b) < 0,
            "le" or "lessthanorequal" => a != null && b != null && Compare(a, b) <= 0,
            "contains" => a != null && sa.Contains(sb, StringComparison.OrdinalIgnoreCase),
            "startswith" => a != null && sa.StartsWith(sb, StringComparison.OrdinalIgnoreCase),
            "endswith" => a != null && sa.EndsWith(sb, StringComparison.OrdinalIgnoreCase),
            _ => throw new BadHttpRequestException("unknown operator " + op)
        };
    }

    public static int Compare(object a, object b)
    {
        if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
        if (a is double || b is double)
        {
            if (double.TryParse(Convert.ToString(a, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                && double.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                return x.CompareTo(y);
        }
        if (a is bool || b is bool) return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        if ((a is DateTime || b is DateTime)
            && DateTime.TryParse(Convert.ToString(a, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var da)
            && DateTime.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var db))
            return da.ToUniversalTime().CompareTo(db.ToUniversalTime());
        return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
    }
}
