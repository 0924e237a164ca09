/*
 * Shows InFormo_RobaStanjeModel rows in a Syncfusion grid with paging, menu filtering, sorting,
 * resizing, reordering and Excel export, and fetches the data through an OData v4 data manager
 * from the configured base path. OnInitializedAsync sets the endpoint URL and then awaits an
 * access token, which it adds to HeaderData as a bearer Authorization header. BuildRenderTree
 * hands both to the data manager. ToolbarClick exports through the grid reference captured during
 * rendering.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using B2BAdmin.Models;
using B2BAdmin50.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public class RobaStanje : ComponentBase
    {
        /// <summary>
        /// The order of these names sets the column order. Each name serves as both the bound field
        /// and the header text, so it must equal a property name in the returned OData rows.
        /// </summary>
        private static readonly string[] ColumnFields =
        {
            "RobaSifra", "Kolicina", "Rezervisano", "LokacijaSifra", "LokacijaNaziv"
        };

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree; it stays null before the first
        /// render.
        /// </summary>
        private SfGrid<InFormo_RobaStanjeModel> Grid;
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        private string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// The sequence numbers must remain literal constants for Blazor's render diffing. The loop
        /// below reuses 23 to 27 for every column, which is permitted.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<InFormo_RobaStanjeModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            builder.AddAttribute(8, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "Height", "550");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<GridFilterSettings>(12);
                grid.AddAttribute(13, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                grid.CloseComponent();

                grid.OpenComponent<GridPageSettings>(14);
                // true shows a page-size selector in the pager, and 50 is the initial number of
                // rows per page.
                grid.AddAttribute(15, "PageSizes", (object)true);
                grid.AddAttribute(16, "PageSize", 50);
                grid.CloseComponent();

                grid.OpenComponent<SfDataManager>(17);
                // This is the dictionary instance that OnInitializedAsync mutates, so the bearer
                // header added after the token arrives is visible here on later renders.
                grid.AddAttribute(18, "Headers", HeaderData);
                grid.AddAttribute(19, "Url", ApiAddNewSettingsUrl);
                grid.AddAttribute(20, "Adaptor", Adaptors.ODataV4Adaptor);
                grid.CloseComponent();

                grid.OpenComponent<GridColumns>(21);
                grid.AddAttribute(22, "ChildContent", (RenderFragment)(columns =>
                {
                    foreach (var field in ColumnFields)
                    {
                        columns.OpenComponent<GridColumn>(23);
                        columns.AddAttribute(24, "Field", field);
                        columns.AddAttribute(25, "HeaderText", field);
                        // Every column is marked as required in the grid's validation rules.
                        columns.AddAttribute(26, "ValidationRules", new ValidationRules { Required = true });
                        columns.AddAttribute(27, "Width", "150");
                        columns.CloseComponent();
                    }
                }));
                grid.CloseComponent();
            }));
            // Captures the rendered grid into Grid, which ToolbarClick needs for ExcelExport.
            builder.AddComponentReferenceCapture(28, reference => Grid = (SfGrid<InFormo_RobaStanjeModel>)reference);
            builder.CloseComponent();

            // Placed after the grid as a sibling element; it pins the grid header under the top
            // menu while the page scrolls.
            builder.AddMarkupContent(29, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            // This string depends on the grid ID "Grid" assigned in BuildRenderTree, so the two
            // must change together.
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }
        protected override async Task OnInitializedAsync()
        {
            // Assigned before the await so the first render already has the URL. The concatenation
            // adds no slash, so a BasePath that ends in "/" yields ".../api/GetInFormoRobaStanje".
            this.ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoRobaStanje";

            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If the token cannot be obtained, HeaderData stays empty and the grid's requests go
            // out unauthenticated.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Add throws on a duplicate key, so this relies on OnInitializedAsync running only
                // once for this instance.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
