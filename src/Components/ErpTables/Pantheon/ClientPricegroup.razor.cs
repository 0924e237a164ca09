/*
 * Renders a paged, filterable, sortable Syncfusion grid of client price-group rows and loads them
 * from a configured API address through an OData V4 data manager, sending a bearer token when one
 * is available. OnInitializedAsync fills in the address and the header dictionary that
 * BuildRenderTree passes to the data manager. AddRequiredColumn emits every column the same way.
 * The grid reference captured during rendering lets ToolbarClick start the Excel export.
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
    public class ClientPricegroup : ComponentBase
    {
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Holds the raw access token and stays empty when no token could be obtained.
        /// </summary>
        private string tokenString= "";

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the grid has
        /// rendered once.
        /// </summary>
        private SfGrid<B2BAdmin.ViewModels.Pantheon_ClientPricegroupModel> Grid;

        /// <summary>
        /// The same dictionary instance goes to the data manager as its request headers;
        /// OnInitializedAsync adds the Authorization entry to it.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        public string ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<B2BAdmin.ViewModels.Pantheon_ClientPricegroupModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            // Three frozen columns keep ClientId, ProductId and CurrencyId in view while the other
            // columns scroll sideways.
            builder.AddAttribute(7, "FrozenColumns", 3d);
            builder.AddAttribute(8, "AllowSorting", true);
            // The grid gives this item an id made of its ID plus the item name, which ToolbarClick
            // compares against.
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
                // The URL is assigned before the first await in OnInitializedAsync, so it is
                // already set when Blazor renders while the token request is pending.
                content.AddAttribute(7, "Url", ApiAddNewSettingsUrl);
                content.AddAttribute(8, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                content.CloseComponent();
                content.OpenComponent<GridColumns>(9);
                content.AddAttribute(10, "ChildContent", (RenderFragment)(columns =>
                {
                    // The order of these calls sets the column order, and with it which three
                    // columns are frozen.
                    AddRequiredColumn(columns, "ClientId");
                    AddRequiredColumn(columns, "ProductId");
                    AddRequiredColumn(columns, "CurrencyId");
                    AddRequiredColumn(columns, "Price");
                    AddRequiredColumn(columns, "Rabat1");
                    AddRequiredColumn(columns, "Rabat2");
                    AddRequiredColumn(columns, "Rabat3");
                }));
                content.CloseComponent();
            }));
            // The cast is needed because the capture callback receives the reference as a plain
            // object.
            builder.AddComponentReferenceCapture(14, component => Grid = (SfGrid<B2BAdmin.ViewModels.Pantheon_ClientPricegroupModel>)component);
            builder.CloseComponent();
            // A style element applies to the whole page, so this sticky-header rule affects every
            // Syncfusion grid header shown, not just this one.
            builder.AddMarkupContent(15, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Each column gets its field name as header text, a fixed width of 150 and a validation
        /// rule that marks it as required.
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
            // The path is appended without a separator, so BasePath must end with a slash: "/"
            // gives "/api/GetPantheonClientPricegroup", and a missing key concatenates as empty,
            // which leaves the relative "api/GetPantheonClientPricegroup".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonClientPricegroup";

            AccessTokenResult tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;

            // When no token is available, the header is left out and requests go without
            // authorization.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Dictionary.Add throws on a duplicate key. Initialization runs once per component
                // instance, so the entry is added at most once.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

        }

    }
}
