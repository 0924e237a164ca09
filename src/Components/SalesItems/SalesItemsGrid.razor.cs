/*
 * Renders a paged, sortable, filterable and Excel-exportable Syncfusion grid of sales items, built
 * in code with RenderTreeBuilder instead of Razor markup. Rows are fetched through an OData v4
 * data manager from the inherited ApiUrl and HeaderData. Column headers are localized. The
 * IsActive column's filter popup hosts a dropdown whose selection goes through the
 * ItemActiveFilterValue setter into ApplyFilters. ApplyFilters applies or clears column filters on
 * the grid reference captured during rendering. A per-row link column navigates to a details route
 * prepared in OnInitializedAsync.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using B2BAdmin.ViewModels;
using System;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Blazored.SessionStorage;
using Blazored.LocalStorage;
using System.IO;
using System.Linq.Expressions;
using Microsoft.AspNetCore.SignalR.Client;
using System.ComponentModel.DataAnnotations;
using System.Web;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace B2BAdmin50.Components.SalesItems
{
    public class SalesItemsGrid : BaseGridComponent<SalesItemModel>
    {
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it stays null until the grid
        /// has rendered once, and ApplyFilters relies on it.
        /// </summary>
        private SfGrid<SalesItemModel> GridRef;
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Relative route prefix set in OnInitializedAsync, so NavigationManager resolves it
        /// against the app's base URI.
        /// </summary>
        private string SalesItemDetailsUrl { get; set; } = "";

        /// <summary>
        /// Built by plain string concatenation, so the configured BasePath must end with a slash
        /// for the path segment to join correctly.
        /// </summary>
        public string ApiMeasuresUrl { get; set; }

        /// <summary>
        /// Sequence numbers are constant literals because Blazor's diffing matches frames by them.
        /// All attributes must be added right after OpenComponent and before the reference capture.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<SalesItemModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowSelection", false);
            builder.AddAttribute(3, "AllowPaging", true);
            builder.AddAttribute(4, "AllowFiltering", true);
            builder.AddAttribute(5, "AllowExcelExport", true);
            builder.AddAttribute(6, "AllowSorting", true);
            builder.AddAttribute(7, "Width", "100%");
            // Child content is a separate fragment whose builder starts its own sequence numbering
            // at 0.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildGridContent);
            builder.AddComponentReferenceCapture(9, grid => GridRef = (SfGrid<SalesItemModel>)grid);
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(0);
            // The cast to object selects the object overload of AddAttribute so the collection is
            // passed as-is.
            builder.AddAttribute(1, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(2, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<SalesItemModel>>(3);
            // Passing this as the receiver makes the component handle the callback and re-render
            // after it runs.
            builder.AddAttribute(4, "OnActionFailure",
                EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(ActionFailure)));
            builder.AddAttribute(5, "OnActionComplete",
                EventCallback.Factory.Create<ActionEventArgs<SalesItemModel>>(this, new Action<ActionEventArgs<SalesItemModel>>(OnGridSuccess<SalesItemModel>)));
            builder.CloseComponent();

            // With the OData v4 adaptor, the grid's paging, sorting and filtering become OData
            // query options on requests to ApiUrl, sent with the HeaderData headers.
            builder.OpenComponent<SfDataManager>(6);
            builder.AddAttribute(7, "Headers", HeaderData);
            builder.AddAttribute(8, "Url", ApiUrl);
            builder.AddAttribute(9, "Adaptor", Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(10);
            // Menu filtering shows a popup per column, which is where the FilterTemplate fragments
            // below appear.
            builder.AddAttribute(11, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "Uid");
            builder.AddAttribute(2, "HeaderText", Local["SalesItemList_SalesItemId"].Value);
            // Hidden key column, so the grid identifies rows by Uid without showing it.
            builder.AddAttribute(3, "IsPrimaryKey", true);
            builder.AddAttribute(4, "Visible", false);
            builder.AddAttribute(5, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(6, "Width", "50");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(7);
            builder.AddAttribute(8, "Field", "Identifier");
            builder.AddAttribute(9, "HeaderText", Local["SalesItemList_Identifier"].Value);
            builder.AddAttribute(10, "Width", "20");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(11);
            builder.AddAttribute(12, "Field", "Name");
            builder.AddAttribute(13, "HeaderText", Local["SalesItemList_ProductName"].Value);
            builder.AddAttribute(14, "Width", "50");
            builder.AddAttribute(15, "Type", Syncfusion.Blazor.Grids.ColumnType.String);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(16);
            builder.AddAttribute(17, "Field", "MasterName");
            builder.AddAttribute(18, "HeaderText", Local["SalesItemList_MasterProductName"].Value);
            builder.AddAttribute(19, "Width", "50");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(20);
            builder.AddAttribute(21, "Field", "GroupName");
            builder.AddAttribute(22, "HeaderText", Local["SalesItemList_GroupName"].Value);
            builder.AddAttribute(23, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(24);
            builder.AddAttribute(25, "Field", "AuthorName");
            builder.AddAttribute(26, "HeaderText", Local["SalesItemList_AuthorName"].Value);
            builder.AddAttribute(27, "Width", "30");
            builder.CloseComponent();

            // Hidden column kept in the grid so ApplyFilters can filter on MeasureUnitUid even
            // though users never see it.
            builder.OpenComponent<GridColumn>(28);
            builder.AddAttribute(29, "Field", "MeasureUnitUid");
            builder.AddAttribute(30, "Width", "0");
            builder.AddAttribute(31, "Visible", false);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(32);
            builder.AddAttribute(33, "Field", "MeasureUnitName");
            builder.AddAttribute(34, "HeaderText", Local["SalesItemList_MeasureUnit"].Value);
            builder.AddAttribute(35, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(36);
            builder.AddAttribute(37, "Field", "IsActive");
            builder.AddAttribute(38, "HeaderText", Local["SalesItemList_IsActive"].Value);
            builder.AddAttribute(39, "DisplayAsCheckBox", true);
            builder.AddAttribute(40, "Type", Syncfusion.Blazor.Grids.ColumnType.Boolean);
            builder.AddAttribute(41, "Width", "20");
            // The template ignores its context and always renders the active-state dropdown from
            // BuildActiveFilter.
            builder.AddAttribute(42, "FilterTemplate", (RenderFragment<object>)(context => BuildActiveFilter));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(43);
            builder.AddAttribute(44, "Width", "10");
            // Context is the row's data item. The href does nothing by itself, so the click
            // handler alone performs navigation using that row's Name and Uid.
            builder.AddAttribute(45, "Template", (RenderFragment<object>)(context => linkBuilder =>
            {
                var item = context as SalesItemModel;
                linkBuilder.OpenComponent<NavLink>(0);
                linkBuilder.AddAttribute(1, "href", "javascript: void(0);");
                linkBuilder.AddAttribute(2, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(e => GoToLink(item.Name, item.Uid))));
                linkBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(iconBuilder =>
                    iconBuilder.AddMarkupContent(0, "<i class=\"bx bx-dots-horizontal\"></i>")));
                linkBuilder.CloseComponent();
            }));
            // Empty filter template, so the action column shows no filter control in its menu.
            builder.AddAttribute(46, "FilterTemplate", (RenderFragment<object>)(context => emptyBuilder => { }));
            builder.CloseComponent();
        }

        private void BuildActiveFilter(RenderTreeBuilder builder)
        {
            // The dropdown needs a ValueExpression alongside Value and ValueChanged, the same trio
            // that @bind-Value would generate.
            Expression<Func<int>> valueExpression = () => ItemActiveFilterValue;

            builder.OpenComponent<SfDropDownList<int, BoolFilterValue>>(0);
            builder.AddAttribute(1, "Placeholder", "");
            builder.AddAttribute(2, "DataSource", (IEnumerable<BoolFilterValue>)boolFilterValues);
            builder.AddAttribute(3, "Value", ItemActiveFilterValue);
            // Writing through the property rather than the field means each selection immediately
            // re-runs ApplyFilters.
            builder.AddAttribute(4, "ValueChanged",
                EventCallback.Factory.Create<int>(this, new Action<int>(value => ItemActiveFilterValue = value)));
            builder.AddAttribute(5, "ValueExpression", valueExpression);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<DropDownListFieldSettings>(0);
                // Maps BoolFilterValue.Id to the selected int value and BoolFilterValue.Text to
                // the displayed label.
                fieldsBuilder.AddAttribute(1, "Value", "Id");
                fieldsBuilder.AddAttribute(2, "Text", "Text");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Inherited initialization runs first, then the details route and the measure-units
        /// endpoint are set.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            SalesItemDetailsUrl = "salesitemdetails";

            ApiMeasuresUrl = Configuration["BasePath"] + "api/measureunit";
        }

        /// <summary>
        /// For example, name "Red Pen" becomes "salesitemdetails/Red+Pen/{uid}", since
        /// HttpUtility.UrlEncode turns spaces into '+'. Passing false navigates inside the app
        /// without forcing a full page reload.
        /// </summary>
        protected void GoToLink(string name, Guid uid)
        {
            var encodedName = HttpUtility.UrlEncode(name);

            var salesItemlink = $"{SalesItemDetailsUrl}/{encodedName}/{uid}";

            NavigationManager.NavigateTo(salesItemlink, false);
        }

        /// <summary>
        /// Setting this re-runs ApplyFilters. Null or Guid.Empty removes the measure-unit filter
        /// instead of applying one.
        /// </summary>
        private Guid? selectedMeasureUnitId;
        private Guid? SelectedMeasureUnitId
        {
            get => selectedMeasureUnitId;
            set
            {
                selectedMeasureUnitId = value;
                ApplyFilters();
            }
        }

        private string selectedProductName = "";
        /// <summary>
        /// Unlike the other two filter properties, this setter does not reapply filters.
        /// </summary>
        private string SelectedProductName
        {
            get => selectedProductName;
            set => selectedProductName = value;
        }

        /// <summary>
        /// Read by ApplyFilters as 0 = no active-state filter, 1 = active items only, 2 = inactive
        /// items only.
        /// </summary>
        private int itemActiveFilterValue = 0;

        private int ItemActiveFilterValue
        {
            get => itemActiveFilterValue;
            set
            {
                itemActiveFilterValue = value;
                ApplyFilters();
            }
        }

        /// <summary>
        /// Rebuilds both filters from the backing fields on every call, so changing one selection
        /// reapplies the other. Columns that should be unfiltered are collected and cleared in a
        /// single ClearFiltering call. A value outside 0–2 leaves the IsActive filter as it already
        /// was.
        /// </summary>
        private void ApplyFilters()
        {
            List<string> removeFilters = new List<string>();

            switch (itemActiveFilterValue)
            {
                case 1:
                    GridRef.FilterByColumn("IsActive", "equal", true);
                    break;
                case 2:
                    GridRef.FilterByColumn("IsActive", "equal", false);
                    break;
                case 0:
                    removeFilters.Add("IsActive");
                    break;
            }

            // For example, with value 1 and no unit selected, this filters IsActive equal true and
            // then clears only MeasureUnitUid.
            if (selectedMeasureUnitId.HasValue && selectedMeasureUnitId.Value != Guid.Empty)
                GridRef.FilterByColumn("MeasureUnitUid", "equal", selectedMeasureUnitId.Value);
            else
                removeFilters.Add("MeasureUnitUid");

            // ClearFiltering is called only when at least one column needs clearing.
            if (removeFilters.Count > 0)
                GridRef.ClearFiltering(removeFilters);
        }
    }
}
