// Stand-in for Syncfusion.Blazor.Lists SfListView and ListViewFieldSettings: a plain <ul> of the DataSource items.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Lists
{
    public class SfListView<TValue> : ComponentBase
    {
        [Parameter] public IEnumerable<TValue> DataSource { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal ListViewFieldSettings<TValue> Fields;

        /// <summary>
        /// Each item shows the property named by the field settings' Text, or its own ToString when
        /// that is unset or null. Id is never read, and items cannot be selected.
        /// </summary>
        private string Text(TValue item) =>
            (Fields?.Text == null ? null : item?.GetType().GetProperty(Fields.Text)?.GetValue(item))?.ToString() ?? item?.ToString();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfListView<TValue>>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "ul");
            builder.AddAttribute(5, "class", "e-listview e-list-parent");
            foreach (var item in DataSource ?? new List<TValue>())
            {
                builder.OpenElement(6, "li");
                builder.AddAttribute(7, "class", "e-list-item");
                builder.AddContent(8, Text(item));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }

    public class ListViewFieldSettings<TValue> : ComponentBase
    {
        [CascadingParameter] private SfListView<TValue> List { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string Text { get; set; }

        protected override void OnInitialized() { if (List != null) List.Fields = this; }
    }
}
