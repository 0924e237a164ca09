/*
 * Displays further client data (item id, item identifier and parent client id) in a Syncfusion
 * grid with paging, filtering, sorting and column resizing, fed by an OData v4 data manager. The
 * endpoint address comes from configuration in OnInitializedAsync and is read by BuildRenderTree
 * on every render, together with header data and page sizes from the base component. The grid
 * instance is captured into a field during rendering so ToolbarClick can call its Excel export.
 * Column reordering is not switched on here.
 */
using Microsoft.AspNetCore.Components;
using B2BAdmin.ViewModels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;

namespace B2BAdmin50.Components.ErpTables
{
    public class PodaciKomitentaOstalo :
     BaseGridComponent<Calculus_PodaciKomitentaOstaloModel>
    {
        /// <summary>
        /// Grid instance captured during rendering; null before the first render completes, so
        /// ToolbarClick only works once the grid has been drawn.
        /// </summary>
        private SfGrid<Calculus_PodaciKomitentaOstaloModel> cna;

        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Set once in OnInitializedAsync; until then the data manager receives a null address.
        /// </summary>
        public string ApiAddNewSettingsUrl { get; set; }

        /// <summary>
        /// Sequence numbers here are independent of the other grid components and only need to stay
        /// stable per call site within this method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_PodaciKomitentaOstaloModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowSorting", true);
            // Syncfusion names the export button's id from the grid ID "Grid" plus the item name,
            // which is the value ToolbarClick tests.
            builder.AddAttribute(7, "Toolbar", (object)new List<string> { "ExcelExport" });
            builder.AddAttribute(8, "Width", "100%");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(10);
                gridContent.AddAttribute(11, "Type", (object)FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(13);
                gridContent.AddAttribute(14, "PageSizes", (object)DefaultPageSizes);
                gridContent.AddAttribute(15, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(17);
                gridContent.AddAttribute(18, "Headers", (object)HeaderData);
                gridContent.AddAttribute(19, "Url", ApiAddNewSettingsUrl);
                // Paging, sorting and filtering requests reach the endpoint as OData v4 query
                // options, each carrying the HeaderData headers.
                gridContent.AddAttribute(20, "Adaptor", (object)Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(22);
                gridContent.AddAttribute(23, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(24);
                    columns.AddAttribute(25, "Field", "ItemId");
                    columns.AddAttribute(26, "HeaderText", "ItemId");
                    columns.AddAttribute(27, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(28, "Width", "30");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(30);
                    columns.AddAttribute(31, "Field", "ItemIdentifier");
                    columns.AddAttribute(32, "HeaderText", "ItemIdentifier");
                    columns.AddAttribute(33, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(34, "Width", "30");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(36);
                    columns.AddAttribute(37, "Field", "ParentClientId");
                    columns.AddAttribute(38, "HeaderText", "ParentClientId");
                    columns.AddAttribute(39, "ValidationRules", (object)new ValidationRules { Required = true });
                    columns.AddAttribute(40, "Width", "20");
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Stores the grid in cna after it is created; the number continues after the last
            // sequence used in the column fragment.
            builder.AddComponentReferenceCapture(41, grid => cna = (SfGrid<Calculus_PodaciKomitentaOstaloModel>)grid);
            builder.CloseComponent();

            // Applies to every Syncfusion grid header on the page; z-index 1 keeps the header
            // above rows scrolling under it.
            builder.AddMarkupContent(43, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            // Any other toolbar item id is ignored, and the literal has to track the grid's ID
            // attribute.
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // If the base initialization awaits real work, Blazor renders before the address below
            // is set, and the component renders again afterwards with the final Url.
            await base.OnInitializedAsync();

            // BasePath must end with a slash; for example "/erp/" yields
            // "/erp/api/GetCalculusPodaciKomitentaOstalo", while a missing key leaves just the
            // relative "api/..." path.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusPodaciKomitentaOstalo";
        }
    }
}
