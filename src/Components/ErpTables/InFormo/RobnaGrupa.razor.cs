/*
 * Shows a paged, filterable, sortable grid of InFormo_RobnaGrupaModel rows, loaded by a Syncfusion
 * data manager through the OData v4 adaptor from the configured base path plus
 * api/GetInFormoRobnaGrupa. OnInitializedAsync sets that URL and puts a bearer token into
 * HeaderData, and the render tree passes both to the data manager. BuildRenderTree also captures
 * the grid instance into Grid, which ToolbarClick needs to start an Excel export. After the grid
 * it writes a style block that keeps the grid header stuck below the top menu.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using B2BAdmin.ViewModels;
using B2BAdmin.Models;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System.Collections;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.PowerBI.Api.Models;
using System.Security.Claims;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public class RobnaGrupa : ComponentBase
    {
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Each name is both the bound model field and the header text, so it must match the
        /// property names the endpoint returns. The array order is the column order, and the first
        /// three entries are the frozen ones.
        /// </summary>
        private static readonly string[] ColumnFields =
        {
            "id", "sifra", "naziv", "opis", "pripada", "poreklo", "IdVlasnika", "R", "M", "POPUST"
        };

        /// <summary>
        /// Raw markup written after the grid. The 56px offset keeps the sticky header just under a
        /// top bar of that height, and z-index 1 lifts it above the scrolling rows.
        /// </summary>
        private const string StickyHeaderStyle =
            "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        SfGrid<InFormo_RobnaGrupaModel> Grid;//ovo je najbolje pri vrhu, da se vidi koji je adresat komande prozora
        string tokenString = "";
        /// <summary>
        /// Syncfusion raises this for every toolbar item, and only the export button's id passes
        /// the check. With ID set to "Grid", the matched id is "Grid_excelexport". Grid is filled
        /// by the reference capture during rendering, so it is already set when a click arrives
        /// from that grid.
        /// </summary>
        public void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == Grid.ID + "_excelexport") //dohvatanje id-ova i poziv exel exporta
            {
                Grid.ExcelExport();
            }
        }

        /// <summary>
        /// Passed to SfDataManager as its Headers. If no token is obtained it stays empty, and
        /// requests go out without an Authorization header.
        /// </summary>
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        protected override async Task OnInitializedAsync()
        {
            // Set before the first await, because Blazor can render while the token request is
            // still pending and the render tree reads this URL. No slash is inserted, so BasePath
            // "/app/" gives "/app/api/GetInFormoRobnaGrupa".
            ApiAddNewSettingsUrl = $"{Configuration["BasePath"]}api/GetInFormoRobnaGrupa";

            var accessToken = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // OnInitializedAsync runs once per component instance, so this Add does not meet a
            // duplicate key. When TryGetToken returns false, nothing is added and tokenString
            // stays empty.
            if (accessToken.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<InFormo_RobnaGrupaModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            // Keeps id, sifra and naziv, the first three entries of ColumnFields, fixed while the
            // other columns scroll horizontally. The count is boxed as a double.
            builder.AddAttribute(5, "FrozenColumns", (object)3d);
            builder.AddAttribute(6, "AllowResizing", true);
            builder.AddAttribute(7, "AllowReordering", true);
            builder.AddAttribute(8, "AllowSorting", true);
            builder.AddAttribute(9, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(10, "Width", "100%");
            builder.AddAttribute(11, "Height", "550");
            // Nested grid settings, in order: the toolbar event hook, the menu-style filter,
            // paging at 50 rows with a page-size selector, the OData data manager, and then the
            // columns.
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEvents<InFormo_RobnaGrupaModel>>(13);
                gridContent.AddAttribute(14, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(15);
                gridContent.AddAttribute(16, "Type", (object)Syncfusion.Blazor.Grids.FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(17);
                gridContent.AddAttribute(18, "PageSizes", (object)true);
                gridContent.AddAttribute(19, "PageSize", (object)50);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(20);
                gridContent.AddAttribute(21, "Headers", (object)HeaderData);
                gridContent.AddAttribute(22, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(23, "Adaptor", (object)Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(24);
                gridContent.AddAttribute(25, "ChildContent", (RenderFragment)(columns =>
                {
                    // The same sequence numbers are reused on every pass. Blazor expects a fixed
                    // number for each source position, and it diffs repeated siblings on those
                    // numbers.
                    foreach (var field in ColumnFields)
                    {
                        columns.OpenComponent<GridColumn>(26);
                        columns.AddAttribute(27, "Field", field);
                        columns.AddAttribute(28, "HeaderText", field);
                        columns.AddAttribute(29, "ValidationRules", (object)new Syncfusion.Blazor.Grids.ValidationRules { Required = true });
                        columns.AddAttribute(30, "Width", "150");
                        columns.CloseComponent();
                    }
                }));
                gridContent.CloseComponent();
            }));
            // Stores the live grid instance so that ToolbarClick can call ExcelExport on it.
            builder.AddComponentReferenceCapture(31, value => Grid = (SfGrid<InFormo_RobnaGrupaModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(32, "\n\n");
            builder.AddMarkupContent(33, StickyHeaderStyle);
        }

    }
}
