// Stand-in for the Syncfusion.Blazor.Grids child components: columns, settings, events and templates the grid reads.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.Grids
{
    internal interface IGridParent
    {
        void AddColumn(GridColumn column);
        void RemoveColumn(GridColumn column);
        void AddSortColumn(GridSortColumn column);
        GridPageSettings PageSettings { set; }
        GridFilterSettings FilterSettings { set; }
        GridEditSettings EditSettings { set; }
        GridSelectionSettings SelectionSettings { set; }
        GridTemplates Templates { set; }
        object Events { set; }
    }

    public abstract class GridChild : ComponentBase
    {
        [CascadingParameter] internal IGridParent Grid { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    public class GridColumns : GridChild { }
    /// <summary>
    /// Takes no parameters in this stub, so sort options that Syncfusion's sort settings accept,
    /// such as AllowUnsort, cannot be set here; Blazor throws when markup passes a parameter that a
    /// component does not declare.
    /// </summary>
    public class GridSortSettings : GridChild { }
    public class GridSortColumns : GridChild { }

    public class GridColumn : GridChild, IDisposable
    {
        [Parameter] public string Field { get; set; }
        [Parameter] public string HeaderText { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public bool IsPrimaryKey { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public ValidationRules ValidationRules { get; set; }
        [Parameter] public TextAlign TextAlign { get; set; }
        [Parameter] public ColumnType Type { get; set; }
        [Parameter] public string Format { get; set; }
        [Parameter] public bool DisplayAsCheckBox { get; set; }
        /// <summary>
        /// This stub's enum has no DefaultEdit member, so an unset EditType comes out as
        /// BooleanEdit, its first member, whereas in Syncfusion an unset EditType is DefaultEdit.
        /// </summary>
        [Parameter] public EditType EditType { get; set; }
        [Parameter] public bool AllowEditing { get; set; } = true;
        [Parameter] public bool AllowAdding { get; set; } = true;
        [Parameter] public bool AllowFiltering { get; set; } = true;
        [Parameter] public bool IsFrozen { get; set; }
        [Parameter] public object DefaultValue { get; set; }
        [Parameter] public FilterSettings FilterSettings { get; set; }
        [Parameter] public RenderFragment<object> Template { get; set; }
        [Parameter] public RenderFragment<object> EditTemplate { get; set; }
        [Parameter] public RenderFragment<object> FilterTemplate { get; set; }

        internal List<GridCommandColumn> Commands { get; } = new List<GridCommandColumn>();
        private bool? lastVisible;

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // Keep a Visible set at runtime (ShowColumns, column chooser) until the parent passes a new value.
            bool current = Visible;
            parameters.SetParameterProperties(this);
            if (parameters.TryGetValue<bool>(nameof(Visible), out var v))
            {
                if (lastVisible == v) Visible = current;
                lastVisible = v;
            }
            return base.SetParametersAsync(ParameterView.Empty);
        }

        protected override void OnInitialized() => Grid?.AddColumn(this);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<GridColumn>>(0);
            builder.AddComponentParameter(1, "Value", this);
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", ChildContent);
            builder.CloseComponent();
        }

        public void Dispose() => Grid?.RemoveColumn(this);
    }

    public class GridCommandColumns : GridChild { }

    public class GridCommandColumn : ComponentBase
    {
        [CascadingParameter] private GridColumn Column { get; set; }
        [Parameter] public CommandButtonType Type { get; set; }
        [Parameter] public CommandButtonOptions ButtonOption { get; set; }
        protected override void OnInitialized() => Column?.Commands.Add(this);
    }

    public class GridPageSettings : GridChild
    {
        [Parameter] public int PageSize { get; set; } = 12;
        [Parameter] public object PageSizes { get; set; }
        protected override void OnInitialized() => Grid.PageSettings = this;
    }

    public class GridFilterSettings : GridChild
    {
        /// <summary>
        /// An unset Type is Menu in this stub, the enum's first member, whereas Syncfusion's filter
        /// settings default to the filter bar.
        /// </summary>
        [Parameter] public FilterType Type { get; set; }
        [Parameter] public FilterBarMode Mode { get; set; }
        [Parameter] public bool ShowFilterBarStatus { get; set; }
        protected override void OnInitialized() => Grid.FilterSettings = this;
    }

    public class GridEditSettings : GridChild
    {
        [Parameter] public bool AllowAdding { get; set; }
        [Parameter] public bool AllowEditing { get; set; }
        [Parameter] public bool AllowDeleting { get; set; }
        [Parameter] public bool ShowDeleteConfirmDialog { get; set; }
        [Parameter] public EditMode Mode { get; set; }
        [Parameter] public RenderFragment<object> Template { get; set; }
        protected override void OnInitialized() => Grid.EditSettings = this;
    }

    public class GridSelectionSettings : GridChild
    {
        [Parameter] public SelectionType Type { get; set; }
        [Parameter] public bool PersistSelection { get; set; }
        protected override void OnInitialized() => Grid.SelectionSettings = this;
    }

    public class GridTemplates : GridChild
    {
        [Parameter] public RenderFragment<object> RowTemplate { get; set; }
        [Parameter] public RenderFragment<object> DetailTemplate { get; set; }
        protected override void OnInitialized() => Grid.Templates = this;
    }

    public class GridSortColumn : GridChild
    {
        [Parameter] public string Field { get; set; }
        [Parameter] public SortDirection Direction { get; set; }
        protected override void OnInitialized() => Grid.AddSortColumn(this);
    }

    public class GridEvents<TValue> : GridChild
    {
        [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionBegin { get; set; }
        [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionComplete { get; set; }
        [Parameter] public EventCallback<FailureEventArgs> OnActionFailure { get; set; }
        [Parameter] public EventCallback<ClickEventArgs> OnToolbarClick { get; set; }
        [Parameter] public EventCallback<RowSelectEventArgs<TValue>> RowSelected { get; set; }
        [Parameter] public EventCallback<RowDeselectEventArgs<TValue>> RowDeselecting { get; set; }
        [Parameter] public EventCallback<RowDeselectEventArgs<TValue>> RowDeselected { get; set; }
        [Parameter] public EventCallback<RowDataBoundEventArgs<TValue>> RowDataBound { get; set; }
        [Parameter] public EventCallback<object> DataBound { get; set; }
        [Parameter] public EventCallback<CommandClickEventArgs<TValue>> CommandClicked { get; set; }
        [Parameter] public EventCallback<ColumnChooserEventArgs> BeforeOpenColumnChooser { get; set; }
        protected override void OnInitialized() => Grid.Events = this;
    }
}
