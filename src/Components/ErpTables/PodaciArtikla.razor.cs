/*
 * Shows item data in a Syncfusion grid fed from an OData v4 endpoint, with the whole grid built in
 * C# render-tree code instead of Razor markup. OnInitializedAsync sets the endpoint from the
 * BasePath setting, then requests an access token and stores it in HeaderData. BuildRenderTree
 * passes that dictionary and URL to the data manager through BuildGridContent, and BuildColumns
 * turns ColumnFields into columns. The captured grid reference is what ToolbarClick uses to start
 * the Excel export.
 */
using B2BAdmin.Models;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.SignalR;
using Microsoft.JSInterop;
using Microsoft.PowerBI.Api.Models;
using Newtonsoft.Json;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Net.Http;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.ErpTables
{
    public class PodaciArtikla : ComponentBase
    {
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }//Token provider used to get API authorization Token       
        private string tokenString = ""; //Authorization Token value used to make http API calls.
        [Inject] private IStringLocalizer<Admin> Local { get; set; }//For obtaining localization elements
        [Inject] private IConfiguration Configuration { get; set; }//Used to get configuration values from appSettings.json
        SfGrid<Calculus_PodaciArtiklaModel> Grid;//SfGrid instance is used for handling its properties and methods
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>(); //For settings header data of grid
        public string ApiAddNewSettingsUrl { get; set; }

        //Fields shown as grid columns, in display order
        private static readonly string[] ColumnFields =
        {
            "ID", "Identifer", "Name", "Barcode", "MeasureUnit", "Package", "PackageMeasureUnit", "VAT",
            "Author", "NetWeight", "GrossWeight", "TransportWeight", "WeightMeasure", "Importer",
            "CountryOfOrigin", "CountryOfImport", "CatalogNumber", "Location", "WarrantyPeriod",
            "GroupID", "GroupIdentifer", "GroupName", "Varioation", "LifeTime", "OnAction",
            "ActionPriceList", "Description", "Volume", "VolumeUM", "Weight", "WeightUM", "Author"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            //Grid with paging, filtering, sorting and Excel export
            builder.OpenComponent<SfGrid<Calculus_PodaciArtiklaModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            // The first three entries of ColumnFields (ID, Identifer, Name) stay fixed during
            // sideways scrolling, so reordering ColumnFields changes which columns freeze.
            builder.AddAttribute(5, "FrozenColumns", 3d);
            builder.AddAttribute(6, "AllowResizing", true);
            builder.AddAttribute(7, "AllowReordering", true);
            builder.AddAttribute(8, "AllowSorting", true);
            builder.AddAttribute(9, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(10, "Width", "100%");
            builder.AddAttribute(11, "Height", "550");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildGridContent);
            // Grid is assigned only here, after the grid renders, so ToolbarClick would find Grid
            // null if it ran before the first render.
            builder.AddComponentReferenceCapture(13, reference => Grid = (SfGrid<Calculus_PodaciArtiklaModel>)reference);
            builder.CloseComponent();
            builder.AddMarkupContent(14, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridFilterSettings>(0);
            builder.AddAttribute(1, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(2);
            // true shows a page-size picker, and PageSize sets the 50 rows shown at first.
            builder.AddAttribute(3, "PageSizes", (object)true);
            builder.AddAttribute(4, "PageSize", 50);
            builder.CloseComponent();

            //Data source with authorization header
            builder.OpenComponent<SfDataManager>(5);
            // The same dictionary instance is passed on every render, so the Authorization entry
            // added in OnInitializedAsync goes into this object, not into a copy.
            builder.AddAttribute(6, "Headers", HeaderData);
            builder.AddAttribute(7, "Url", ApiAddNewSettingsUrl);
            // The ODataV4 adaptor has the grid send its paging, filtering and sorting to the
            // endpoint as OData v4 queries.
            builder.AddAttribute(8, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(9);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            foreach (string field in ColumnFields)
            {
                // Sequence numbers 0 to 4 belong to this code position, not to each loop pass,
                // which is how Blazor expects loops to number frames.
                builder.OpenComponent<GridColumn>(0);
                builder.AddAttribute(1, "Field", field);
                // The header shows the raw field name exactly as written in ColumnFields.
                builder.AddAttribute(2, "HeaderText", field);
                builder.AddAttribute(3, "ValidationRules", new ValidationRules { Required = true });
                builder.AddAttribute(4, "Width", "150");
                builder.CloseComponent();
            }
        }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            //For handling toolbar custom buttons functionalities
            if (args.Item.Id == "Grid_excelexport")
            {
                //For handling Excel export toolbar button click
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // The URL is set before the token await, so a render during the pending token request
            // already has the endpoint; BasePath is joined directly, so it needs a trailing "/" to
            // give ".../api/GetCalculusPodaciArtikla".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusPodaciArtikla";
            //Getting authorization token and setting header
            AccessTokenResult result = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;
            // If no token is granted, tokenString stays empty and no Authorization header is
            // added, so data requests carry no credentials.
            if (result.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // The header value is "bearer " plus the token; Dictionary.Add throws on a key
                // that already exists, so this can run only once per HeaderData instance.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
