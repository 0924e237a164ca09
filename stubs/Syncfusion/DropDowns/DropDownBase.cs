// Stand-in for Syncfusion.Blazor.DropDowns' shared parts: item fields, value binding, data manager reads, field settings, events and argument types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor.DropDowns
{
    /// <summary>
    /// This stub has only two filter types; Syncfusion's FilterType also has EndsWith.
    /// </summary>
    public enum FilterType { StartsWith, Contains }

    /// <summary>
    /// Syncfusion's VisualMode also has Delimiter and CheckBox; this stub has only Default and Box.
    /// </summary>
    public enum VisualMode { Default, Box }

    public class ChangeEventArgs<TValue, TItem>
    {
        public TValue Value { get; set; }
        public TItem ItemData { get; set; }
    }

    public class SelectEventArgs<T>
    {
        public T ItemData { get; set; }
    }

    /// <summary>
    /// Empty in this stub, so a ValueChange handler gets no Value, unlike Syncfusion's arguments,
    /// which carry the new value.
    /// </summary>
    public class MultiSelectChangeEventArgs<T> { }

    /// <summary>
    /// Empty in this stub, so handlers get neither the value nor the items, which Syncfusion's
    /// arguments carry.
    /// </summary>
    public class ListBoxChangeEventArgs<TValue, TItem> { }

    internal interface IFieldsOwner { void SetFields(string text, string value, string groupBy); }

    /// <summary>
    /// No GroupBy parameter here, so only MultiSelectFieldSettings can set a group field, while
    /// Syncfusion's drop-down list field settings also accept GroupBy.
    /// </summary>
    public class DropDownListFieldSettings : ComponentBase
    {
        [CascadingParameter] private IFieldsOwner Owner { get; set; }
        [Parameter] public string Text { get; set; }
        [Parameter] public string Value { get; set; }
        internal string Group;
        protected override void OnParametersSet() => Owner?.SetFields(Text, Value, Group);
    }

    public class ComboBoxFieldSettings : DropDownListFieldSettings { }
    public class AutoCompleteFieldSettings : DropDownListFieldSettings { }
    public class ListBoxFieldSettings : DropDownListFieldSettings { }
    public class MultiSelectFieldSettings : DropDownListFieldSettings
    {
        [Parameter] public string GroupBy { get => Group; set => Group = value; }
    }

    public abstract class DropDownEventsBase<TValue, TItem> : ComponentBase
    {
        [CascadingParameter] private DropDownBase<TValue, TItem> Owner { get; set; }
        protected override void OnInitialized() { if (Owner != null) Owner.Events = this; }
        internal virtual Task Selected(TItem item) => Task.CompletedTask;
        internal virtual Task Changed(TValue value, TItem item) => Task.CompletedTask;
    }

    /// <summary>
    /// Only ValueChange exists here; Syncfusion's DropDownListEvents also offers OnValueSelect and
    /// popup events, which this stub does not accept as parameters.
    /// </summary>
    public class DropDownListEvents<TValue, TItem> : DropDownEventsBase<TValue, TItem>
    {
        [Parameter] public EventCallback<ChangeEventArgs<TValue, TItem>> ValueChange { get; set; }
        internal override Task Changed(TValue value, TItem item) => ValueChange.InvokeAsync(new ChangeEventArgs<TValue, TItem> { Value = value, ItemData = item });
    }

    public class AutoCompleteEvents<TValue, TItem> : DropDownListEvents<TValue, TItem> { }

    /// <summary>
    /// Only OnValueSelect exists in this stub, so a ValueChange handler on ComboBoxEvents is not a
    /// known parameter here, unlike Syncfusion's, which has it.
    /// </summary>
    public class ComboBoxEvents<TValue, TItem> : DropDownEventsBase<TValue, TItem>
    {
        [Parameter] public EventCallback<SelectEventArgs<TItem>> OnValueSelect { get; set; }
        internal override Task Selected(TItem item) => OnValueSelect.InvokeAsync(new SelectEventArgs<TItem> { ItemData = item });
    }

    public class MultiSelectEvents<TValue, TItem> : DropDownEventsBase<TValue, TItem>
    {
        [Parameter] public EventCallback<MultiSelectChangeEventArgs<TValue>> ValueChange { get; set; }
        internal override Task Changed(TValue value, TItem item) => ValueChange.InvokeAsync(new MultiSelectChangeEventArgs<TValue>());
    }

    public class ListBoxEvents<TValue, TItem> : DropDownEventsBase<TValue, TItem>
    {
        [Parameter] public EventCallback<ListBoxChangeEventArgs<TValue, TItem>> ValueChange { get; set; }
        internal override Task Changed(TValue value, TItem item) => ValueChange.InvokeAsync(new ListBoxChangeEventArgs<TValue, TItem>());
    }

    internal static class Values
    {
        public static string Str(object v) => Convert.ToString(v, CultureInfo.InvariantCulture);

        public static bool Same(object a, object b) => a != null && b != null && string.Equals(Str(a), Str(b), StringComparison.OrdinalIgnoreCase);

        public static object Field(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name) || item is string || item is Enum || item.GetType().IsPrimitive) return item;
            if (item is IDictionary<string, object> d) return d.TryGetValue(name, out var v) ? v : null;
            if (item is IDictionary nd) return nd.Contains(name) ? nd[name] : null;
            const BindingFlags any = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            var t = item.GetType();
            var p = t.GetProperty(name) ?? t.GetProperty(name, any);
            if (p != null) return p.GetValue(item);
            return (t.GetField(name) ?? t.GetField(name, any))?.GetValue(item);
        }

        public static object To(object v, Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (v == null || (v is string s0 && s0.Length == 0 && t != typeof(string)))
                return type.IsValueType && t == type ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(v)) return v;
            if (t == typeof(Guid)) return Guid.Parse(Str(v));
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        public static T To<T>(object v) => (T)To(v, typeof(T));

        public static void Notify<T>(EditContext context, Expression<Func<T>> expression)
        {
            if (context == null || expression == null) return;
            try { context.NotifyFieldChanged(FieldIdentifier.Create(expression)); }
            catch (Exception) { }
        }
    }

    public abstract class DropDownBase<TValue, TItem> : ComponentBase, IDataManagerHost, IFieldsOwner
    {
        [Parameter] public TValue Value { get; set; }
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
        [Parameter] public IEnumerable<TItem> DataSource { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public Query Query { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public bool AllowFiltering { get; set; }
        [Parameter] public Inputs.FloatLabelType FloatLabelType { get; set; }
        [Parameter] public int? Index { get; set; }
        [Parameter] public EventCallback<int?> IndexChanged { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [CascadingParameter] private EditContext EditContext { get; set; }

        internal DropDownEventsBase<TValue, TItem> Events;
        protected string TextField, ValueField, GroupField;
        protected List<TItem> Items = new List<TItem>();
        protected SfDataManager Manager;
        private Query readQuery;
        private bool read;
        private int readCount;

        public void SetDataManager(SfDataManager manager)
        {
            Manager = manager;
            read = false;
            StateHasChanged();
        }

        void IFieldsOwner.SetFields(string text, string value, string groupBy)
        {
            if (text == TextField && value == ValueField && groupBy == GroupField) return;
            (TextField, ValueField, GroupField) = (text, value, groupBy);
            StateHasChanged();
        }

        protected virtual bool ReadsAll => true;

        protected override void OnParametersSet()
        {
            if (DataSource != null) Items = DataSource.ToList();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (Manager != null && ReadsAll && (!read || !ReferenceEquals(Query, readQuery)))
            {
                read = true;
                readQuery = Query;
                await Read(null, FilterType.StartsWith, true);
            }
        }

        protected async Task Read(string text, FilterType filterType, bool ignoreCase)
        {
            var query = (Query ?? new Query()).Clone();
            if (!string.IsNullOrEmpty(text))
                query.Where(TextField ?? ValueField, filterType == FilterType.Contains ? "contains" : "startswith", text, ignoreCase);
            var mine = ++readCount;
            try
            {
                var result = await Manager.ReadAsync<TItem>(query);
                if (mine != readCount) return;
                Items = result.Result ?? new List<TItem>();
                StateHasChanged();
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }

        protected string Text(TItem item) => Values.Str(Values.Field(item, TextField ?? ValueField));

        protected int SelectedIndex()
        {
            for (int i = 0; i < Items.Count; i++)
                if (Values.Same(Values.Field(Items[i], ValueField), Value)) return i;
            return Index is int x && x >= 0 && x < Items.Count ? x : -1;
        }

        protected async Task SetValue(TValue value)
        {
            Value = value;
            await ValueChanged.InvokeAsync(value);
            Values.Notify(EditContext, ValueExpression);
        }

        protected async Task Pick(int i)
        {
            var item = i >= 0 && i < Items.Count ? Items[i] : default;
            var value = i >= 0 && i < Items.Count ? Values.To<TValue>(Values.Field(item, ValueField)) : default;
            if (Events != null) await Events.Selected(item);
            await SetValue(value);
            Index = i >= 0 ? i : null;
            await IndexChanged.InvokeAsync(Index);
            await OnPicked(item);
            if (Events != null) await Events.Changed(value, item);
        }

        protected virtual Task OnPicked(TItem item) => Task.CompletedTask;

        public void Clear()
        {
            Index = null;
            typed = null;
            open = false;
            _ = SetValue(default);
            _ = IndexChanged.InvokeAsync(null);
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<DropDownBase<TValue, TItem>>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "e-control " + GetType().Name.Split('`')[0].ToLowerInvariant());
            if (Width != null) builder.AddAttribute(6, "style", "width:" + Width);
            builder.OpenRegion(7);
            RenderInput(builder);
            builder.CloseRegion();
            builder.CloseElement();
        }

        protected abstract void RenderInput(RenderTreeBuilder builder);

        protected void RenderSelect(RenderTreeBuilder builder, int size)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "e-input");
            if (size > 0) builder.AddAttribute(2, "size", size);
            builder.AddAttribute(3, "disabled", !Enabled);
            builder.AddAttribute(4, "value", SelectedIndex().ToString(CultureInfo.InvariantCulture));
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
                e => int.TryParse(e.Value?.ToString(), out var i) ? Pick(i) : Task.CompletedTask));
            builder.OpenElement(6, "option");
            builder.AddAttribute(7, "value", "-1");
            builder.AddAttribute(8, "disabled", true);
            builder.AddContent(9, Placeholder);
            builder.CloseElement();
            for (int i = 0; i < Items.Count; i++)
            {
                builder.OpenElement(10, "option");
                builder.AddAttribute(11, "value", i.ToString(CultureInfo.InvariantCulture));
                builder.AddContent(12, Text(Items[i]));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private string typed;
        private bool open;

        protected virtual string Shown(int selected) => selected >= 0 ? Text(Items[selected]) : null;

        protected virtual bool Custom => false;

        protected void RenderTextList(RenderTreeBuilder builder, bool toggle, FilterType filterType, bool ignoreCase)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "class", "e-input");
            builder.AddAttribute(2, "placeholder", Placeholder);
            builder.AddAttribute(3, "disabled", !Enabled);
            builder.AddAttribute(4, "value", typed ?? Shown(SelectedIndex()));
            builder.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Typed(e.Value as string, filterType, ignoreCase)));
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Committed(e.Value as string)));
            builder.CloseElement();
            if (toggle)
            {
                builder.OpenElement(7, "button");
                builder.AddAttribute(8, "type", "button");
                builder.AddAttribute(9, "class", "e-ddl-icon");
                builder.AddAttribute(10, "disabled", !Enabled);
                builder.AddAttribute(11, "onclick", EventCallback.Factory.Create(this, () => { open = !open; typed = null; }));
                builder.AddContent(12, "\u25BE");
                builder.CloseElement();
            }
            if (!open) return;
            builder.OpenElement(13, "ul");
            builder.AddAttribute(14, "class", "e-list-parent");
            for (int i = 0; i < Items.Count; i++)
            {
                if (!Matches(Items[i], filterType, ignoreCase)) continue;
                var index = i;
                builder.OpenElement(15, "li");
                builder.AddAttribute(16, "class", "e-list-item");
                builder.AddAttribute(17, "onmousedown", EventCallback.Factory.Create(this, () => Choose(index)));
                builder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => Choose(index)));
                builder.AddContent(19, Text(Items[i]));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private bool Matches(TItem item, FilterType filterType, bool ignoreCase)
        {
            if (string.IsNullOrEmpty(typed) || (Manager != null && !ReadsAll)) return true;
            var text = Text(item) ?? "";
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return filterType == FilterType.Contains ? text.Contains(typed, comparison) : text.StartsWith(typed, comparison);
        }

        private async Task Typed(string text, FilterType filterType, bool ignoreCase)
        {
            typed = text ?? "";
            open = typed.Length > 0;
            if (open && Manager != null && !ReadsAll) await Read(typed, filterType, ignoreCase);
        }

        private async Task Choose(int index)
        {
            if (!open) return;
            open = false;
            typed = null;
            await Pick(index);
        }

        private async Task Committed(string text)
        {
            if (typed == null) return;
            open = false;
            typed = null;
            if (string.IsNullOrEmpty(text)) { await Pick(-1); return; }
            var match = Items.FindIndex(i => string.Equals(Text(i), text, StringComparison.OrdinalIgnoreCase));
            if (match >= 0) await Pick(match);
            else if (Custom)
            {
                var value = Values.To<TValue>(text);
                await SetValue(value);
                if (Events != null) await Events.Changed(value, default);
            }
        }
    }
}
