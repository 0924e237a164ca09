/*
 * Lists per-warehouse item rows (quantity, reserve, loan) in a Syncfusion grid whose data comes
 * from an OData v4 endpoint. OnInitializedAsync builds the endpoint address from the "BasePath"
 * configuration value. BuildRenderTree passes that address, the header dictionary and the
 * page-size defaults inherited from BaseGridComponent to an SfDataManager inside the grid. The
 * rendered grid is captured into a field so ToolbarClick can start an Excel export of it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Components.ErpTables
{
    public class StanjeArtikla : BaseGridComponent<Calculus_StanjeArtiklaModel>
    {
        /// <summary>
        /// Holds the grid instance set by the reference capture at the end of BuildRenderTree; it
        /// stays null until the grid has rendered once, so ToolbarClick must not run before that.
        /// </summary>
        private SfGrid<Calculus_StanjeArtiklaModel> cna;
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        public String ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Builds by hand the tree a Razor template would produce: the grid and its options, then
        /// filter, paging, data source and column children, then a style block. The integer
        /// sequence numbers are fixed per call site and must stay unique and increasing within each
        /// builder, because the renderer diffs successive renders by them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_StanjeArtiklaModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowResizing", true);
            builder.AddAttribute(5, "AllowReordering", true);
            builder.AddAttribute(6, "AllowExcelExport", true);
            builder.AddAttribute(7, "AllowSorting", true);
            builder.AddAttribute(8, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridFilterSettings>(11);
                gridBuilder.AddAttribute(12, "Type", FilterType.Menu);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(13, "\n    ");
                gridBuilder.OpenComponent<GridPageSettings>(14);
                gridBuilder.AddAttribute(15, "PageSizes", DefaultPageSizes);
                gridBuilder.AddAttribute(16, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(17, "\n    ");
                gridBuilder.OpenComponent<SfDataManager>(18);
                gridBuilder.AddAttribute(19, "Headers", (IDictionary<string, string>)HeaderData);
                gridBuilder.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                // The OData v4 adaptor turns paging, sorting and filtering into query options such
                // as $skip, $top, $orderby and $filter, so the server evaluates them rather than
                // the browser.
                gridBuilder.AddAttribute(21, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(22, "\n    ");
                gridBuilder.OpenComponent<GridColumns>(23);
                gridBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // Field binds to a Calculus_StanjeArtiklaModel property by name, so renaming a
                    // model property breaks this column; HeaderText shows the raw property name.
                    columnsBuilder.OpenComponent<GridColumn>(25);
                    columnsBuilder.AddAttribute(26, "Field", "WarehouseIdentifier");
                    columnsBuilder.AddAttribute(27, "HeaderText", "WarehouseIdentifier");
                    columnsBuilder.AddAttribute(28, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(29, "Width", "30");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(30, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(31);
                    columnsBuilder.AddAttribute(32, "Field", "ItemIdentifier");
                    columnsBuilder.AddAttribute(33, "HeaderText", "ItemIdentifier");
                    columnsBuilder.AddAttribute(34, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(35, "Width", "30");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(36, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(37);
                    columnsBuilder.AddAttribute(38, "Field", "ItemName");
                    columnsBuilder.AddAttribute(39, "HeaderText", "ItemName");
                    columnsBuilder.AddAttribute(40, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(41, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(42, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(43);
                    columnsBuilder.AddAttribute(44, "Field", "UnitMeasure");
                    columnsBuilder.AddAttribute(45, "HeaderText", "UnitMeasure");
                    columnsBuilder.AddAttribute(46, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(47, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(48, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(49);
                    columnsBuilder.AddAttribute(50, "Field", "Qty");
                    columnsBuilder.AddAttribute(51, "HeaderText", "Qty");
                    columnsBuilder.AddAttribute(52, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(53, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(54, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(55);
                    columnsBuilder.AddAttribute(56, "Field", "Reserve");
                    columnsBuilder.AddAttribute(57, "HeaderText", "Reserve");
                    columnsBuilder.AddAttribute(58, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(59, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(60, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(61);
                    columnsBuilder.AddAttribute(62, "Field", "Loan");
                    columnsBuilder.AddAttribute(63, "HeaderText", "Loan");
                    columnsBuilder.AddAttribute(64, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(65, "Width", "20");
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Stores the rendered grid in cna; the capture must come after the grid's attributes
            // and child content and before CloseComponent.
            builder.AddComponentReferenceCapture(66, value => cna = (SfGrid<Calculus_StanjeArtiklaModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(67, "\n\n\n");
            // Keeps the column header row fixed 56px below the top of the viewport while rows
            // scroll, and z-index 1 lifts it above the scrolling cells.
            builder.AddMarkupContent(68, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Compares the clicked item's Id with "Grid_excelexport", which joins the grid ID "Grid"
        /// set above with the export item name, so changing the ID breaks the match; other items
        /// are ignored.
        /// </summary>
        public void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Runs after the base initialization has finished. No separator is inserted, so
            // "BasePath" must end with "/": a value "X/" gives "X/api/GetCalculusStanjeArtikla".
            // If the key is missing, the indexer returns null and the result is the relative
            // "api/GetCalculusStanjeArtikla".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusStanjeArtikla";
        }
    }
}
