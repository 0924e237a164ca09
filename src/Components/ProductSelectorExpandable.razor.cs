/*
 * Shows sales items in a Syncfusion grid loaded over OData, listing top-level items and, inside an
 * expandable detail row, a nested grid of each parent's child items, and reports checks and
 * unchecks to the parent component through ItemAdded and ItemRemoved. The render tree wires grid
 * events to the handlers below, and reference captures fill cna with the main grid and SubGrids
 * with each nested grid keyed by its parent's uid. After each bind, OnDataBound and OnSubDataBound
 * re-check rows whose uid appears in the salesItems parameter, so a selection held by the caller
 * is shown again after paging, filtering or expanding. OnSubRowDataBound and OnSubDataBound share
 * currentSubGridUid to learn which nested grid has just bound.
 */
using B2BAdmin.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Components
{

    public class ProductSelectorExpandable : BaseGridComponent<SalesItem>
    {
        /// <summary>
        /// Main (top-level) grid, set by the reference capture at the end of BuildRenderTree, so it
        /// is null until the first render has finished; SelectedItems, OnDataBound and Refresh all
        /// read it.
        /// </summary>
        private SfGrid<SalesItem> cna;
        [Parameter]
        public EventCallback<SalesItem> ItemAdded { get; set; }

        [Parameter]
        public EventCallback<SalesItem> ItemRemoved { get; set; }
        [Parameter]
        public ObservableCollection<SalesItem> salesItems { get; set; }

        public double[] TotalValue { get; set; }

        [Inject]
        private IJSRuntime jsRuntime { get; set; }

        [Inject]
        private LocalState localState { get; set; }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Maps a parent item's uid to the nested grid shown in its detail row. OnDataBound adds a
        /// null placeholder for each parent with children, and the capture in the detail template
        /// replaces it with the real grid once that row is expanded and rendered. Lookups use the
        /// indexer, so a uid must already be a key or a KeyNotFoundException is thrown.
        /// </summary>
        public System.Collections.Generic.Dictionary<Guid, SfGrid<SalesItem>> SubGrids { get; set; } = new();

        /// <summary>
        /// Selected records of the main grid, read by blocking on the task from GetSelectedRecords;
        /// the header-checkbox branches of OnRowSelected and OnRowDeselecting use it to get the
        /// whole set at once.
        /// </summary>
        public List<SalesItem> SelectedItems => cna.GetSelectedRecords().Result;

        public Dictionary<Guid, double> SelectedSubRowIndexes { get; set; } = new Dictionary<Guid, double>();

        public string SelectedValue;

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diffing can match frames between
        /// renders; they must stay unique and in order within each builder when elements are added
        /// or moved.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rows carrying the e-nodetail class, added by OnRowDataBound to items without
            // children, get an expand cell that ignores clicks and whose arrow icon is hidden.
            builder.AddMarkupContent(0, "<style type=\"text/css\" class=\"cssStyles\">\n\n    .e-row.e-nodetail .e-detailrowcollapse {\n        pointer-events: none;\n    }\n\n        .e-row.e-nodetail .e-detailrowcollapse .e-dtdiagonalright {\n            display: none;\n        }\n</style>\n\n\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "card");
            builder.AddMarkupContent(3, "<div class=\"card-header\"><h4 class=\"card-title\">Artikli za popust</h4></div>\n\n    ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "table-response");

            builder.OpenComponent<SfGrid<SalesItem>>(10);
            builder.AddAttribute(11, "ID", "Grid");
            // Only items with no master are listed at the top level; their children are loaded
            // separately by the detail template's own query.
            builder.AddAttribute(12, "Query", new Query().Where("master_sales_item_uid", "equal", null, false, false));
            builder.AddAttribute(13, "AllowSelection", true);
            builder.AddAttribute(14, "AllowPaging", true);
            builder.AddAttribute(15, "AllowFiltering", true);
            builder.AddAttribute(16, "AllowExcelExport", true);
            builder.AddAttribute(17, "AllowSorting", true);
            builder.AddAttribute(18, "Toolbar", (object)new List<string> { "Cancel", "Update", "ExcelExport" });
            builder.AddAttribute(19, "Width", "100%");
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridSelectionSettings>(21);
                // Multiple selection lets the checkbox column and header checkbox select many
                // rows, which the header-checkbox branches of the handlers rely on.
                gridContent.AddAttribute(22, "Type", SelectionType.Multiple);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(23, "\n                    ");

                gridContent.OpenComponent<GridPageSettings>(24);
                gridContent.AddAttribute(25, "PageSizes", (object)DefaultPageSizes);
                gridContent.AddAttribute(26, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(27, "\n\n                    ");

                gridContent.OpenComponent<GridEvents<SalesItem>>(28);
                // DataBound re-applies the caller's selection after each load; RowDataBound marks
                // childless rows, and the selection events forward changes to ItemAdded and
                // ItemRemoved.
                gridContent.AddAttribute(29, "DataBound", EventCallback.Factory.Create<object>(this, OnDataBound));
                gridContent.AddAttribute(30, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<SalesItem>>(this, OnRowSelected));
                gridContent.AddAttribute(31, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesItem>>(this, new Action<ActionEventArgs<SalesItem>>(OnGridSuccess<SalesItem>)));
                gridContent.AddAttribute(32, "RowDeselecting", EventCallback.Factory.Create<RowDeselectEventArgs<SalesItem>>(this, OnRowDeselecting));
                gridContent.AddAttribute(33, "RowDataBound", EventCallback.Factory.Create<RowDataBoundEventArgs<SalesItem>>(this, OnRowDataBound));
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(34, "\n\n                    ");

                gridContent.OpenComponent<GridFilterSettings>(35);
                gridContent.AddAttribute(36, "Type", FilterType.FilterBar);
                gridContent.AddAttribute(37, "Mode", FilterBarMode.Immediate);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(38, "\n\n                    ");

                gridContent.OpenComponent<SfDataManager>(39);
                gridContent.AddAttribute(40, "Headers", HeaderData);
                gridContent.AddAttribute(41, "Url", ApiUrl);
                gridContent.AddAttribute(42, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(43, "\n\n                    ");

                gridContent.OpenComponent<GridTemplates>(44);
                // Runs per expanded row; context is the parent row's record, and nothing is
                // rendered for items whose has_children is false.
                gridContent.AddAttribute(45, "DetailTemplate", (RenderFragment<object>)(context => detailBuilder =>
                {
                    var salesItem = context as SalesItem;
                    if (salesItem.has_children)
                    {
                        detailBuilder.OpenComponent<SfGrid<SalesItem>>(46);
                        // Loads only the children of this parent by matching master_sales_item_uid
                        // to the parent's uid, so every row of the nested grid carries the
                        // parent's uid, which OnSubRowSelected and OnSubRowDataBound depend on.
                        detailBuilder.AddAttribute(47, "Query", new Query().Where("master_sales_item_uid", "equal", salesItem.uid, false, false));
                        detailBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(subGridContent =>
                        {
                            subGridContent.OpenComponent<SfDataManager>(49);
                            subGridContent.AddAttribute(50, "Url", ApiUrl);
                            subGridContent.AddAttribute(51, "Adaptor", Adaptors.ODataV4Adaptor);
                            subGridContent.CloseComponent();
                            subGridContent.AddMarkupContent(52, "\n\n                                        ");

                            subGridContent.OpenComponent<GridEvents<SalesItem>>(53);
                            subGridContent.AddAttribute(54, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesItem>>(this, new Action<ActionEventArgs<SalesItem>>(OnGridSuccess<SalesItem>)));
                            // The nested grid gets its own handlers because its selection and
                            // re-selection must target this grid rather than cna.
                            subGridContent.AddAttribute(55, "DataBound", EventCallback.Factory.Create<object>(this, OnSubDataBound));
                            subGridContent.AddAttribute(56, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<SalesItem>>(this, OnSubRowSelected));
                            subGridContent.AddAttribute(57, "RowDeselecting", EventCallback.Factory.Create<RowDeselectEventArgs<SalesItem>>(this, OnSubRowDeselecting));
                            subGridContent.AddAttribute(58, "RowDataBound", EventCallback.Factory.Create<RowDataBoundEventArgs<SalesItem>>(this, OnSubRowDataBound));
                            subGridContent.CloseComponent();
                            subGridContent.AddMarkupContent(59, "\n\n                                        ");

                            subGridContent.OpenComponent<GridColumns>(60);
                            subGridContent.AddAttribute(61, "ChildContent", (RenderFragment)(subColumns =>
                            {
                                subColumns.OpenComponent<GridColumn>(62);
                                subColumns.AddAttribute(63, "Type", ColumnType.CheckBox);
                                subColumns.AddAttribute(64, "Width", "50");
                                subColumns.CloseComponent();
                                subColumns.AddMarkupContent(65, "\n                                            ");

                                subColumns.OpenComponent<GridColumn>(66);
                                subColumns.AddAttribute(67, "Field", "uid");
                                subColumns.AddAttribute(68, "IsPrimaryKey", true);
                                subColumns.AddAttribute(69, "Visible", false);
                                subColumns.AddAttribute(70, "TextAlign", TextAlign.Right);
                                subColumns.CloseComponent();
                                subColumns.AddMarkupContent(71, "\n                                            ");

                                subColumns.OpenComponent<GridColumn>(72);
                                subColumns.AddAttribute(73, "Field", "name");
                                subColumns.AddAttribute(74, "HeaderText", "Artikl");
                                subColumns.AddAttribute(75, "Width", "50");
                                subColumns.CloseComponent();
                                subColumns.AddMarkupContent(76, "\n                                            ");

                                subColumns.OpenComponent<GridColumn>(77);
                                subColumns.AddAttribute(78, "Field", "identifier");
                                subColumns.AddAttribute(79, "HeaderText", "Šifra");
                                subColumns.AddAttribute(80, "Width", "20");
                                subColumns.CloseComponent();
                                subColumns.AddMarkupContent(81, "-->\n                                            ");

                                subColumns.OpenComponent<GridColumn>(82);
                                subColumns.AddAttribute(83, "Field", "default_group_name");
                                subColumns.AddAttribute(84, "HeaderText", "Grupa");
                                subColumns.AddAttribute(85, "ValidationRules", new ValidationRules { Required = false });
                                subColumns.AddAttribute(86, "Width", "40");
                                subColumns.CloseComponent();
                            }));
                            subGridContent.CloseComponent();
                        }));
                        // Keyed by the parent's uid, overwriting the null placeholder from
                        // OnDataBound; each re-render assigns the key again, so the entry follows
                        // the current grid instance.
                        detailBuilder.AddComponentReferenceCapture(87, value => SubGrids[salesItem.uid] = (SfGrid<SalesItem>)value);
                        detailBuilder.CloseComponent();
                    }
                }));
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(88, "\n\n                    ");

                gridContent.OpenComponent<GridColumns>(89);
                gridContent.AddAttribute(90, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(91);
                    columns.AddAttribute(92, "Type", ColumnType.CheckBox);
                    columns.AddAttribute(93, "Width", "50");
                    columns.CloseComponent();
                    columns.AddMarkupContent(94, "\n                        ");

                    columns.OpenComponent<GridColumn>(95);
                    columns.AddAttribute(96, "Field", "uid");
                    columns.AddAttribute(97, "HeaderText", "SalesItemId");
                    columns.AddAttribute(98, "IsPrimaryKey", true);
                    columns.AddAttribute(99, "Visible", false);
                    columns.AddAttribute(100, "TextAlign", TextAlign.Right);
                    columns.CloseComponent();
                    columns.AddMarkupContent(101, "\n                        ");

                    columns.OpenComponent<GridColumn>(102);
                    columns.AddAttribute(103, "Field", "name");
                    columns.AddAttribute(104, "HeaderText", "Artikl");
                    columns.AddAttribute(105, "Width", "50");
                    columns.CloseComponent();
                    columns.AddMarkupContent(106, "\n                        ");

                    columns.OpenComponent<GridColumn>(107);
                    columns.AddAttribute(108, "Field", "identifier");
                    columns.AddAttribute(109, "HeaderText", "Šifra");
                    columns.AddAttribute(110, "Width", "20");
                    columns.CloseComponent();
                    columns.AddMarkupContent(111, "\n                        ");

                    columns.OpenComponent<GridColumn>(112);
                    columns.AddAttribute(113, "Field", "default_group_name");
                    columns.AddAttribute(114, "HeaderText", "Grupa");
                    columns.AddAttribute(115, "ValidationRules", new ValidationRules { Required = false });
                    columns.AddAttribute(116, "Width", "40");
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Assigns cna after the grid component is created; code that reads cna before then
            // would see null.
            builder.AddComponentReferenceCapture(117, value => cna = (SfGrid<SalesItem>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The base initialization runs first, then ApiUrl is built by plain concatenation, so
        /// BasePath must end with a slash: for example a BasePath of "app/" gives
        /// "app/api/salesitem".
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            ApiUrl = Configuration["BasePath"] + "api/salesitem";
        }


        /// <summary>
        /// With the header checkbox, every record in the current page of that parent's nested grid
        /// is raised through ItemAdded, including rows already checked, so the handler must accept
        /// items it already holds. The nested grid is found through the clicked data's
        /// master_sales_item_uid, which the child query guarantees is set. A single-row check
        /// raises just that row.
        /// </summary>
        public async Task OnSubRowSelected(RowSelectEventArgs<SalesItem> args)
        {
            if (args.IsHeaderCheckboxClicked)
            {
                var items = await SubGrids[args.Data.master_sales_item_uid.Value].GetCurrentViewRecords();
                foreach (var item in items)
                {
                    await ItemAdded.InvokeAsync(item);
                }
            }
            else
            {
                var item = args.Data;
                
                await ItemAdded.InvokeAsync(item);
            }
            StateHasChanged();
        }

        /// <summary>
        /// With the header checkbox, all records selected in the main grid are raised through
        /// ItemAdded, not only the newly checked ones, so repeated items reach the handler; a
        /// single check raises only the clicked row.
        /// </summary>
        public async Task OnRowSelected(RowSelectEventArgs<SalesItem> args)
        {
            if (args.IsHeaderCheckboxClicked)
            {
                var items = SelectedItems;
                foreach (var item in items)
                {
                    await ItemAdded.InvokeAsync(item);
                }
            }
            else
            {
                var item = args.Data;
                await ItemAdded.InvokeAsync(item);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Runs before the row is unchecked and raises ItemRemoved for the row in the event data;
        /// the header checkbox of a nested grid has no separate branch here.
        /// </summary>
        public async Task OnSubRowDeselecting(RowDeselectEventArgs<SalesItem> args)
        {
            var item = args.Data;

            await ItemRemoved.InvokeAsync(item);

            StateHasChanged();
        }

        /// <summary>
        /// The deselecting event fires before the selection changes, so with the header checkbox
        /// SelectedItems still holds every row about to be unchecked, and each is raised through
        /// ItemRemoved.
        /// </summary>
        public async Task OnRowDeselecting(RowDeselectEventArgs<SalesItem> args)
        {
            if (args.IsHeaderCheckboxClicked)
            {
                var items = SelectedItems;
                foreach (var item in items)
                {
                    await ItemRemoved.InvokeAsync(item);
                }
            }
            else
            {
                var item = args.Data;
                await ItemRemoved.InvokeAsync(item);
            }
            StateHasChanged();
        }

        /// <summary>
        /// The class added here is what the style block at the top matches to disable and hide the
        /// expand control for items without children.
        /// </summary>
        public void OnRowDataBound(RowDataBoundEventArgs<SalesItem> args)
        {
            if (!args.Data.has_children)
            {
                args.Row.AddClass(new string[] { "e-nodetail" });
            }
        }

        /// <summary>
        /// Shared between the two nested-grid handlers below: each row bound in a nested grid
        /// stores its parent's uid, and the next nested DataBound reads and clears it. A nested
        /// grid with no rows binds no row, so the value stays null and nothing is selected.
        /// </summary>
        Guid? currentSubGridUid;
        public void OnSubRowDataBound(RowDataBoundEventArgs<SalesItem> args)
        {
            var item = args.Data;

            currentSubGridUid = item.master_sales_item_uid;
        }
        /// <summary>
        /// Finds the nested grid by the uid left by OnSubRowDataBound, then marks the page
        /// positions of records also in salesItems. For example, a page of [A, B, C] with A and C
        /// in salesItems gives indexes [0, 2], which SelectRows checks. The field is cleared
        /// afterwards so a later bind of another grid starts fresh.
        /// </summary>
        public async Task OnSubDataBound()
        {
            if (currentSubGridUid.HasValue)
            {
                var subgrid = SubGrids[currentSubGridUid.Value];

                var currentViewRecords = await subgrid.GetCurrentViewRecords();
                var index = 0;
                var selectedIndexes = new List<double>();

                foreach (var si in currentViewRecords)
                {
                    // Compares by uid rather than by reference because the records on the page are
                    // new objects loaded from the server, while salesItems holds the caller's own
                    // instances.
                    if (salesItems.Any(x => x.uid == si.uid))
                    {
                        selectedIndexes.Add(index);
                    }
                    index += 1;
                }

                await subgrid.SelectRows(selectedIndexes.ToArray());
            }
            currentSubGridUid = null;
        }

        /// <summary>
        /// Same re-selection as OnSubDataBound but over the main grid's current page, so indexes
        /// are page positions, not positions in the whole result set.
        /// </summary>
        public async Task OnDataBound()
        {
            var gridRecords = await cna.GetCurrentViewRecords();

            var index = 0;
            var selectedIndexes = new List<double>();

            foreach (var si in gridRecords)
            {
                if (salesItems.Any(x => x.uid == si.uid))
                {
                    selectedIndexes.Add(index);
                }
                // The ContainsKey check keeps Add from throwing when a parent shows up again on a
                // later bind; the null entry is later replaced by the detail template's capture.
                if (si.has_children && !SubGrids.ContainsKey(si.uid))
                {
                    SubGrids.Add(si.uid, null);
                }

                index += 1;
            }

            // Called even when no index matched, passing an empty array.
            await cna.SelectRows(selectedIndexes.ToArray());
        }

        /// <summary>
        /// Reloads the main grid from the data source, which raises DataBound again and so
        /// re-applies the selection from salesItems.
        /// </summary>
        public void Refresh()
        {
            cna.Refresh();
        }
    }
}
