// Stand-in for Syncfusion.Blazor.Navigations SfTab, TabItems, TabItem and TabHeader: header buttons, only the selected item's content shows.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations
{
    public class SfTab : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public int SelectedItem { get; set; }
        /// <summary>
        /// Switching tabs raises only SelectedItemChanged. Syncfusion's Selecting and Selected
        /// events, including cancelling a switch, have no counterpart here.
        /// </summary>
        [Parameter] public EventCallback<int> SelectedItemChanged { get; set; }

        internal readonly List<TabItem> Items = new List<TabItem>();
        internal int Selected;
        private int? lastSelectedItem;

        protected override void OnParametersSet()
        {
            if (lastSelectedItem != SelectedItem) { lastSelectedItem = SelectedItem; Selected = SelectedItem; }
        }

        internal void Add(TabItem item) { Items.Add(item); InvokeAsync(StateHasChanged); }
        internal void Remove(TabItem item) { if (Items.Remove(item)) InvokeAsync(StateHasChanged); }

        private async Task Select(int index)
        {
            if (index == Selected) return;
            Selected = index;
            foreach (var item in Items) item.Refresh();
            await SelectedItemChanged.InvokeAsync(index);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-tab");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "e-tab-header");
            builder.AddAttribute(4, "role", "tablist");
            for (var i = 0; i < Items.Count; i++)
            {
                var index = i;
                builder.OpenElement(5, "button");
                builder.SetKey(Items[i]);
                builder.AddAttribute(6, "type", "button");
                builder.AddAttribute(7, "role", "tab");
                builder.AddAttribute(8, "class", index == Selected ? "e-toolbar-item e-active" : "e-toolbar-item");
                builder.AddAttribute(9, "aria-selected", index == Selected ? "true" : "false");
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create(this, () => Select(index)));
                builder.AddContent(11, Items[i].ChildContent);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "e-content");
            builder.OpenComponent<CascadingValue<SfTab>>(14);
            builder.AddAttribute(15, "Value", this);
            builder.AddAttribute(16, "IsFixed", true);
            builder.AddAttribute(17, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class TabItems : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    public class TabItem : ComponentBase, IDisposable
    {
        [CascadingParameter] private SfTab Tab { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public RenderFragment ContentTemplate { get; set; }

        protected override void OnInitialized() => Tab?.Add(this);

        internal void Refresh() => InvokeAsync(StateHasChanged);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Tab == null || Tab.Items.IndexOf(this) != Tab.Selected) return;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-item e-active");
            builder.AddAttribute(2, "role", "tabpanel");
            builder.AddContent(3, ContentTemplate);
            builder.CloseElement();
        }

        public void Dispose() => Tab?.Remove(this);
    }

    public class TabHeader : ComponentBase
    {
        [Parameter] public string Text { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, Text);
    }
}
