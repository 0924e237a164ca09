/*
 * Renders a paged, filterable, sortable Syncfusion grid of client rebate rows and loads them over
 * OData V4 from a configured API address, adding a bearer token header when a token can be
 * obtained. OnInitializedAsync builds the address and fills the header dictionary, and
 * BuildRenderTree hands both to the data manager. Every column is created by AddRequiredColumn.
 * ToolbarClick uses the grid reference captured at render time to export to Excel.
 */
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Data;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Blazored.LocalStorage;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public class ClientRabate : ComponentBase
    {
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Keeps the token text and remains empty if the token request does not yield a token.
        /// </summary>
        private string tokenString= "";

        /// <summary>
        /// Null until the reference capture runs during the first render of the grid.
        /// </summary>
        private SfGrid<B2BAdmin.ViewModels.Pantheon_ClientRabateModel> Grid;

        /// <summary>
        /// Passed as-is to the data manager as its request headers, so the Authorization entry
        /// added in OnInitializedAsync lands in this same dictionary.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        public string ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<B2BAdmin.ViewModels.Pantheon_ClientRabateModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowResizing", true);
            builder.AddAttribute(5, "AllowReordering", true);
            builder.AddAttribute(6, "AllowExcelExport", true);
            // With three frozen columns, ClientId, CategoryId and Type stay fixed during
            // horizontal scrolling.
            builder.AddAttribute(7, "FrozenColumns", 3d);
            builder.AddAttribute(8, "AllowSorting", true);
            // The export item's id is the grid ID joined with the item name, which is the value
            // ToolbarClick checks.
            builder.AddAttribute(9, "Toolbar", new List<string>() { "ExcelExport" });
            builder.AddAttribute(10, "Width", "100%");
            builder.AddAttribute(11, "Height", "550");
            builder.AddAttribute(12, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<GridFilterSettings>(0);
                content.AddAttribute(1, "Type", FilterType.Menu);
                content.CloseComponent();
                content.OpenComponent<GridPageSettings>(2);
                content.AddAttribute(3, "PageSizes", true);
                content.AddAttribute(4, "PageSize", 50);
                content.CloseComponent();
                content.OpenComponent<SfDataManager>(5);
                content.AddAttribute(6, "Headers", HeaderData);
                // OnInitializedAsync sets this address before awaiting the token, so it is
                // available to the render that happens while that await is pending.
                content.AddAttribute(7, "Url", ApiAddNewSettingsUrl);
                content.AddAttribute(8, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                content.CloseComponent();
                content.OpenComponent<GridColumns>(9);
                content.AddAttribute(10, "ChildContent", (RenderFragment)(columns =>
                {
                    // Call order decides the column order and therefore which three columns are
                    // frozen.
                    AddRequiredColumn(columns, "ClientId");
                    AddRequiredColumn(columns, "CategoryId");
                    AddRequiredColumn(columns, "Type");
                    AddRequiredColumn(columns, "Anrebate");
                    AddRequiredColumn(columns, "Anrebate2");
                    AddRequiredColumn(columns, "Anrebate3");
                }));
                content.CloseComponent();
            }));
            // The captured object is cast to the typed grid so that ExcelExport can be called on
            // it later.
            builder.AddComponentReferenceCapture(14, component => Grid = (SfGrid<B2BAdmin.ViewModels.Pantheon_ClientRabateModel>)component);
            builder.CloseComponent();
            // Because the style element is page-wide, the sticky header applies to all Syncfusion
            // grids on the page.
            builder.AddMarkupContent(15, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Sets header text equal to the field name, a width of 150 and a required validation rule
        /// for each column.
        /// </summary>
        private static void AddRequiredColumn(RenderTreeBuilder builder, string field)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "HeaderText", field);
            builder.AddAttribute(3, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(4, "Width", "150");
            builder.CloseComponent();
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport") //Id is combination of Grid's ID and itemname
            {
                this.Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // There is no separator between BasePath and the path: a BasePath of "/" yields
            // "/api/GetPantheonClientRabate", and a missing setting concatenates as empty and
            // gives "api/GetPantheonClientRabate".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonClientRabate";

            AccessTokenResult tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;

            // If no token is returned, no header is added and the data requests carry no
            // authorization.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Add would throw for an existing key. This runs once per instance, so the entry
                // is only ever added once.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

        }

    }
}
