/*
 * Shows client records in a Syncfusion data grid that pages, filters, sorts, resizes and reorders
 * columns, loading rows from a server endpoint through an OData v4 data manager.
 * OnInitializedAsync builds the endpoint address from configuration. BuildRenderTree then passes
 * that address into the data manager on each render, along with the header data and page sizes
 * inherited from the base component. A reference captured during rendering keeps the grid in a
 * field so ToolbarClick can start an Excel export, and a trailing style block pins the header row
 * while the page scrolls.
 */
using Microsoft.AspNetCore.Components;
using B2BAdmin.ViewModels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;

namespace B2BAdmin50.Components.ErpTables
{
    public class PodaciKomitenta :
     BaseGridComponent<Calculus_PodaciKomitentaModel>
    {
        /// <summary>
        /// Holds the rendered grid instance; it stays null until the reference capture in
        /// BuildRenderTree runs on the first render, so anything that calls into it must run after
        /// that.
        /// </summary>
        private SfGrid<Calculus_PodaciKomitentaModel> cna;

        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Endpoint address given to the data manager; it is null until OnInitializedAsync assigns
        /// it, and the grid reads it again on every render.
        /// </summary>
        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Each frame carries a fixed sequence number that Blazor uses to match frames between
        /// renders, so a number must stay tied to its call site and must not be computed or reused
        /// when attributes are added.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_PodaciKomitentaModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            // The only toolbar item is the built-in Excel export button, which Syncfusion
            // identifies by joining the grid ID and item name, giving the "Grid_excelexport" id
            // that ToolbarClick checks.
            builder.AddAttribute(8, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(11);
                gridContent.AddAttribute(12, "Type", (object)FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(14);
                gridContent.AddAttribute(15, "PageSizes", (object)DefaultPageSizes);
                gridContent.AddAttribute(16, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(18);
                // HeaderData is attached to every request the data manager sends to the endpoint.
                gridContent.AddAttribute(19, "Headers", (object)HeaderData);
                gridContent.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                // With the OData v4 adaptor, the grid's paging, sorting and filtering are sent as
                // query options on requests to Url, so the endpoint has to honour those options
                // for each page to match what the grid shows.
                gridContent.AddAttribute(21, "Adaptor", (object)Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(23);
                gridContent.AddAttribute(24, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(25);
                    columns.AddAttribute(26, "Field", "ClientID");
                    columns.AddAttribute(27, "HeaderText", "ClientID");
                    columns.AddAttribute(28, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(29, "Width", "30");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(31);
                    columns.AddAttribute(32, "Field", "Identifier");
                    columns.AddAttribute(33, "HeaderText", "Identifier");
                    columns.AddAttribute(34, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(35, "Width", "30");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(37);
                    columns.AddAttribute(38, "Field", "Name");
                    columns.AddAttribute(39, "HeaderText", "Name");
                    columns.AddAttribute(40, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(41, "Width", "20");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(43);
                    columns.AddAttribute(44, "Field", "City");
                    columns.AddAttribute(45, "HeaderText", "City");
                    columns.AddAttribute(46, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(47, "Width", "30");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(49);
                    columns.AddAttribute(50, "Field", "Discount");
                    columns.AddAttribute(51, "HeaderText", "Discount");
                    columns.AddAttribute(52, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(53, "Width", "20");
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // The capture callback fires once the grid component exists and stores it in cna; its
            // sequence number follows the last one used inside the nested fragments.
            builder.AddComponentReferenceCapture(54, grid => cna = (SfGrid<Calculus_PodaciKomitentaModel>)grid);
            builder.CloseComponent();

            // The rule targets the header of any Syncfusion grid on the page, and z-index 1 keeps
            // the sticky header drawn above rows scrolling beneath it.
            builder.AddMarkupContent(56, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            // The id is compared as a literal, so changing the grid's ID attribute means this
            // string must change too or the export never starts.
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // The base initialization runs first; if it yields, Blazor renders once before the
            // next line, so the grid can briefly receive a null Url until the component renders
            // again.
            await base.OnInitializedAsync();

            // A missing BasePath key reads as null and concatenates as empty, leaving the relative
            // path "api/GetCalculusPodaciKomitenta"; BasePath needs its trailing slash, so "/erp/"
            // gives "/erp/api/GetCalculusPodaciKomitenta".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusPodaciKomitenta";
        }
    }
}
