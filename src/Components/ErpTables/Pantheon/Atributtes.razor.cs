/*
 * Renders a paged, filterable, sortable Syncfusion grid of Pantheon_AtributtesModel rows, loaded
 * remotely by an SfDataManager with the OData v4 adaptor. OnInitializedAsync builds the endpoint
 * from the BasePath configuration value and requests an access token. It puts that token as a
 * bearer Authorization header into HeaderData, the dictionary the render tree hands to the data
 * manager. The three columns come from one helper that emits a required column headed by its field
 * name, and a style block keeps the grid header stuck below the top navigation.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public class Atributtes : ComponentBase
    {

        /// <summary>
        /// Supplies the token that OnInitializedAsync turns into the Authorization header.
        /// </summary>
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        /// <summary>
        /// OData endpoint for the grid; OnInitializedAsync assigns it before its first await, so it
        /// is already set when the grid first renders.
        /// </summary>
        public string ApiAddNewSettingsUrl { get; set; }


        /// <summary>
        /// Filled by the reference capture in BuildRenderTree and used by ToolbarClick; it is null
        /// until the grid has rendered.
        /// </summary>
        private SfGrid<Pantheon_AtributtesModel> Grid;
        private string tokenString = "";
        /// <summary>
        /// Given to the data manager as request headers; it stays empty when no token could be
        /// obtained.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        /// <summary>
        /// Sequence numbers are fixed literals that must stay unique and unchanged between renders
        /// so Blazor can diff them; inside the columns they jump because each AddRequiredColumn
        /// call uses five numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Pantheon_AtributtesModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            builder.AddAttribute(8, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "Height", "550");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(12);
                gridContent.AddAttribute(13, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(14, "\n    ");
                gridContent.OpenComponent<GridPageSettings>(15);
                // True shows the pager's page-size dropdown with its default choices, while
                // PageSize sets 50 rows per page initially.
                gridContent.AddAttribute(16, "PageSizes", (object)true);
                gridContent.AddAttribute(17, "PageSize", 50);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(18, "\n    ");
                gridContent.OpenComponent<SfDataManager>(19);
                gridContent.AddAttribute(20, "Headers", HeaderData);
                gridContent.AddAttribute(21, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(22, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(23, "\n    ");
                gridContent.OpenComponent<GridColumns>(24);
                gridContent.AddAttribute(25, "ChildContent", (RenderFragment)(columns =>
                {
                    // ProductId uses 26 to 30, so the markup takes 31; AttributeValue uses 38 to
                    // 42, leaving 43 for the reference capture.
                    AddRequiredColumn(columns, 26, "ProductId", "150");
                    columns.AddMarkupContent(31, "\n        ");
                    AddRequiredColumn(columns, 32, "AttributeName", "150");
                    columns.AddMarkupContent(37, "\n        ");
                    AddRequiredColumn(columns, 38, "AttributeValue", "150");
                }));
                gridContent.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(43, value => Grid = (SfGrid<Pantheon_AtributtesModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(44, "\n\n");
            builder.AddMarkupContent(45, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Uses sequence through sequence + 4, for example 26 to 30, so callers must leave a gap of
        /// five; the field name doubles as header text and every column is marked required for
        /// validation.
        /// </summary>
        private static void AddRequiredColumn(RenderTreeBuilder builder, int sequence, string field, string width)
        {
            builder.OpenComponent<GridColumn>(sequence);
            builder.AddAttribute(sequence + 1, "Field", field);
            builder.AddAttribute(sequence + 2, "HeaderText", field);
            builder.AddAttribute(sequence + 3, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(sequence + 4, "Width", width);
            builder.CloseComponent();
        }

        /// <summary>
        /// Starts an Excel export when the clicked item is the export button; the compared id joins
        /// the grid ID "Grid" with the item name, so changing the ID attribute means changing this
        /// string.
        /// </summary>
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonAtributtes";
            
            // If TryGetToken fails, no Authorization header is added and the data manager calls
            // the endpoint without one.
            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;
            if (tokenResult.TryGetToken(out var token))
            {
                 tokenString = token.Value;
                 // Dictionary.Add throws on a duplicate key; this runs once per component
                 // instance, as OnInitializedAsync does.
                 HeaderData.Add("Authorization", "bearer " + tokenString);
            }

        }
    }

}
