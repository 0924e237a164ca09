/*
 * A hand-written Blazor component that shows InFormo_KomitentCeneModel rows in a Syncfusion grid,
 * loaded from an OData v4 endpoint under the configured BasePath. OnInitializedAsync builds the
 * endpoint URL and puts a bearer token into HeaderData. The render methods pass both to the grid's
 * SfDataManager and add paging, menu filtering and Excel export. Rendering captures the grid
 * instance into Grid, which ToolbarClick then uses to run the export.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public class KomitentCene: ComponentBase
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the grid has
        /// rendered once.
        /// </summary>
        private SfGrid<InFormo_KomitentCeneModel> Grid;

        /// <summary>
        /// Each entry is used as both the bound field and the header text, and the array order sets
        /// the column order.
        /// </summary>
        private static readonly string[] GridFields = new[]
        {
            "KomSifra",
            "GrupaSifra",
            "GrupaNaziv",
            "Cena",
            "CenaBodovi",
            "CenaSaRabatom",
            "DanaValute",
            "OdDatuma",
            "RabatAkcijski",
            "RabatOsnovni",
            "RobaNaziv",
            "RobaNazivKodKom",
            "RobaSifra",
            "RobaSifraKodKom"
        };

        /// <summary>
        /// Emitted as raw markup after the grid so the header row stays pinned below the top menu
        /// while the page scrolls.
        /// </summary>
        private const string HeaderStyle =
            "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        public string ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals because Blazor's diffing matches frames by them;
            // they must not be computed at run time.
            builder.OpenComponent<SfGrid<InFormo_KomitentCeneModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            // The toolbar item id is built from this item and the grid ID "Grid", which is what
            // ToolbarClick compares against; renaming either one stops the export.
            builder.AddAttribute(8, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "Height", "550");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildGridContent);
            builder.AddComponentReferenceCapture(12, value => Grid = (SfGrid<InFormo_KomitentCeneModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\n\n");
            builder.AddMarkupContent(14, HeaderStyle);
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEvents<InFormo_KomitentCeneModel>>(0);
            builder.AddAttribute(1, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(2);
            builder.AddAttribute(3, "Type", FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(4);
            builder.AddAttribute(5, "PageSizes", (object)true);
            builder.AddAttribute(6, "PageSize", 50);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(7);
            // The same dictionary instance that OnInitializedAsync fills, so the data manager
            // sends the Authorization header with its requests.
            builder.AddAttribute(8, "Headers", HeaderData);
            // Null until OnInitializedAsync assigns the endpoint.
            builder.AddAttribute(9, "Url", ApiAddNewSettingsUrl);
            builder.AddAttribute(10, "Adaptor", Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            // Each iteration reuses sequences 0–4, so Blazor diffs the columns by position.
            foreach (var field in GridFields)
            {
                builder.OpenComponent<GridColumn>(0);
                builder.AddAttribute(1, "Field", field);
                builder.AddAttribute(2, "HeaderText", field);
                // Every column gets the same Required rule.
                builder.AddAttribute(3, "ValidationRules", new ValidationRules { Required = true });
                builder.AddAttribute(4, "Width", "150");
                builder.CloseComponent();
            }
        }

        //dodao da mogu unutar grida da snimam u excel
        public void ToolbarClick(ClickEventArgs args)
        {
            // Clicks on any other toolbar item are ignored.
            if (args.Item.Id == "Grid_excelexport")
                this.Grid.ExcelExport();
        }

        /// <summary>
        /// Supplies the access token that OnInitializedAsync puts into HeaderData.
        /// </summary>
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
         
        [Inject]
        private IConfiguration Configuration { get; set; }

        private string tokenString = "";
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        protected override async Task OnInitializedAsync()
        {
                // The two parts are joined directly, so BasePath must end in "/": a BasePath of
                // ".../" gives ".../api/GetInFormoKomitentCene".
                ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoKomitentCene";

                //ovdje se salje token od logiranog win korisnika na servis koji je prikacio BearerTokenija u Program.cs
                var tokenResult = await this.TokenProvider.RequestAccessToken();
                tokenString = string.Empty;
                AccessToken accessToken;
                // If no token can be obtained, HeaderData stays empty and the grid's requests
                // carry no Authorization header.
                if (tokenResult.TryGetToken(out accessToken))
                {
                    tokenString = accessToken.Value;
                    // The header value is the "bearer" scheme followed by a space and the raw
                    // token.
                    HeaderData.Add("Authorization", "bearer " + tokenString);
                }
        }
    }
}
