/*
 * Shows Calculus_DajUslovePlacanjaModel rows in a Syncfusion grid loaded through an OData v4 data
 * manager, with a toolbar button that exports the grid to Excel. OnInitializedAsync sets the
 * endpoint URL from configuration before BuildRenderTree wires it into the data manager. The grid
 * reference captured during rendering is what ToolbarClick uses to export, so the export works
 * only after the grid has rendered. Five columns are marked required, and a style block pins the
 * header while scrolling.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Syncfusion.Blazor.Data;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor;
using System.Collections.Generic;
using Syncfusion.Blazor.Grids;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Components.ErpTables
{
    public class DajUslovePlacanja : BaseGridComponent<Calculus_DajUslovePlacanjaModel>
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree; ToolbarClick relies on it being
        /// populated.
        /// </summary>
        private SfGrid<Calculus_DajUslovePlacanjaModel> cna;
        private const string StickyHeaderStyle = "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        public string ApiAddNewSettingsUrl { get; set; } 
        /// <summary>
        /// Wired through GridEvents to OnToolbarClick; clicks on any other toolbar item are
        /// ignored.
        /// </summary>
        public void ToolbarClick(ClickEventArgs args)
        {
            // Syncfusion builds toolbar item ids from the grid ID plus the lowercased item name,
            // so this match depends on the grid ID staying "Grid" and on the "ExcelExport" toolbar
            // entry.
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }
        protected override async Task OnInitializedAsync()
        {
            // If the base call yields, one render happens with a null URL before this assignment
            // and another after it.
            await base.OnInitializedAsync();
            // BasePath must end in a slash because nothing is inserted between the parts; a
            // missing key gives only the relative "api/..." path.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusDajUslovePlacanja";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Fixed sequence literals let the renderer diff frames across renders, so each
            // position keeps its number.
            builder.OpenComponent<SfGrid<Calculus_DajUslovePlacanjaModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            // Adds the built-in Excel export button, whose click ToolbarClick handles.
            builder.AddAttribute(8, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEvents<Calculus_DajUslovePlacanjaModel>>(11);
                // EventCallback.Factory with this as receiver makes the component re-render after
                // the handler runs.
                gridContent.AddAttribute(12, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(13);
                // Unlike DajAkcijskiPopust, the filter type is set here directly instead of coming
                // from the base class.
                gridContent.AddAttribute(14, "Type", FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(15);
                gridContent.AddAttribute(16, "PageSizes", DefaultPageSizes);
                gridContent.AddAttribute(17, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(18);
                gridContent.AddAttribute(19, "Headers", HeaderData);
                gridContent.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                // The OData v4 adaptor turns grid paging, filtering and sorting into query options
                // on the URL, with HeaderData sent as request headers.
                gridContent.AddAttribute(21, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(22);
                gridContent.AddAttribute(23, "ChildContent", (RenderFragment)(columns =>
                {
                    // Width strings are passed as given to GridColumn; the header text is the
                    // field name itself.
                    AddRequiredColumn(columns, "ClientIdentifier", "30");
                    AddRequiredColumn(columns, "Discount", "30");
                    AddRequiredColumn(columns, "GroupName", "20");
                    AddRequiredColumn(columns, "DueDate", "30");
                    AddRequiredColumn(columns, "SalesPriceGroupName", "20");
                }));
                gridContent.CloseComponent();
            }));
            // The capture has to come after every attribute and before CloseComponent; it is what
            // gives ToolbarClick the grid to export.
            builder.AddComponentReferenceCapture(24, grid => cna = (SfGrid<Calculus_DajUslovePlacanjaModel>)grid);
            builder.CloseComponent();
            builder.AddMarkupContent(25, StickyHeaderStyle);
        }

        /// <summary>
        /// Marks each column required for grid validation and reuses sequence numbers 0 to 4 on
        /// each call, like a loop body.
        /// </summary>
        private static void AddRequiredColumn(RenderTreeBuilder builder, string field, string width)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "HeaderText", field);
            builder.AddAttribute(3, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(4, "Width", width);
            builder.CloseComponent();
        }
    }
}
