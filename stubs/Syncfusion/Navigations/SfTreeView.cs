// Stand-in for Syncfusion.Blazor.Navigations SfTreeView, TreeViewFieldsSettings, TreeViewEvents: a nested list loaded level by level, one selected node.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations
{
    public class NodeData
    {
        public string Id { get; set; }
        public string ParentID { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// This class carries only NodeData. Syncfusion's expanding arguments also have Cancel, so a
    /// handler cannot stop an expansion here.
    /// </summary>
    public class NodeExpandEventArgs
    {
        public NodeData NodeData { get; set; }
    }

    public class SfTreeView<TValue> : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        /// <summary>
        /// FullRowSelect is never read, so only the node text selects a node. Selection always
        /// holds exactly one node, as if Syncfusion's multiple selection were off.
        /// </summary>
        [Parameter] public bool FullRowSelect { get; set; }
        [Parameter] public string[] SelectedNodes { get; set; }
        [Parameter] public EventCallback<string[]> SelectedNodesChanged { get; set; }

        internal TreeViewFieldsSettings<TValue> Fields;
        internal TreeViewEvents<TValue> Events;
        private readonly HashSet<string> expanded = new HashSet<string>();

        internal void Refresh() => InvokeAsync(StateHasChanged);

        private string Read(TValue item, string field) =>
            field == null ? null : item?.GetType().GetProperty(field)?.GetValue(item)?.ToString();

        private NodeData Node(TValue item) =>
            new NodeData { Id = Read(item, Fields.Id), ParentID = Read(item, Fields.ParentID), Text = Read(item, Fields.Text) };

        private async Task Toggle(NodeData node)
        {
            // Collapsing a node raises no event, unlike Syncfusion's NodeCollapsing and
            // NodeCollapsed.
            if (expanded.Remove(node.Id)) return;
            if (Events != null) await Events.NodeExpanding.InvokeAsync(new NodeExpandEventArgs { NodeData = node });
            expanded.Add(node.Id);
        }

        private async Task Select(NodeData node)
        {
            SelectedNodes = new[] { node.Id };
            await SelectedNodesChanged.InvokeAsync(SelectedNodes);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfTreeView<TValue>>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            if (Fields?.DataSource != null) RenderLevel(builder, null);
        }

        private void RenderLevel(RenderTreeBuilder builder, string parent)
        {
            // Nodes are matched by ParentID alone and rebuilt from DataSource on every render.
            // Only a flat, self-referential data source works here, not Syncfusion's nested Child
            // field.
            var nodes = Fields.DataSource.Select(i => (item: i, node: Node(i)))
                .Where(p => string.IsNullOrEmpty(parent) ? string.IsNullOrEmpty(p.node.ParentID) : p.node.ParentID == parent).ToList();
            if (nodes.Count == 0) return;
            builder.OpenRegion(4);
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", parent == null ? "e-treeview e-list-parent" : "e-list-parent");
            foreach (var (item, node) in nodes)
            {
                var hasChildren = bool.TryParse(Read(item, Fields.HasChildren), out var b) && b;
                var isOpen = expanded.Contains(node.Id);
                var selected = SelectedNodes != null && SelectedNodes.Contains(node.Id);
                builder.OpenElement(2, "li");
                builder.SetKey(node.Id);
                builder.AddAttribute(3, "class", selected ? "e-list-item e-active" : "e-list-item");
                builder.AddAttribute(4, "data-uid", node.Id);
                if (hasChildren)
                {
                    builder.OpenElement(5, "button");
                    builder.AddAttribute(6, "type", "button");
                    builder.AddAttribute(7, "class", isOpen ? "e-icons e-icon-collapsible" : "e-icons e-icon-expandable");
                    builder.AddAttribute(8, "onclick", EventCallback.Factory.Create(this, () => Toggle(node)));
                    builder.AddContent(9, isOpen ? "-" : "+");
                    builder.CloseElement();
                }
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "class", "e-list-text");
                builder.AddAttribute(12, "onclick", EventCallback.Factory.Create(this, () => Select(node)));
                builder.AddContent(13, node.Text);
                builder.CloseElement();
                if (isOpen) RenderLevel(builder, node.Id);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }
    }

    public class TreeViewFieldsSettings<TValue> : ComponentBase
    {
        [CascadingParameter] private SfTreeView<TValue> Tree { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string ParentID { get; set; }
        [Parameter] public string Text { get; set; }
        [Parameter] public string HasChildren { get; set; }
        [Parameter] public IEnumerable<TValue> DataSource { get; set; }

        private IEnumerable<TValue> shown;
        private bool registered;

        protected override void OnParametersSet()
        {
            if (Tree == null) return;
            Tree.Fields = this;
            if (!registered || !ReferenceEquals(shown, DataSource)) { registered = true; shown = DataSource; Tree.Refresh(); }
        }
    }

    public class TreeViewEvents<TValue> : ComponentBase
    {
        [CascadingParameter] private SfTreeView<TValue> Tree { get; set; }
        [Parameter] public EventCallback<NodeExpandEventArgs> NodeExpanding { get; set; }

        protected override void OnInitialized() { if (Tree != null) Tree.Events = this; }
    }
}
