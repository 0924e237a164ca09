/*
 * Shows a read-only, pageable, filterable and sortable grid of product price rows that the grid
 * fetches over OData V4 from a URL built from the BasePath configuration value. OnInitializedAsync
 * sets that URL before awaiting an access token, so the first render can already point the data
 * manager at the endpoint. Once a token arrives it is written into the same header dictionary the
 * data manager was given. The captured grid reference lets ToolbarClick start an Excel export.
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
    public class Productprice : ComponentBase
    {
        [Inject]
        IAccessTokenProvider TokenProvider { get; set; }
        
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        
        [Inject]
        private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }
        /// <summary>
        /// Raw access token text, left empty when no token could be obtained.
        /// </summary>
        private string tokenString = "";
        /// <summary>
        /// The one dictionary instance passed to the data manager on every render. It gets its
        /// Authorization entry only after the token request completes.
        /// </summary>
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it stays null until the grid has
        /// rendered once.
        /// </summary>
        private SfGrid<B2BAdmin.ViewModels.Pantheon_ProductpriceModel> Grid;

        /// <summary>
        /// Filled in OnInitializedAsync and read as the data manager's Url on each render.
        /// </summary>
        public string ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<B2BAdmin.ViewModels.Pantheon_ProductpriceModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowResizing", true);
            builder.AddAttribute(4, "AllowReordering", true);
            builder.AddAttribute(5, "AllowFiltering", true);
            builder.AddAttribute(6, "AllowExcelExport", true);
            builder.AddAttribute(7, "AllowSorting", true);
            // Only the built-in Excel export button is shown.
            builder.AddAttribute(8, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "Height", "550");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(12);
                gridContent.AddAttribute(13, "Type", (object)FilterType.Menu);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(14, "\n    ");
                gridContent.OpenComponent<GridPageSettings>(15);
                gridContent.AddAttribute(16, "PageSizes", (object)true);
                gridContent.AddAttribute(17, "PageSize", (object)50);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(18, "\n    ");
                // Rows are not held locally. This data manager queries ApiAddNewSettingsUrl with
                // the OData V4 adaptor and passes HeaderData as request headers.
                gridContent.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(19);
                gridContent.AddAttribute(20, "Headers", (object)HeaderData);
                gridContent.AddAttribute(21, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(22, "Adaptor", (object)Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(23, "\n    ");
                gridContent.OpenComponent<GridColumns>(24);
                gridContent.AddAttribute(25, "ChildContent", (RenderFragment)(columns =>
                {
                    // Each AddRequiredColumn call uses five sequence numbers, so callers step by
                    // six. For example, 26 opens the column, 27–30 are its attributes, 31 is the
                    // whitespace and the next column starts at 32.
                    AddRequiredColumn(columns, 26, "Id");
                    columns.AddMarkupContent(31, "\n        ");
                    AddRequiredColumn(columns, 32, "PriceGroupId");
                    columns.AddMarkupContent(37, "\n        ");
                    AddRequiredColumn(columns, 38, "CurrencyIso");
                    columns.AddMarkupContent(43, "\n        ");
                    AddRequiredColumn(columns, 44, "ProductId");
                    columns.AddMarkupContent(49, "\n        ");
                    AddRequiredColumn(columns, 50, "Price");
                }));
                gridContent.CloseComponent();
            }));
            // Sequence 55 comes right after the last column's 50–54, which keeps numbers unique
            // within the grid frame.
            builder.AddComponentReferenceCapture(55, value => Grid = (SfGrid<B2BAdmin.ViewModels.Pantheon_ProductpriceModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(56, "\n\n");
            builder.AddMarkupContent(57, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Adds a 150-wide column whose header text is the field name itself and that carries a
        /// Required validation rule. It consumes sequence numbers sequence through sequence+4.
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
            // The expected item id is the grid ID "Grid" joined by an underscore to the lower-case
            // item name, giving "Grid_excelexport".
            if (args.Item.Id == "Grid_" +"excelexport")
            {            
                Grid.ExcelExport();           
            }
        }

        protected async override Task OnInitializedAsync()
        {
            // BasePath is joined with no separator, so it must end with a slash for the API path
            // to form correctly.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonProductPrice";
            // Token
            var tokenResult = await this.TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If no token is available, HeaderData stays empty and the grid's requests go out
            // without an Authorization header.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Uses the bearer scheme prefix followed by the raw token value.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
 
        }
        
    }
    
}
