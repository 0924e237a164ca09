/*
 * Displays a paged, sortable, filterable Syncfusion grid of price list rows, which the grid loads
 * through an OData V4 data manager from an API address built from the "BasePath" configuration
 * value. OnInitializedAsync sets that address first and then asks the token provider for an access
 * token, which it adds as a bearer Authorization header to the dictionary the data manager
 * receives. The render tree is built by hand and captures the grid instance so that ToolbarClick
 * can start an Excel export on it.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.ErpTables
{
    public class CenovnikArtUsl : ComponentBase
    {
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Built in OnInitializedAsync and passed as the data manager's Url. A missing "BasePath"
        /// value is null, and concatenating null in C# yields just the relative path.
        /// </summary>
        public string ApiAddNewSettingsUrl { get; set; }
        private string tokenString = "";

        private SfGrid<Calculus_CenovnikArtUslModel> Grid;

        /// <summary>
        /// This one dictionary instance is handed to the data manager's Headers, so the
        /// Authorization entry added in OnInitializedAsync lands in the same object the grid holds.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Blazor diffs the tree by these constant sequence numbers, so each call keeps its own
            // literal.
            builder.OpenComponent<SfGrid<Calculus_CenovnikArtUslModel>>(0);
            // The grid ID "Grid" is the prefix of the toolbar item id that ToolbarClick compares
            // against.
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowSorting", true);
            builder.AddAttribute(6, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(7, "Width", "100%");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(9);
                gridContent.AddAttribute(10, "Type", FilterType.Menu);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(11, "\n    ");

                gridContent.OpenComponent<GridPageSettings>(12);
                // PageSizes true shows the page-size picker, and PageSize 50 sets the starting
                // rows per page.
                gridContent.AddAttribute(13, "PageSizes", (object)true);
                gridContent.AddAttribute(14, "PageSize", 50);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(15, "\n    ");

                gridContent.OpenComponent<SfDataManager>(16);
                gridContent.AddAttribute(17, "Headers", HeaderData);
                gridContent.AddAttribute(18, "Url", ApiAddNewSettingsUrl);
                // With the OData V4 adaptor, the grid's paging, sorting and filtering are sent to
                // Url as OData query options.
                gridContent.AddAttribute(19, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(20, "\n    ");

                gridContent.OpenComponent<GridColumns>(21);
                gridContent.AddAttribute(22, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(23);
                    columns.AddAttribute(24, "Field", "PriceListIdentifier");
                    columns.AddAttribute(25, "HeaderText", "PriceListIdentifier");
                    columns.AddAttribute(26, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(27, "Width", "30");
                    columns.CloseComponent();
                    columns.AddMarkupContent(28, "\n        ");

                    columns.OpenComponent<GridColumn>(29);
                    columns.AddAttribute(30, "Field", "ItemIdentifier");
                    columns.AddAttribute(31, "HeaderText", "Identifier");
                    columns.AddAttribute(32, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(33, "Width", "30");
                    columns.CloseComponent();
                    columns.AddMarkupContent(34, "\n        ");

                    columns.OpenComponent<GridColumn>(35);
                    columns.AddAttribute(36, "Field", "ItemName");
                    columns.AddAttribute(37, "HeaderText", "Name");
                    columns.AddAttribute(38, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(39, "Width", "30");
                    columns.CloseComponent();
                    columns.AddMarkupContent(40, "\n        ");

                    columns.OpenComponent<GridColumn>(41);
                    columns.AddAttribute(42, "Field", "Price");
                    columns.AddAttribute(43, "HeaderText", "Price");
                    columns.AddAttribute(44, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(45, "Width", "30");
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Grid is only set once the grid has rendered, so it is null before the first render.
            builder.AddComponentReferenceCapture(46, value => Grid = (SfGrid<Calculus_CenovnikArtUslModel>)value);
            builder.CloseComponent();
        }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport") //Id is combination of Grid's ID and itemname
            {
                this.Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Set before the first await, so the address is already in place when Blazor renders
            // while the token request is still pending.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusCenovnikArtUsl";

            var Token = await TokenProvider.RequestAccessToken();

            this.tokenString = string.Empty;
            AccessToken token;
            // When TryGetToken fails, tokenString stays empty and no Authorization header is
            // added.
            if (Token.TryGetToken(out token))
            {
                this.tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

        }
    }
}
