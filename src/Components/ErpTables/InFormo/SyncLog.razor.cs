/*
 * Shows a paged, filterable, sortable grid of InFormo_SyncLogModel rows, loaded by a Syncfusion
 * data manager over OData v4 from the configured base path plus api/GetInFormoSyncLog.
 * OnInitializedAsync builds that URL and, when a token is available, adds a bearer Authorization
 * entry to HeaderData. BuildRenderTree hands both to the data manager, builds one column per field
 * name and captures the grid into Grid. ToolbarClick uses that captured grid to run the Excel
 * export. A trailing style block pins the grid header under the top menu.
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
    public class SyncLog : ComponentBase
    {
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Each name is used as both the bound field and the header text, in this order, so it must
        /// match the model's property names as returned by the endpoint. Unlike the group grid, no
        /// columns are frozen here.
        /// </summary>
        private static readonly string[] ColumnFields =
        {
            "uid", "create_date", "sproc", "target_table", "result"
        };

        /// <summary>
        /// Markup written after the grid. The top offset of 56px matches the menu height, so the
        /// sticky header sits right below the menu instead of behind it.
        /// </summary>
        private const string StickyHeaderStyle =
            "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        SfGrid<InFormo_SyncLogModel> Grid;//ovo je najbolje pri vrhu, da se vidi koji je adresat komande prozora
        string tokenString = "";
        /// <summary>
        /// Every toolbar item click comes through here. Only the id built from the grid ID plus
        /// "_excelexport" ("Grid_excelexport" for ID "Grid") triggers the export. Grid has been
        /// captured by then because the event comes from the rendered grid.
        /// </summary>
        public void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == Grid.ID + "_excelexport") //dohvatanje id-ova i poziv exel exporta
            {
                Grid.ExcelExport();
            }
        }

        /// <summary>
        /// The same dictionary object is given to SfDataManager as its request headers. It holds at
        /// most the one Authorization entry.
        /// </summary>
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        protected override async Task OnInitializedAsync()
        {
            // Assigned before the await because a render can happen while the token is still
            // pending. BasePath must end with a slash, since none is added: "/app/" gives
            // "/app/api/GetInFormoSyncLog".
            ApiAddNewSettingsUrl = $"{Configuration["BasePath"]}api/GetInFormoSyncLog";

            var accessToken = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // If no token can be obtained, HeaderData stays empty and tokenString stays empty. Add
            // runs at most once, because initialization happens once per instance.
            if (accessToken.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<InFormo_SyncLogModel>>(0);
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
            // Nested settings: the toolbar event hook, the menu filter, pages of 50 rows with a
            // selectable page size, the OData data manager with URL and headers, and then the
            // generated columns.
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEvents<InFormo_SyncLogModel>>(12);
                gridContent.AddAttribute(13, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(14);
                gridContent.AddAttribute(15, "Type", (object)Syncfusion.Blazor.Grids.FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(16);
                gridContent.AddAttribute(17, "PageSizes", (object)true);
                gridContent.AddAttribute(18, "PageSize", (object)50);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(19);
                gridContent.AddAttribute(20, "Headers", (object)HeaderData);
                gridContent.AddAttribute(21, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(22, "Adaptor", (object)Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(23);
                gridContent.AddAttribute(24, "ChildContent", (RenderFragment)(columns =>
                {
                    // Sequence numbers stay constant inside the loop, as Blazor's diffing requires
                    // for repeated content. Each field gets the same width of 150 and a Required
                    // rule.
                    foreach (var field in ColumnFields)
                    {
                        columns.OpenComponent<GridColumn>(25);
                        columns.AddAttribute(26, "Field", field);
                        columns.AddAttribute(27, "HeaderText", field);
                        columns.AddAttribute(28, "ValidationRules", (object)new Syncfusion.Blazor.Grids.ValidationRules { Required = true });
                        columns.AddAttribute(29, "Width", "150");
                        columns.CloseComponent();
                    }
                }));
                gridContent.CloseComponent();
            }));
            // Keeps the rendered grid instance so that ToolbarClick can call ExcelExport on it.
            builder.AddComponentReferenceCapture(30, value => Grid = (SfGrid<InFormo_SyncLogModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(31, "\n\n");
            builder.AddMarkupContent(32, StickyHeaderStyle);
        }

    }
}
