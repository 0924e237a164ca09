/*
 * Lists Calculus_GrupaArtUslModel rows, each with ID, Name, ParentName, ParentId and Level, in a
 * Syncfusion grid backed by an OData v4 endpoint, with a toolbar for Excel export. The endpoint
 * URL is built from configuration in OnInitializedAsync and handed to the data manager during
 * rendering. BuildRenderTree captures the grid instance, which ToolbarClick then uses to call
 * ExcelExport. A style block after the grid keeps the header pinned while the page scrolls.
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
using System.Collections.Generic;
using Syncfusion.Blazor.Grids;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Components.ErpTables
{
    public class GrupaArtUsl : BaseGridComponent<Calculus_GrupaArtUslModel>
    {
        /// <summary>
        /// Populated by the reference capture once the grid renders; the export handler depends on
        /// it.
        /// </summary>
        private SfGrid<Calculus_GrupaArtUslModel> cna;
        private const string StickyHeaderStyle = "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>";

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        public string ApiAddNewSettingsUrl { get; set; } 
        /// <summary>
        /// Receives every toolbar click through GridEvents but acts only on the export button.
        /// </summary>
        public void ToolbarClick(ClickEventArgs args)
        {
            // The item id is formed from the grid ID "Grid" and the lowercased "ExcelExport"
            // toolbar name, so renaming either stops this branch from matching.
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }
        protected override async Task OnInitializedAsync()
        {
            // Blazor renders once before this method's remaining code runs if the base
            // initialization yields, so the first render may see a null URL.
            await base.OnInitializedAsync();
            // No slash is added between the parts, so BasePath needs a trailing slash; for example
            // "/app/" yields "/app/api/GetCalculusGrupaArtUsl", and a missing key yields only
            // "api/GetCalculusGrupaArtUsl".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusGrupaArtUsl";
        }

        /// <summary>
        /// Each frame keeps a constant sequence literal so the renderer can match frames between
        /// renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_GrupaArtUslModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowReordering", true);
            builder.AddAttribute(7, "AllowSorting", true);
            // Produces the toolbar export button whose generated id ToolbarClick checks.
            builder.AddAttribute(8, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEvents<Calculus_GrupaArtUslModel>>(11);
                // Creating the callback with this as receiver makes Blazor re-render this
                // component after each click.
                gridContent.AddAttribute(12, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClick));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(13);
                gridContent.AddAttribute(14, "Type", FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(15);
                gridContent.AddAttribute(16, "PageSizes", DefaultPageSizes);
                gridContent.AddAttribute(17, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                // The data manager sends paging, filter and sort state to the URL as OData v4
                // query options, along with the HeaderData headers.
                gridContent.OpenComponent<SfDataManager>(18);
                gridContent.AddAttribute(19, "Headers", HeaderData);
                gridContent.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                gridContent.AddAttribute(21, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(22);
                gridContent.AddAttribute(23, "ChildContent", (RenderFragment)(columns =>
                {
                    // ParentName and ParentId are plain columns; the grid does no tree grouping,
                    // and each row is shown flat.
                    AddRequiredColumn(columns, "ID", "30");
                    AddRequiredColumn(columns, "Name", "30");
                    AddRequiredColumn(columns, "ParentName", "20");
                    AddRequiredColumn(columns, "ParentId", "30");
                    AddRequiredColumn(columns, "Level", "20");
                }));
                gridContent.CloseComponent();
            }));
            // Must come after the ChildContent attribute and before CloseComponent, as Blazor
            // requires for reference captures.
            builder.AddComponentReferenceCapture(24, grid => cna = (SfGrid<Calculus_GrupaArtUslModel>)grid);
            builder.CloseComponent();
            builder.AddMarkupContent(25, StickyHeaderStyle);
        }

        /// <summary>
        /// Sets the field as its own header, marks it required for grid validation and applies the
        /// given width, reusing sequence numbers 0 to 4 on each call.
        /// </summary>
        private static void AddRequiredColumn(RenderTreeBuilder builder, string field, string width)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "HeaderText", field);
            builder.AddAttribute(3, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(4, "Width", width);
            builder.CloseComponent();
        }
    }
}
