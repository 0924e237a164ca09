/*
 * Renders an editable grid of per-warehouse quantities for one sales item, placed inside a card
 * and built in code with a RenderTreeBuilder. BuildRenderTree lays out the card and the grid.
 * BuildGridContent adds event hooks, dialog editing, paging, a menu filter, a remote data manager
 * and the columns from BuildColumns, and BuildWarehouseEditor draws the warehouse field in the
 * edit dialog. OnInitializedAsync points the grid at the warehousesalesitem endpoint and adds
 * SalesItemId as a request header.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Components.SalesItems
{
    public class WarehouseSalesItemGrid : BaseGridComponent<WarehouseSalesItemModel>
    {
        /// <summary>
        /// Holds the rendered grid. It stays null until the reference capture in BuildRenderTree
        /// runs during rendering.
        /// </summary>
        private SfGrid<WarehouseSalesItemModel> grid;
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card mt-1");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            // The info panel content from BaseComponent is placed in the card body above the grid.
            builder.AddContent(8, BaseComponent.InfoPanelContent);

            builder.OpenComponent<SfGrid<WarehouseSalesItemModel>>(10);
            builder.AddAttribute(11, "ID", "Grid");
            // These toolbar items trigger the grid's built-in add, edit, delete, cancel and update
            // commands, which are enabled by the edit settings in BuildGridContent.
            builder.AddAttribute(12, "Toolbar", new List<string> { "Add", "Edit", "Delete", "Cancel", "Update" });
            builder.AddAttribute(13, "AllowSelection", true);
            builder.AddAttribute(14, "AllowPaging", true);
            builder.AddAttribute(15, "AllowFiltering", true);
            builder.AddAttribute(16, "AllowExcelExport", true);
            builder.AddAttribute(17, "AllowSorting", true);
            builder.AddAttribute(18, "Width", "100%");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)BuildGridContent);
            // Captures the rendered grid into this class's field grid so its members can act on it
            // after render.
            builder.AddComponentReferenceCapture(89, value => grid = (SfGrid<WarehouseSalesItemModel>)value);
            builder.CloseComponent();

            // The four CloseElement calls match the four nested divs opened above, and they must
            // come after the grid is closed.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEvents<WarehouseSalesItemModel>>(20);
            builder.AddAttribute(21, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(OnGridFail<WarehouseSalesItemModel>)));
            builder.AddAttribute(22, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<WarehouseSalesItemModel>>(this, new Action<ActionEventArgs<WarehouseSalesItemModel>>(OnGridSuccess<WarehouseSalesItemModel>)));
            builder.CloseComponent();

            builder.OpenComponent<GridEditSettings>(24);
            builder.AddAttribute(25, "AllowAdding", true);
            builder.AddAttribute(26, "AllowEditing", true);
            builder.AddAttribute(27, "AllowDeleting", true);
            builder.AddAttribute(28, "ShowDeleteConfirmDialog", true);
            // Dialog mode opens the add and edit forms in a popup, where the WarehouseUid column's
            // EditTemplate supplies the warehouse field. A delete first asks for confirmation.
            builder.AddAttribute(29, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(31);
            builder.AddAttribute(32, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(33, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(35);
            // The same HeaderData object is also passed to the combo box data manager in
            // BuildWarehouseEditor. As a result, the SalesItemId header added in
            // OnInitializedAsync goes with requests from both.
            builder.AddAttribute(36, "Headers", HeaderData);
            builder.AddAttribute(37, "Url", ApiUrl);
            builder.AddAttribute(38, "Adaptor", Adaptors.WebApiAdaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(40);
            // The menu filter type gives each column a filter popup in place of a filter bar row.
            builder.AddAttribute(41, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(43);
            builder.AddAttribute(44, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(45);
            builder.AddAttribute(46, "Field", nameof(WarehouseSalesItemModel.Uid));
            builder.AddAttribute(47, "HeaderText", "Id");
            // Hidden primary key. The grid uses Uid to identify rows for edits and deletes, and
            // BuildWarehouseEditor uses a null Uid to tell a new row from an existing one.
            builder.AddAttribute(48, "IsPrimaryKey", true);
            builder.AddAttribute(49, "Visible", false);
            builder.AddAttribute(50, "TextAlign", TextAlign.Right);
            builder.AddAttribute(51, "Width", "50");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(53);
            // This column has an empty header and zero width, so it takes no visible room in the
            // list. It still carries the required rule and the edit template for choosing a
            // warehouse in the dialog.
            builder.AddAttribute(54, "Field", nameof(WarehouseSalesItemModel.WarehouseUid));
            builder.AddAttribute(55, "HeaderText", "");
            builder.AddAttribute(56, "Width", "0");
            builder.AddAttribute(57, "ValidationRules", new ValidationRules { Required = true });
            // The template receives the edited row as an object and casts it to
            // WarehouseSalesItemModel before building the editor.
            builder.AddAttribute(58, "EditTemplate", (RenderFragment<object>)(context => editBuilder => BuildWarehouseEditor(editBuilder, context as WarehouseSalesItemModel)));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(79);
            builder.AddAttribute(80, "Field", nameof(WarehouseSalesItemModel.WarehouseName));
            // Header texts are looked up by key in the localized resources through Local.
            builder.AddAttribute(81, "HeaderText", (string)Local["SalesItemDetails_Warehouse_Name"]);
            builder.AddAttribute(82, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(84);
            builder.AddAttribute(85, "Field", nameof(WarehouseSalesItemModel.Quantity));
            builder.AddAttribute(86, "HeaderText", (string)Local["SalesItemDetails_Warehouse_Quantity"]);
            builder.AddAttribute(87, "Width", "30");
            builder.AddAttribute(88, "ValidationRules", new ValidationRules { Required = true });
            builder.CloseComponent();
        }

        private void BuildWarehouseEditor(RenderTreeBuilder builder, WarehouseSalesItemModel item)
        {
            // A null Uid marks a row being added, and only then can a warehouse be chosen. An
            // existing row shows its warehouse name as plain text, so its warehouse cannot be
            // changed.
            if (item.Uid == null)
            {
                builder.OpenComponent<SfComboBox<Guid?, WarehouseModel>>(59);
                builder.AddAttribute(60, "Placeholder", (string)Local["SalesItemDetails_Warehouse_Placeholder"]);
                builder.AddAttribute(61, "Value", item.WarehouseUid);
                // ValueChanged writes the selection straight into the row model. ValueExpression
                // names that same property so that validation can attach its messages to it.
                builder.AddAttribute(62, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, new Action<Guid?>(value => item.WarehouseUid = value)));
                builder.AddAttribute(63, "ValueExpression", (Expression<Func<Guid?>>)(() => item.WarehouseUid));
                builder.AddAttribute(64, "ChildContent", (RenderFragment)(comboBuilder =>
                {
                    comboBuilder.OpenComponent<SfDataManager>(65);
                    comboBuilder.AddAttribute(66, "Headers", HeaderData);
                    // Options load from ApiWarehousesUrl, which the parent supplies, and not from
                    // ApiUrl.
                    comboBuilder.AddAttribute(67, "Url", ApiWarehousesUrl);
                    comboBuilder.AddAttribute(68, "Adaptor", Adaptors.WebApiAdaptor);
                    comboBuilder.CloseComponent();

                    comboBuilder.OpenComponent<ComboBoxFieldSettings>(70);
                    // Each WarehouseModel shows its Name, and its Uid becomes the selected value
                    // stored in item.WarehouseUid.
                    comboBuilder.AddAttribute(71, "Text", "Name");
                    comboBuilder.AddAttribute(72, "Value", "Uid");
                    comboBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.OpenComponent<ValidationMessage<Guid?>>(74);
                // Validation messages for WarehouseUid appear beneath the combo box.
                builder.AddAttribute(75, "For", (Expression<Func<Guid?>>)(() => item.WarehouseUid));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(76, "span");
                builder.AddContent(77, item.WarehouseName);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Blazor sets parameters before OnInitializedAsync runs, so SalesItemId is already
        /// available when the header is added.
        /// </summary>
        [Parameter]
        public Guid SalesItemId { get; set; }
        [Parameter]
        public string ApiWarehousesUrl { get; set; }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // ApiUrl is assigned only after base initialization completes. BasePath is
            // concatenated as is, so it must end with a slash.
            ApiUrl = Configuration["BasePath"] + "api/warehousesalesitem";
            // The sales item id is sent as a header, not in the URL, so every request from the
            // grid's data manager names the current sales item.
            HeaderData.Add("SalesItemId", SalesItemId.ToString());
        }

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        IConfiguration Configuration { get; set; }
    }
}
