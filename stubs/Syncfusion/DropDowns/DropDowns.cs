// Stand-in for Syncfusion.Blazor.DropDowns' components: drop-down list, combo box, autocomplete, multi-select and list box as plain HTML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.DropDowns
{
    public class SfDropDownList<TValue, TItem> : DropDownBase<TValue, TItem>
    {
        /// <summary>
        /// FilterType is accepted but never used, and AllowFiltering has no effect: the list
        /// renders as a plain select with no filter box, unlike Syncfusion's filterable drop-down
        /// list.
        /// </summary>
        [Parameter] public FilterType FilterType { get; set; }
        protected override void RenderInput(RenderTreeBuilder builder) => RenderSelect(builder, 0);
    }

    public class SfListBox<TValue, TItem> : DropDownBase<TValue, TItem>
    {
        [Parameter] public string FilterBarPlaceholder { get; set; }
        protected override void RenderInput(RenderTreeBuilder builder) => RenderSelect(builder, Math.Clamp(Items.Count + 1, 2, 10));
    }

    public class SfComboBox<TValue, TItem> : DropDownBase<TValue, TItem>
    {
        /// <summary>
        /// AllowCustom is ignored: Custom stays false, so committed text that matches no item is
        /// dropped, whereas Syncfusion's combo box keeps custom values by default.
        /// </summary>
        [Parameter] public bool AllowCustom { get; set; }
        [Parameter] public bool EnableVirtualization { get; set; }
        [Parameter] public bool IgnoreAccent { get; set; }
        protected override void RenderInput(RenderTreeBuilder builder) => RenderTextList(builder, true, FilterType.StartsWith, true);
    }

    public class SfAutoComplete<TValue, TItem> : DropDownBase<TValue, TItem>
    {
        [Parameter] public bool Autofill { get; set; }
        [Parameter] public bool IgnoreCase { get; set; } = true;
        [Parameter] public string PopupHeight { get; set; }
        [Parameter] public TItem Item { get; set; }
        [Parameter] public EventCallback<TItem> ItemChanged { get; set; }

        protected override bool ReadsAll => false;
        protected override bool Custom => true;
        protected override string Shown(int selected) => Values.Str(Value);
        protected override Task OnPicked(TItem item) { Item = item; return ItemChanged.InvokeAsync(item); }
        protected override void RenderInput(RenderTreeBuilder builder) => RenderTextList(builder, false, FilterType.Contains, IgnoreCase);
    }

    public class SfMultiSelect<TValue, TItem> : DropDownBase<TValue, TItem>
    {
        [Parameter] public VisualMode Mode { get; set; }
        [Parameter] public bool AllowCustomValue { get; set; }
        [Parameter] public bool EnableChangeOnBlur { get; set; }
        [Parameter] public bool EnableGroupCheckBox { get; set; }
        [Parameter] public bool ShowDropDownIcon { get; set; }
        [Parameter] public bool ShowSelectAll { get; set; }
        [Parameter] public bool EnableSelectionOrder { get; set; }
        [Parameter] public string FilterBarPlaceholder { get; set; }
        [Parameter] public int MaximumSelectionLength { get; set; }
        [Parameter] public string PopupHeight { get; set; }
        [Parameter] public string PopupWidth { get; set; }

        private List<object> Chosen() => (Value as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        protected override void RenderInput(RenderTreeBuilder builder)
        {
            var chosen = Chosen();
            if (chosen.Count == 0)
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "class", "e-placeholder");
                builder.AddContent(2, Placeholder);
                builder.CloseElement();
            }
            string group = null;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                var groupName = GroupField == null ? null : Values.Str(Values.Field(item, GroupField));
                if (groupName != group)
                {
                    group = groupName;
                    builder.OpenElement(3, "strong");
                    builder.AddContent(4, group);
                    builder.CloseElement();
                }
                var on = chosen.Any(c => Values.Same(Values.Field(item, ValueField), c));
                builder.OpenElement(5, "label");
                builder.AddAttribute(6, "class", "e-list-item");
                builder.OpenElement(7, "input");
                builder.AddAttribute(8, "type", "checkbox");
                builder.AddAttribute(9, "checked", on);
                builder.AddAttribute(10, "disabled", !Enabled || (!on && MaximumSelectionLength > 0 && chosen.Count >= MaximumSelectionLength));
                builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => Toggle(item)));
                builder.CloseElement();
                builder.AddContent(12, Text(item));
                builder.CloseElement();
            }
        }

        private async Task Toggle(TItem item)
        {
            var type = typeof(TValue);
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            var field = Values.Field(item, ValueField);
            var chosen = Chosen();
            if (chosen.RemoveAll(c => Values.Same(field, c)) == 0) chosen.Add(field);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (var c in chosen) list.Add(Values.To(c, element));
            object value = list;
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                value = array;
            }
            await SetValue((TValue)value);
            if (Events != null) await Events.Changed(Value, item);
        }
    }
}
