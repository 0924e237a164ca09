/*
 * Shows a read-only, pageable, filterable and sortable grid of warehouse stock rows per product,
 * loaded over OData V4 from a URL built from the BasePath configuration value. OnInitializedAsync
 * builds that URL first and then awaits an access token, so the first render can already use the
 * endpoint. When a token arrives it goes into the same header dictionary the data manager holds.
 * The grid reference captured during rendering is what ToolbarClick uses to export to Excel.
 */
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public class Productstock : ComponentBase
    {
        [Inject]
        IAccessTokenProvider TokenProvider { get; set; }
        
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        
        [Inject]
        private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }
        /// <summary>
        /// Raw access token text, left empty when the provider returns no token.
        /// </summary>
        private string tokenString = "";
        /// <summary>
        /// Handed to the data manager as its Headers on every render. The token is added to this
        /// same instance after the request completes.
        /// </summary>
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        /// <summary>
        /// Assigned by the reference capture, so it is null before the first render finishes.
        /// </summary>
        private SfGrid<B2BAdmin.ViewModels.Pantheon_ProductstockModel> Grid;

        /// <summary>
        /// Endpoint assigned in OnInitializedAsync and used as the data manager's Url.
        /// </summary>
        public string ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<B2BAdmin.ViewModels.Pantheon_ProductstockModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowResizing", true);
            builder.AddAttribute(5, "AllowExcelExport", true);
            builder.AddAttribute(6, "AllowSorting", true);
            // The toolbar holds just the Excel export item.
            builder.AddAttribute(7, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(8, "Width", "100%");
            builder.AddAttribute(9, "Height", "550");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(11);
                gridContent.AddAttribute(12, "Type", (object)FilterType.Menu);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(13, "\n    ");
                gridContent.OpenComponent<GridPageSettings>(14);
                gridContent.AddAttribute(15, "PageSizes", (object)true);
                gridContent.AddAttribute(16, "PageSize", (object)50);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(17, "\n    ");
                // The grid pulls its pages remotely through this OData V4 data manager, sending
                // HeaderData with the requests.
                gridContent.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(18);
                gridContent.AddAttribute(19, "Headers", (object)HeaderData);
                gridContent.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(21, "Adaptor", (object)Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(22, "\n    ");
                gridContent.OpenComponent<GridColumns>(23);
                gridContent.AddAttribute(24, "ChildContent", (RenderFragment)(columns =>
                {
                    // Columns start six sequence numbers apart. For example, 25 opens WarehouseId,
                    // 26–29 are its attributes, 30 is the whitespace and ProductId begins at 31.
                    AddRequiredColumn(columns, 25, "WarehouseId");
                    columns.AddMarkupContent(30, "\n        ");
                    AddRequiredColumn(columns, 31, "ProductId");
                    columns.AddMarkupContent(36, "\n        ");
                    AddRequiredColumn(columns, 37, "Stock");
                    columns.AddMarkupContent(42, "\n        ");
                    AddRequiredColumn(columns, 43, "Available");
                }));
                gridContent.CloseComponent();
            }));
            // Sequence 48 follows Available's 43–47, so no number repeats within the grid frame.
            builder.AddComponentReferenceCapture(48, value => Grid = (SfGrid<B2BAdmin.ViewModels.Pantheon_ProductstockModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(49, "\n\n");
            builder.AddMarkupContent(50, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Builds one required, 150-wide column headed by its own field name, taking sequence
        /// through sequence+4.
        /// </summary>
        private static void AddRequiredColumn(RenderTreeBuilder builder, int sequence, string field)
        {
            builder.OpenComponent<GridColumn>(sequence);
            builder.AddAttribute(sequence + 1, "Field", field);
            builder.AddAttribute(sequence + 2, "HeaderText", field);
            builder.AddAttribute(sequence + 3, "ValidationRules", (object)new ValidationRules { Required = true });
            builder.AddAttribute(sequence + 4, "Width", "150");
            builder.CloseComponent();
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            // Matches the id formed from the grid ID "Grid" plus "_excelexport".
            if (args.Item.Id == "Grid_" +"excelexport")
            {            
                Grid.ExcelExport();           
            }
        }

        protected async override Task OnInitializedAsync()
        {
            // No separator is inserted, so BasePath needs a trailing slash.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonProductStock";
            // Token
            var tokenResult = await this.TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // Without a token, HeaderData stays empty and the grid's requests carry no
            // Authorization header.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // The header value is the bearer scheme followed by the token.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
 
        }
        
    }
    
}
