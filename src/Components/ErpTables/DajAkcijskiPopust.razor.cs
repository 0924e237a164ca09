/*
 * Renders a Syncfusion grid of Calculus_DajAkcijskiPopustModel rows, fed by an OData v4 data
 * manager that calls a server endpoint. OnInitializedAsync builds the endpoint URL from
 * configuration. BuildRenderTree then writes the grid, its paging and filter settings, the data
 * manager and six columns into the render tree by hand, followed by a sticky-header style block.
 * Page sizes, page size, filter type and request headers are all read from BaseGridComponent
 * members.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Syncfusion.Blazor.Data;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Grids;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Components.ErpTables
{
    public class DajAkcijskiPopust : BaseGridComponent<Calculus_DajAkcijskiPopustModel>
    {
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree after the grid renders, and null
        /// before that.
        /// </summary>
        private SfGrid<Calculus_DajAkcijskiPopustModel> cna;
        /// <summary>
        /// Emitted as a sibling of the grid so the grid header row stays pinned while the page
        /// scrolls.
        /// </summary>
        private const string StickyHeaderStyle = "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        public string ApiAddNewSettingsUrl { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // If the base call does not finish synchronously, Blazor renders once with a null URL
            // and renders again when this method completes.
            await base.OnInitializedAsync();
            // Plain concatenation with no separator, so BasePath must end in a slash; for example,
            // "/app/" gives "/app/api/GetCalculusDajAkcijskiPopust", and a missing key (null)
            // leaves just the relative "api/..." path.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusDajAkcijskiPopust";
        }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match frames between renders;
        /// reordering or renumbering them changes how diffs are applied.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_DajAkcijskiPopustModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowReordering", true);
            builder.AddAttribute(5, "AllowExcelExport", true);
            builder.AddAttribute(6, "AllowResizing", true);
            builder.AddAttribute(7, "AllowSorting", true);
            builder.AddAttribute(8, "Width", "100%");
            // The grid reads its settings, data source and columns from child components declared
            // inside this fragment rather than from attributes.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridPageSettings>(10);
                gridContent.AddAttribute(11, "PageSizes", DefaultPageSizes);
                gridContent.AddAttribute(12, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(13);
                gridContent.AddAttribute(14, "Type", DefaultFilterMenu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(15);
                gridContent.AddAttribute(16, "Headers", HeaderData);
                gridContent.AddAttribute(17, "Url", ApiAddNewSettingsUrl);
                // With the OData v4 adaptor, paging, filtering and sorting are sent to the URL as
                // query options, so the server does that work; HeaderData is attached to each
                // request.
                gridContent.AddAttribute(18, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(19);
                gridContent.AddAttribute(20, "ChildContent", (RenderFragment)(columns =>
                {
                    AddColumn(columns, "SalesItemIdentifier");
                    AddColumn(columns, "Discount");
                    AddColumn(columns, "ValidFrom");
                    AddColumn(columns, "ValidTo");
                    AddColumn(columns, "ClientName");
                    AddColumn(columns, "ActionType");
                }));
                gridContent.CloseComponent();
            }));
            // A reference capture must follow all attributes of the component, ChildContent
            // included, and precede CloseComponent.
            builder.AddComponentReferenceCapture(21, grid => cna = (SfGrid<Calculus_DajAkcijskiPopustModel>)grid);
            builder.CloseComponent();
            builder.AddMarkupContent(22, StickyHeaderStyle);
        }

        /// <summary>
        /// Reuses sequence numbers 0 to 3 on every call, the way a loop body does; the header shows
        /// the raw field name, and every column gets a fixed width of 150.
        /// </summary>
        private static void AddColumn(RenderTreeBuilder builder, string field)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "HeaderText", field);
            builder.AddAttribute(3, "Width", "150");
            builder.CloseComponent();
        }
    }
}
