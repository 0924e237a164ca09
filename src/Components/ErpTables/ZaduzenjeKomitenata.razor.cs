/*
 * Shows Calculus_ZaduzenjeKomitenataModel records in a paged, filterable, sortable Syncfusion grid
 * that loads them from a remote OData v4 endpoint through an SfDataManager. HeaderData,
 * DefaultPageSize and DefaultPageSizes are inherited from BaseGridComponent. Initialization awaits
 * the base class first and then builds the endpoint URL from the BasePath configuration value.
 * Seven required columns are emitted through one helper, and an inline style keeps the grid header
 * stuck beneath the top navigation.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Microsoft.PowerBI.Api.Models;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;

namespace B2BAdmin50.Components.ErpTables
{
    public class ZaduzenjeKomitenata : BaseGridComponent<Calculus_ZaduzenjeKomitenataModel>
    {
        /// <summary>
        /// Holds the rendered grid, set by the reference capture at the end of BuildRenderTree;
        /// ToolbarClick relies on it, so it is null before the first render.
        /// </summary>
        private SfGrid<Calculus_ZaduzenjeKomitenataModel> cna;
        /// <summary>
        /// Sequence numbers are fixed literals that must stay unique and stable between renders; in
        /// the column section each column advances them by six, five for AddRequiredColumn and one
        /// for the markup that follows.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_ZaduzenjeKomitenataModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowResizing", true);
            builder.AddAttribute(4, "AllowReordering", true);
            builder.AddAttribute(5, "AllowFiltering", true);
            builder.AddAttribute(6, "AllowExcelExport", true);
            builder.AddAttribute(7, "AllowSorting", true);
            builder.AddAttribute(8, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(11);
                gridContent.AddAttribute(12, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(13, "\n    ");
                gridContent.OpenComponent<GridPageSettings>(14);
                // Paging options come from the inherited DefaultPageSizes and DefaultPageSize
                // instead of literals.
                gridContent.AddAttribute(15, "PageSizes", (object)DefaultPageSizes);
                gridContent.AddAttribute(16, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(17, "\n    ");
                gridContent.OpenComponent<SfDataManager>(18);
                // HeaderData is the inherited dictionary, so whatever headers the base class puts
                // there go out with the data requests.
                gridContent.AddAttribute(19, "Headers", HeaderData);
                gridContent.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(21, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(22, "\n    ");
                gridContent.OpenComponent<GridColumns>(23);
                gridContent.AddAttribute(24, "ChildContent", (RenderFragment)(columns =>
                {
                    // Column calls start at 25, 31, 37, 43, 49, 55 and 61; the last uses 61 to 65,
                    // which is why the reference capture takes 66.
                    AddRequiredColumn(columns, 25, "CientID", "30");
                    columns.AddMarkupContent(30, "\n        ");
                    AddRequiredColumn(columns, 31, "ClientName", "30");
                    columns.AddMarkupContent(36, "\n        ");
                    AddRequiredColumn(columns, 37, "DocumentNumber", "20");
                    columns.AddMarkupContent(42, "\n        ");
                    AddRequiredColumn(columns, 43, "DueDate", "20");
                    columns.AddMarkupContent(48, "\n        ");
                    AddRequiredColumn(columns, 49, "Debt", "20");
                    columns.AddMarkupContent(54, "\n        ");
                    AddRequiredColumn(columns, 55, "ToPay", "20");
                    columns.AddMarkupContent(60, "\n        ");
                    AddRequiredColumn(columns, 61, "Type", "20");
                }));
                gridContent.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(66, value => cna = (SfGrid<Calculus_ZaduzenjeKomitenataModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(67, "\n\n");
            builder.AddMarkupContent(68, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Uses sequence through sequence + 4, for example 25 to 29, so the caller's next number
        /// must be at least five higher; the field name also serves as the header text and each
        /// column is required for validation.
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

        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Exports the grid to Excel when the clicked item is the export button; the id joins the
        /// grid ID "Grid" with the item name, so changing the ID attribute means changing this
        /// string.
        /// </summary>
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }


        protected override async Task OnInitializedAsync()
        {
            // The base initialization completes before the URL is assigned; because the URL is set
            // after this await, the first render can see a null Url until the component renders
            // again once initialization finishes.
            await base.OnInitializedAsync();
            // BasePath must end with a separator, since the path is appended directly; for example
            // a BasePath ending in "/" gives ".../api/GetCalculusZaduzenjeKomitenata".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusZaduzenjeKomitenata";
        }

        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] 
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }
    }
}
