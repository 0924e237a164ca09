// Stand-in for Syncfusion.Blazor.QueryBuilder: rule rows (column, operator, value) the user edits and the code reads back as RuleModel or Query.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor.QueryBuilder
{
    public enum ColumnType { String, Number, Date }

    public class RuleModel
    {
        public string Condition { get; set; }
        public string Field { get; set; }
        public string Label { get; set; }
        public string Operator { get; set; }
        public string Type { get; set; }
        public object Value { get; set; }
        public List<RuleModel> Rules { get; set; }
    }

    public class RuleChangeEventArgs { }

    internal interface IQueryBuilderHost
    {
        void AddColumn(QueryBuilderColumn column);
    }

    public class SfQueryBuilder<TValue> : ComponentBase, IQueryBuilderHost
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal QueryBuilderEvents<TValue> Events;
        private readonly List<QueryBuilderColumn> columns = new List<QueryBuilderColumn>();
        private RuleModel root = new RuleModel { Condition = "and", Rules = new List<RuleModel>() };

        private static readonly string[] TextOperators = { "equal", "notequal", "contains", "startswith", "endswith" };
        private static readonly string[] ValueOperators = { "equal", "notequal", "greaterthan", "greaterthanorequal", "lessthan", "lessthanorequal" };

        void IQueryBuilderHost.AddColumn(QueryBuilderColumn column) { columns.Add(column); InvokeAsync(StateHasChanged); }

        public RuleModel GetRules() => root;

        /// <summary>
        /// The not flag is ignored and no negation is kept; Syncfusion's SetRules applies it to the
        /// root group.
        /// </summary>
        public void SetRules(List<RuleModel> rules, string condition, bool not)
        {
            root = new RuleModel { Condition = condition ?? "and", Rules = rules ?? new List<RuleModel>() };
            InvokeAsync(StateHasChanged);
        }

        public void Reset()
        {
            root = new RuleModel { Condition = "and", Rules = new List<RuleModel>() };
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Always empty in this stub; Syncfusion's method returns the data source records that pass
        /// the current rules.
        /// </summary>
        public IEnumerable<TValue> GetFilteredRecords() => Enumerable.Empty<TValue>();

        /// <summary>
        /// Every leaf rule that has a field, an operator and a value is added as its own Where,
        /// whatever the and/or condition of its group, so an or group filters like an and group;
        /// Syncfusion's query keeps each group's condition.
        /// </summary>
        public Query GetDataManagerQuery()
        {
            var query = new Query();
            foreach (var rule in Leaves(root).Where(r => !string.IsNullOrEmpty(r.Field) && !string.IsNullOrEmpty(r.Operator) && r.Value != null))
                query.Where(rule.Field, rule.Operator, Convert(rule.Value, rule.Type), rule.Type == "string", false);
            return query;
        }

        private static IEnumerable<RuleModel> Leaves(RuleModel group) =>
            (group.Rules ?? new List<RuleModel>()).SelectMany(r => r.Rules != null && r.Rules.Count > 0 ? Leaves(r) : new[] { r });

        private static object Convert(object value, string type)
        {
            var text = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type == "number" && decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var n)) return n;
            if (type == "date" && !(value is DateTime) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
            return value;
        }

        private static string TypeName(ColumnType type) => type.ToString().ToLowerInvariant();

        private async System.Threading.Tasks.Task Changed()
        {
            if (Events != null) await Events.RuleChanged.InvokeAsync(new RuleChangeEventArgs());
        }

        private void SetField(RuleModel rule, string field)
        {
            var column = columns.FirstOrDefault(c => c.Field == field);
            rule.Field = field;
            rule.Label = column?.Label ?? field;
            rule.Type = column == null ? "string" : TypeName(column.Type);
            rule.Operator = "equal";
            rule.Value = null;
        }

        private void SetValue(RuleModel rule, string text)
        {
            if (string.IsNullOrEmpty(text)) rule.Value = null;
            else if (rule.Type == "number" && decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var n)) rule.Value = n;
            else if (rule.Type == "date" && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) rule.Value = d;
            else rule.Value = text;
        }

        private EventCallback<ChangeEventArgs> OnChange(Action<string> apply) =>
            EventCallback.Factory.Create<ChangeEventArgs>(this, e => { apply(e.Value?.ToString()); return Changed(); });

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<IQueryBuilderHost>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "e-query-builder");
            RenderGroup(builder, root);
            builder.CloseElement();
        }

        private void RenderGroup(RenderTreeBuilder builder, RuleModel group)
        {
            group.Rules ??= new List<RuleModel>();
            builder.OpenRegion(6);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-group-container");
            builder.OpenElement(2, "select");
            builder.AddAttribute(3, "class", "e-condition");
            builder.AddAttribute(4, "value", (group.Condition ?? "and").ToLowerInvariant());
            builder.AddAttribute(5, "onchange", OnChange(v => group.Condition = v));
            foreach (var c in new[] { "and", "or" })
            {
                builder.OpenElement(6, "option");
                builder.AddAttribute(7, "value", c);
                builder.AddContent(8, c.ToUpperInvariant());
                builder.CloseElement();
            }
            builder.CloseElement();
            foreach (var rule in group.Rules.ToList())
            {
                if (rule.Rules != null && rule.Rules.Count > 0) { RenderGroup(builder, rule); continue; }
                var column = columns.FirstOrDefault(c => c.Field == rule.Field);
                builder.OpenElement(9, "div");
                builder.SetKey(rule);
                builder.AddAttribute(10, "class", "e-rule-container");
                builder.OpenElement(11, "select");
                builder.AddAttribute(12, "class", "e-rule-field");
                builder.AddAttribute(13, "value", rule.Field);
                builder.AddAttribute(14, "onchange", OnChange(v => SetField(rule, v)));
                foreach (var c in columns)
                {
                    builder.OpenElement(15, "option");
                    builder.AddAttribute(16, "value", c.Field);
                    builder.AddContent(17, c.Label ?? c.Field);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.OpenElement(18, "select");
                builder.AddAttribute(19, "class", "e-rule-operator");
                builder.AddAttribute(20, "value", rule.Operator);
                builder.AddAttribute(21, "onchange", OnChange(v => rule.Operator = v));
                foreach (var op in rule.Type == "string" ? TextOperators : ValueOperators)
                {
                    builder.OpenElement(22, "option");
                    builder.AddAttribute(23, "value", op);
                    builder.AddContent(24, op);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.OpenElement(25, "input");
                builder.AddAttribute(26, "class", "e-rule-value");
                builder.AddAttribute(27, "type", rule.Type == "number" ? "number" : rule.Type == "date" ? "date" : "text");
                builder.AddAttribute(28, "value", rule.Value is DateTime d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : System.Convert.ToString(rule.Value, CultureInfo.InvariantCulture));
                builder.AddAttribute(29, "onchange", OnChange(v => SetValue(rule, v)));
                builder.CloseElement();
                builder.OpenElement(30, "button");
                builder.AddAttribute(31, "type", "button");
                builder.AddAttribute(32, "class", "e-rule-delete");
                builder.AddAttribute(33, "onclick", EventCallback.Factory.Create(this, () => { group.Rules.Remove(rule); return Changed(); }));
                builder.AddContent(34, "Remove");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "type", "button");
            builder.AddAttribute(37, "class", "e-add-rule");
            builder.AddAttribute(38, "onclick", EventCallback.Factory.Create(this, () =>
            {
                var rule = new RuleModel();
                SetField(rule, columns.FirstOrDefault()?.Field);
                group.Rules.Add(rule);
                return Changed();
            }));
            builder.AddContent(39, "Add rule");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }

    public class QueryBuilderColumns : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    public class QueryBuilderColumn : ComponentBase
    {
        [CascadingParameter] private IQueryBuilderHost Host { get; set; }
        [Parameter] public string Field { get; set; }
        [Parameter] public string Label { get; set; }
        [Parameter] public string Format { get; set; }
        [Parameter] public ColumnType Type { get; set; }

        protected override void OnInitialized() => Host?.AddColumn(this);
    }

    public class QueryBuilderEvents<TValue> : ComponentBase
    {
        [CascadingParameter] private IQueryBuilderHost Host { get; set; }
        [Parameter] public EventCallback<RuleChangeEventArgs> RuleChanged { get; set; }

        protected override void OnInitialized() { if (Host is SfQueryBuilder<TValue> builder) builder.Events = this; }
    }
}
