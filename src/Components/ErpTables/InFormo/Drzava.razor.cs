/*
 * Shows records of InFormo_DrzavaModel in a Syncfusion grid that loads its data from an OData v4
 * endpoint, with paging, menu filtering, sorting, resizing, reordering and Excel export.
 * OnInitializedAsync builds the endpoint URL from configuration, then requests an access token and
 * stores it as a bearer Authorization header in HeaderData. BuildRenderTree passes that URL and
 * dictionary to the grid's SfDataManager. The URL is set before the token await, so it already
 * exists when Blazor renders during that await; the component renders again once initialization
 * finishes. The grid reference captured during rendering lets ToolbarClick start the Excel export.
 */
using B2BAdmin.ViewModels;
using Blazored.SessionStorage;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;



namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public class Drzava : ComponentBase
    {
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        IStringLocalizer<Localization.Admin> Local { get; set; }
        [Inject]
        IConfiguration Configuration { get; set; }

        /// <summary>
        /// Null until the first render, when the reference capture in BuildRenderTree assigns it.
        /// </summary>
        SfGrid<InFormo_DrzavaModel> Grid;

        public string ApiAddNewSettingsUrl { get; set; }
        string tokenString = "";
        /// <summary>
        /// Filled once in OnInitializedAsync and handed to SfDataManager as the request headers; it
        /// stays empty if no token is obtained.
        /// </summary>
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor can diff renders; keep them constant
            // and ascending when adding elements.
            builder.OpenComponent<SfGrid<InFormo_DrzavaModel>>(0);
            // Syncfusion builds toolbar item ids from this grid ID, so ToolbarClick's
            // "Grid_excelexport" check only matches while the ID stays "Grid".
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            builder.AddAttribute(8, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "OnToolbarClick", EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ToolbarClick));
            builder.AddAttribute(10, "Width", "100%");
            builder.AddAttribute(11, "Height", "550");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(13);
                gridContent.AddAttribute(14, "Type", FilterType.Menu);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(15, "\n    ");

                gridContent.OpenComponent<GridPageSettings>(16);
                gridContent.AddAttribute(17, "PageSizes", true);
                // Fifty rows per page by default; PageSizes true lets the user pick another size
                // from the pager.
                gridContent.AddAttribute(18, "PageSize", 50);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(19, "\n    ");

                gridContent.OpenComponent<SfDataManager>(20);
                gridContent.AddAttribute(21, "Headers", HeaderData);
                gridContent.AddAttribute(22, "Url", ApiAddNewSettingsUrl);
                // With the OData v4 adaptor, the grid sends paging, filtering and sorting to the
                // URL as query options, so the server does that work, not the browser.
                gridContent.AddAttribute(23, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(24, "\n    ");

                gridContent.OpenComponent<GridColumns>(25);
                gridContent.AddAttribute(26, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(27);
                    columns.AddAttribute(28, "Field", "Id");
                    columns.AddAttribute(29, "HeaderText", "Id");
                    columns.AddAttribute(30, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(31, "Width", "150");
                    columns.CloseComponent();
                    columns.AddMarkupContent(32, "\n        ");

                    columns.OpenComponent<GridColumn>(33);
                    columns.AddAttribute(34, "Field", "Naziv");
                    columns.AddAttribute(35, "HeaderText", "Naziv");
                    columns.AddAttribute(36, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(37, "Width", "150");
                    columns.CloseComponent();
                    columns.AddMarkupContent(38, "\n        ");

                    columns.OpenComponent<GridColumn>(39);
                    columns.AddAttribute(40, "Field", "Opis");
                    columns.AddAttribute(41, "HeaderText", "Opis");
                    columns.AddAttribute(42, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(43, "Width", "150");
                    columns.CloseComponent();
                    columns.AddMarkupContent(44, "\n        ");

                    columns.OpenComponent<GridColumn>(45);
                    columns.AddAttribute(46, "Field", "Sifra");
                    columns.AddAttribute(47, "HeaderText", "Sifra");
                    columns.AddAttribute(48, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(49, "Width", "150");
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Stores the grid instance so ToolbarClick can call ExcelExport on it.
            builder.AddComponentReferenceCapture(50, value => Grid = (SfGrid<InFormo_DrzavaModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(51, "\n\n");
            // Keeps the column headers visible while scrolling, offset below a 56px top bar.
            builder.AddMarkupContent(52, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Other toolbar items are ignored; only the export button created from the
            // "ExcelExport" toolbar entry reaches this branch.
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }
        
        protected override async Task OnInitializedAsync()
        {
            // Plain concatenation adds no separator, so BasePath must end with a slash; "/b2b/"
            // gives "/b2b/api/GetInFormoDrzava".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoDrzava";

         
            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If no token is available, no Authorization header is added and the grid requests
            // data without one.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Dictionary.Add throws on a duplicate key; that cannot happen here because
                // OnInitializedAsync runs once per component instance.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

        }
    }
}
