/*
 * Renders a Blazor Syncfusion grid of Pantheon product rows that it loads from a web API.
 * OnInitializedAsync builds the API URL from configuration and puts a bearer token into
 * HeaderData, the dictionary the grid's data manager sends with its requests. BuildRenderTree
 * configures the grid and hands its child content to BuildGridContent, which wires up events,
 * filtering, paging and the data source, and then to BuildColumns. The Excel export button calls
 * back into the grid through the Grid reference captured during rendering.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public class Productdata : ComponentBase
    {
        /// <summary>
        /// Emitted as raw markup after the grid so that its header stays visible while the page
        /// scrolls.
        /// </summary>
        private const string StickyHeaderStyle =
            "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        /// <summary>
        /// Each tuple becomes one GridColumn in this order, and Field is matched to a model
        /// property by name; the first two entries, Id and Name, are the columns frozen by
        /// FrozenColumns.
        /// </summary>
        private static readonly (string Field, string HeaderText)[] Columns =
        {
            ("Id", "ID"),
            ("Name", "Name"),
            ("Ean", "Ean"),
            ("Barcode", "Barcode"),
            ("MeasureUnit", "MeasureUnit"),
            ("Description", "Description"),
            ("MasterProductId", "MasterProductId"),
            ("CategoryId", "CategoryId"),
            ("CategoryId2", "CategoryId2"),
            ("Vrsta", "Vrsta"),
            ("KolGrupno", "KolGrupno"),
            ("JmGrupno", "JmGrupno"),
        };

        /// <summary>
        /// Stays null until the grid has rendered and the reference capture assigns it;
        /// ToolbarClick relies on that.
        /// </summary>
        SfGrid<Pantheon_ProductdataModel> Grid;

        public string ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Pantheon_ProductdataModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowResizing", true);
            builder.AddAttribute(5, "AllowReordering", true);
            builder.AddAttribute(6, "AllowExcelExport", true);
            builder.AddAttribute(7, "FrozenColumns", (object)2d);
            builder.AddAttribute(8, "AllowSorting", true);
            // ToolbarClick recognises this button by the id Syncfusion builds from the grid ID
            // "Grid", so renaming the grid ID means changing that check too.
            builder.AddAttribute(9, "Toolbar", (object)new List<string>() { "ExcelExport" });
            builder.AddAttribute(10, "Width", "100%");
            builder.AddAttribute(11, "Height", "550");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildGridContent);
            builder.AddComponentReferenceCapture(13, value => Grid = (SfGrid<Pantheon_ProductdataModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(14, "\n\n");
            builder.AddMarkupContent(15, StickyHeaderStyle);
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEvents<Pantheon_ProductdataModel>>(0);
            builder.AddAttribute(1, "OnToolbarClick",
                EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ToolbarClick));
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(2);
            builder.AddAttribute(3, "Type", (object)FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(4);
            builder.AddAttribute(5, "PageSizes", (object)true);
            builder.AddAttribute(6, "PageSize", (object)50);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(7);
            // The dictionary is passed by reference, so the Authorization header added in
            // OnInitializedAsync reaches the data manager's requests.
            builder.AddAttribute(8, "Headers", (object)HeaderData);
            builder.AddAttribute(9, "Url", ApiAddNewSettingsUrl);
            // With WebApiAdaptor, the grid's paging, sorting and filtering are sent as query
            // parameters to Url, and the endpoint must answer in the shape this adaptor expects.
            builder.AddAttribute(10, "Adaptor", (object)Adaptors.WebApiAdaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            foreach (var column in Columns)
            {
                builder.OpenComponent<GridColumn>(0);
                builder.AddAttribute(1, "Field", column.Field);
                builder.AddAttribute(2, "HeaderText", column.HeaderText);
                builder.AddAttribute(3, "ValidationRules", (object)new ValidationRules { Required = true });
                builder.AddAttribute(4, "Width", "150");
                builder.CloseComponent();
            }
        }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Clicks on any other toolbar item are ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Plain concatenation, so BasePath must end with a slash; for example, a BasePath of
            // "/" gives "/api/GetPantheonProductData".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonProductData";

            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If no token is returned, no Authorization header is added and requests go out
            // without one.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Dictionary.Add throws on a duplicate key, and this is the only place the key is
                // added.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        string tokenString = "";
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();
    }
}
