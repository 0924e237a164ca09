/*
 * Renders a multi-select Syncfusion grid of sales items, loaded through OData V4 from the
 * configured BasePath plus "api/salesitemmodels", so a parent can pick items from it. Selection
 * persists across pages. Each select or deselect updates SelectedSalesItems and then invokes
 * SelectDeselectProduct, so the parent can react. GetSelectedItems replaces that list with the
 * grid's own selected records, and ClearSelectedItems empties both the list and the grid. Both use
 * the grid reference captured at render, so they reach the grid only after the first render.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.SalesItems
{
    public class SalesItemsPickerGrid : BaseGridComponent<SalesItemModel>
    {
        /// <summary>
        /// Filled by the reference capture after render; GetSelectedItems and ClearSelectedItems
        /// work through it.
        /// </summary>
        private SfGrid<SalesItemModel> cna;
        /// <summary>
        /// The row handlers keep this in step with the grid, and GetSelectedItems replaces it
        /// outright.
        /// </summary>
        public List<SalesItemModel> SelectedSalesItems = new List<SalesItemModel>();

        /// <summary>
        /// Invoked after every deselect and after every select that carries row data; it is not
        /// handed the row, so the parent reads the selection itself.
        /// </summary>
        [Parameter]
        public EventCallback<SalesItemModel> SelectDeselectProduct { get; set; }

        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<SalesItemModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            builder.AddAttribute(5, "AllowSelection", true);
            builder.AddAttribute(6, "Width", "100%");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // Multiple selection with PersistSelection keeps checked rows selected while the
                // user pages, which relies on the Uid primary key column.
                gridBuilder.OpenComponent<GridSelectionSettings>(8);
                gridBuilder.AddAttribute(9, "Type", SelectionType.Multiple);
                gridBuilder.AddAttribute(10, "PersistSelection", true);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEditSettings>(11);
                gridBuilder.AddAttribute(12, "AllowAdding", true);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridPageSettings>(13);
                gridBuilder.AddAttribute(14, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(15, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridFilterSettings>(16);
                // Filter type and page settings come from inherited defaults, so this grid matches
                // the other grids built on the same base.
                gridBuilder.AddAttribute(17, "Type", DefaultFilterMenu);
                gridBuilder.AddAttribute(18, "ShowFilterBarStatus", true);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<SalesItemModel>>(19);
                gridBuilder.AddAttribute(20, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<SalesItemModel>>(this, RowSelectHandler));
                gridBuilder.AddAttribute(21, "RowDeselected", EventCallback.Factory.Create<RowDeselectEventArgs<SalesItemModel>>(this, RowDeselectHandler));
                gridBuilder.AddAttribute(22, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<SalesItemModel>));
                gridBuilder.AddAttribute(23, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesItemModel>>(this, OnGridSuccess<SalesItemModel>));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<SfDataManager>(24);
                gridBuilder.AddAttribute(25, "Headers", HeaderData);
                gridBuilder.AddAttribute(26, "Url", ApiUrl);
                gridBuilder.AddAttribute(27, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(28);
                gridBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // Hidden Uid key column, used to identify rows and to keep persisted
                    // selection.
                    columnsBuilder.OpenComponent<GridColumn>(30);
                    columnsBuilder.AddAttribute(31, "Field", "Uid");
                    columnsBuilder.AddAttribute(32, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(33, "Visible", false);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(34);
                    // A checkbox column with no field gives each row its selection box.
                    columnsBuilder.AddAttribute(35, "Type", ColumnType.CheckBox);
                    columnsBuilder.AddAttribute(36, "Width", "3");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(37);
                    columnsBuilder.AddAttribute(38, "Field", "Identifier");
                    columnsBuilder.AddAttribute(39, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(40, "HeaderText", (string)Local["SalesItemList_Identifier"]);
                    columnsBuilder.AddAttribute(41, "Width", "10");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(42);
                    columnsBuilder.AddAttribute(43, "Field", "Name");
                    columnsBuilder.AddAttribute(44, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(45, "HeaderText", (string)Local["SalesItemList_ProductName"]);
                    columnsBuilder.AddAttribute(46, "Width", "25");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(47);
                    columnsBuilder.AddAttribute(48, "Field", "MasterName");
                    columnsBuilder.AddAttribute(49, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(50, "HeaderText", (string)Local["SalesItemList_MasterProductName"]);
                    columnsBuilder.AddAttribute(51, "Width", "15");
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(52, value => cna = (SfGrid<SalesItemModel>)value);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Runs after base initialization, so it replaces any ApiUrl set there. A BasePath of
            // "/admin/" gives "/admin/api/salesitemmodels", so the setting needs a trailing slash.
            // A missing key reads as null and leaves just "api/salesitemmodels".
            ApiUrl = Configuration["BasePath"] + "api/salesitemmodels";
        }

        public async Task RowSelectHandler(RowSelectEventArgs<SalesItemModel> args)
        {
            // Only a row that carries data is added and reported, but the re-render below happens
            // either way.
            if (args.Data != null)
            {
                this.SelectedSalesItems.Add(args.Data);

                await this.SelectDeselectProduct.InvokeAsync();
            }

            this.StateHasChanged();
        }

        public async Task RowDeselectHandler(RowDeselectEventArgs<SalesItemModel> args)
        {
            // List.Remove takes out the first entry equal to args.Data; if no entry matches, the
            // list is unchanged and the callback still fires.
            this.SelectedSalesItems.Remove(args.Data);

            await this.SelectDeselectProduct.InvokeAsync();

            // Re-renders so anything bound to SelectedSalesItems shows the change.
            this.StateHasChanged();
        }

        /// <summary>
        /// Get all selected Sales Items
        /// </summary>
        public async Task<List<SalesItemModel>> GetSelectedItems()
        {
            // Requires the captured grid; before the first render cna is null. With
            // PersistSelection the result can include rows from other pages.
            var records = await cna.GetSelectedRecords();
            // The grid's returned list becomes SelectedSalesItems itself, so later handler Adds
            // and Removes also change the list the caller received.
            return this.SelectedSalesItems = records;
        }

        public void ClearSelectedItems()
        {
            // The local list is emptied first, so it is cleared even when the grid has not
            // rendered yet.
            this.SelectedSalesItems.Clear();

            // Guards against calls made before the reference capture has run.
            if (this.cna != null)
            {
                this.cna.ClearSelection();
                // Refresh reloads the grid through its data manager after the selection has been
                // cleared.
                this.cna.Refresh();
            }
        }
    }
}
