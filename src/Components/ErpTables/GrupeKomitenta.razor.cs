/*
 * Shows client-group rows from an OData v4 endpoint in a Syncfusion grid with paging, sorting,
 * menu filtering, column resizing and an Excel export button. OnInitializedAsync builds the
 * endpoint URL before the first render, and BuildRenderTree passes that URL to the grid's data
 * manager. BuildRenderTree also nests filter, paging and column settings inside the grid and
 * captures a reference to it, which ToolbarClick uses to start the export. Page sizes and request
 * headers come from the base grid component.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.ErpTables
{
    public class GrupeKomitenta : BaseGridComponent<Calculus_GrupeKomitentaModel>
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it stays null until the grid has
        /// rendered once.
        /// </summary>
        private SfGrid<Calculus_GrupeKomitentaModel> cna;
        #region Properties

        [Inject] private IAccessTokenProvider TokenProvider { get; set; } //Get access token for loaded user
        [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        public string ApiAddNewSettingsUrl { get; set; }
        #endregion

        #region Events

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // The checked id starts with the grid ID "Grid" set in BuildRenderTree, so the two
            // strings must change together or export stops responding.
            if (args.Item.Id == "Grid_excelexport")
            {
                this.cna.ExcelExport();
            }
        }

        #endregion

        #region Methods

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The route is appended with no separator, so BasePath must end with a slash; for
            // example "/erp/" yields "/erp/api/GetCalculusGrupeKomitenta".
            this.ApiAddNewSettingsUrl = $"{Configuration["BasePath"]}api/GetCalculusGrupeKomitenta";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_GrupeKomitentaModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowExcelExport", true);
            builder.AddAttribute(5, "AllowResizing", true);
            builder.AddAttribute(6, "AllowSorting", true);
            builder.AddAttribute(7, "Toolbar", new List<string> { "ExcelExport" });
            builder.AddAttribute(8, "Width", "100%");
            builder.AddAttribute(9, "Height", "550");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(11);
                gridContent.AddAttribute(12, "Type", FilterType.Menu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(13);
                // DefaultPageSizes and DefaultPageSize come from the base component, so every grid
                // built on it shares the same paging options.
                gridContent.AddAttribute(14, "PageSizes", DefaultPageSizes);
                gridContent.AddAttribute(15, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(16);
                gridContent.AddAttribute(17, "Headers", HeaderData);
                gridContent.AddAttribute(18, "Url", ApiAddNewSettingsUrl);
                // The OData v4 adaptor turns the grid's paging, sorting and filtering into query
                // options on the URL, so the server does that work.
                gridContent.AddAttribute(19, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(20);
                gridContent.AddAttribute(21, "ChildContent", (RenderFragment)(columns =>
                {
                    // The sequence numbers passed here are the region numbers for each column,
                    // continuing after the grid settings.
                    AddRequiredColumn(columns, 22, "ClientIdentifier", "30");
                    AddRequiredColumn(columns, 23, "ClientName", "30");
                    AddRequiredColumn(columns, 24, "GroupIdentifier", "20");
                    AddRequiredColumn(columns, 25, "GroupName", "30");
                    AddRequiredColumn(columns, 26, "GroupType", "20");
                    AddRequiredColumn(columns, 27, "Vrsta", "20");
                }));
                gridContent.CloseComponent();
            }));
            // Captured after the grid component's attributes and child content, so ToolbarClick
            // can call the grid directly.
            builder.AddComponentReferenceCapture(28, value => cna = (SfGrid<Calculus_GrupeKomitentaModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(29, "\n\n");
            // Keeps the header row visible while scrolling, offset 56px so it sits under the top
            // navigation bar.
            builder.AddMarkupContent(30, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        private static void AddRequiredColumn(RenderTreeBuilder builder, int sequence, string field, string width)
        {
            // The region gives each column its own sequence numbering, so reusing 0 to 4 for every
            // column cannot clash with the caller's numbers.
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            // The raw field name is also the header text, so headers are not localized.
            builder.AddAttribute(2, "HeaderText", field);
            builder.AddAttribute(3, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(4, "Width", width);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        #endregion
    }
}
