/*
 * Lists item attribute values (attribute name, value and unit per item) in a Syncfusion grid with
 * paging, menu filtering, sorting and Excel export. The data comes from an OData v4 endpoint
 * through an SfDataManager. OnInitializedAsync sets the endpoint address, and BuildRenderTree then
 * reads it along with the headers and page sizes inherited from BaseGridComponent. The grid
 * reference captured during rendering is what ToolbarClick uses to export.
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
    public class VrednostiSvojstavaArtikla : BaseGridComponent<Calculus_VrednostiSvojstavaArtiklaModel>
    {
        /// <summary>
        /// Set only by the reference capture in BuildRenderTree, so it is null before the first
        /// render.
        /// </summary>
        private SfGrid<Calculus_VrednostiSvojstavaArtiklaModel> cna;
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Endpoint read by BuildRenderTree as the data manager Url. It is public but not a
        /// component parameter, and OnInitializedAsync overwrites any earlier value.
        /// </summary>
        public String ApiAddNewSettingsUrl { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<Calculus_VrednostiSvojstavaArtiklaModel>>(0);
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
                // Menu filtering gives each column its own filter menu instead of a filter row
                // under the header.
                gridBuilder.AddAttribute(12, "Type", FilterType.Menu);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(13, "\n    ");
                gridBuilder.OpenComponent<GridPageSettings>(14);
                // Page-size choices and the starting size come from BaseGridComponent, so grids
                // built on it share the same paging.
                gridBuilder.AddAttribute(15, "PageSizes", DefaultPageSizes);
                gridBuilder.AddAttribute(16, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(17, "\n    ");
                gridBuilder.OpenComponent<SfDataManager>(18);
                // The base-class headers go with every request the data manager sends; the cast
                // matches the dictionary type the Headers parameter expects.
                gridBuilder.AddAttribute(19, "Headers", (IDictionary<string, string>)HeaderData);
                gridBuilder.AddAttribute(20, "Url", ApiAddNewSettingsUrl);
                gridBuilder.AddAttribute(21, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(22, "\n    ");
                gridBuilder.OpenComponent<GridColumns>(23);
                gridBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(25);
                    // Each Field must match a Calculus_VrednostiSvojstavaArtiklaModel property
                    // name exactly, and with OData the same name is sent to the server in sort and
                    // filter options.
                    columnsBuilder.AddAttribute(26, "Field", "ID");
                    columnsBuilder.AddAttribute(27, "HeaderText", "ID");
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
                    columnsBuilder.AddAttribute(44, "Field", "AttributeName");
                    columnsBuilder.AddAttribute(45, "HeaderText", "AttributeName");
                    columnsBuilder.AddAttribute(46, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(47, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(48, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(49);
                    columnsBuilder.AddAttribute(50, "Field", "AttributeValue");
                    columnsBuilder.AddAttribute(51, "HeaderText", "AttributeValue");
                    columnsBuilder.AddAttribute(52, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(53, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(54, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(55);
                    columnsBuilder.AddAttribute(56, "Field", "UM");
                    columnsBuilder.AddAttribute(57, "HeaderText", "UM");
                    columnsBuilder.AddAttribute(58, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(59, "Width", "20");
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Must stay after the grid's attributes and child content and before CloseComponent so
            // that the capture applies to the grid itself.
            builder.AddComponentReferenceCapture(60, value => cna = (SfGrid<Calculus_VrednostiSvojstavaArtiklaModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(61, "\n\n\n");
            builder.AddMarkupContent(62, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }

        /// <summary>
        /// Acts only when the clicked Id is "Grid_excelexport", the grid ID "Grid" plus the export
        /// item name, and then exports through the captured grid.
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
            // Concatenated without a separator, so a "BasePath" of "X/" yields
            // "X/api/GetCalculusVrednostiSvojstavaArtikla". A missing key yields the relative path
            // alone.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetCalculusVrednostiSvojstavaArtikla";
        }
    }
}
