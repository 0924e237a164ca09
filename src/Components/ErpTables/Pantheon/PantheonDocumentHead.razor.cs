/*
 * Shows Pantheon document header rows in a Syncfusion grid that loads its data from an OData v4
 * endpoint. The component tree is built by hand: BuildRenderTree creates the grid,
 * BuildGridContent adds events, filter and paging settings and the data manager, and BuildColumns
 * adds one column per Columns entry. OnInitializedAsync sets the endpoint URL and, when a token is
 * obtained, puts a bearer Authorization header into HeaderData, the dictionary the data manager
 * sends. The captured grid reference lets the toolbar handler start an Excel export.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public class PantheonDocumentHead : ComponentBase
    {
        private SfGrid<Pantheon_PantheonDokumentiHeadModel> Grid;
        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Each tuple becomes one column whose field name is also its header text. Order here is
        /// display order.
        /// </summary>
        private static readonly (string Field, string Width)[] Columns =
        {
            ("Id", "70"),
            ("Doc", "150"),
            ("ClientId", "150"),
            ("Type", "150"),
            ("ClientGoodReceiver", "150"),
            ("Discount", "150"),
            ("DocumentDate", "150"),
            ("DocumentDueDate", "150"),
            ("VAT", "150"),
            ("DocumentName", "150"),
            ("SalesPerson", "150"),
            ("Value", "150"),
            ("ValueVat", "150"),
            ("WarehouseId", "15")
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Pantheon_PantheonDokumentiHeadModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowResizing", true);
            builder.AddAttribute(5, "AllowReordering", true);
            builder.AddAttribute(6, "AllowExcelExport", true);
            // Passed as a double. A value of 3 pins the first three Columns entries: Id, Doc and
            // ClientId.
            builder.AddAttribute(7, "FrozenColumns", 3d);
            builder.AddAttribute(8, "AllowSorting", true);
            builder.AddAttribute(9, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(10, "Width", "100%");
            builder.AddAttribute(11, "Height", "550");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildGridContent);
            // Grid is assigned only after the grid renders. ToolbarClick relies on it, which holds
            // because clicks come from that rendered grid.
            builder.AddComponentReferenceCapture(13, value => Grid = (SfGrid<Pantheon_PantheonDokumentiHeadModel>)value);
            builder.CloseComponent();
            // Keeps the grid header visible while the page scrolls, offset below the top menu.
            builder.AddMarkupContent(14, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEvents<Pantheon_PantheonDokumentiHeadModel>>(0);
            builder.AddAttribute(1, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(2);
            builder.AddAttribute(3, "Type", FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(4);
            builder.AddAttribute(5, "PageSizes", true);
            builder.AddAttribute(6, "PageSize", 50);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(7);
            // This is the same dictionary instance that OnInitializedAsync fills. The header added
            // after the token await therefore lands in the object the data manager already holds.
            builder.AddAttribute(8, "Headers", HeaderData);
            // Assigned before the first await in OnInitializedAsync, so it is already set when the
            // first render reads it.
            builder.AddAttribute(9, "Url", ApiAddNewSettingsUrl);
            builder.AddAttribute(10, "Adaptor", Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            foreach (var (field, width) in Columns)
            {
                // Gives each loop pass its own sequence scope, so the fixed numbers 1 to 5 can
                // repeat for every column without clashing.
                builder.OpenRegion(0);
                builder.OpenComponent<GridColumn>(1);
                builder.AddAttribute(2, "Field", field);
                builder.AddAttribute(3, "HeaderText", field);
                builder.AddAttribute(4, "ValidationRules", new ValidationRules { Required = true });
                builder.AddAttribute(5, "Width", width);
                builder.CloseComponent();
                builder.CloseRegion();
            }
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            // Syncfusion builds toolbar item ids from the grid ID set above plus the item name. If
            // the grid ID changes, this string must change with it.
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }
         [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        protected async override Task OnInitializedAsync()
        {
            // No separator is added here, so BasePath must end with a slash for the path to join
            // correctly.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonDokumentiHead";
            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;

            // If no token is obtained, no Authorization header is added and requests go out
            // without one.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
