/*
 * Builds the sales-person page's markup: a Syncfusion grid with paging, menu filtering, sorting,
 * resizing and an Excel export toolbar button. Its rows come from a data manager that calls the
 * configured endpoint with the stored headers. The grid shows three columns bound by name to
 * properties of Pantheon_SalesPersonModel, and the rendered instance is captured into Grid so
 * code-behind methods can call it. A style block after the grid keeps the grid header pinned below
 * the top menu while the page scrolls.
 */
#pragma warning disable 1591

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.JSInterop;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Configuration;
    using Syncfusion.Blazor;
    using Syncfusion.Blazor.Grids;
    using Syncfusion.Blazor.Data;
    using System.Security.Claims;
    using System.Net.Http.Json;

    public partial class SalesPerson : ComponentBase
    {
        /// <summary>
        /// Every integer passed to the builder is a sequence position that Blazor uses to compare
        /// one render with the next. The numbers must stay constant and rise in source order, so
        /// adding an attribute means renumbering everything after it.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.Pantheon_SalesPersonModel>>(0);
            __builder.AddAttribute(1, "ID", "Grid");
            __builder.AddAttribute(2, "AllowPaging", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(3, "AllowFiltering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(4, "AllowExcelExport", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(5, "AllowResizing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(6, "AllowSorting", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // The toolbar holds only the export button, whose item id ToolbarClick expects to be
            // "Grid_excelexport": the grid ID "Grid" joined to the export item name.
            __builder.AddAttribute(7, "Toolbar", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(new List<string>() { "ExcelExport" }));
            __builder.AddAttribute(8, "Width", "100%");
            // Height is fixed at 550 pixels however many of the 50 rows per page come back, while
            // width follows the container.
            __builder.AddAttribute(9, "Height", "550");
            __builder.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridFilterSettings>(11);
                __builder2.AddAttribute(12, "Type", (Syncfusion.Blazor.Grids.FilterType)(Syncfusion.Blazor.Grids.FilterType.Menu));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(13, "\n    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridPageSettings>(14);
                // PageSizes set to true shows a page-size chooser in the pager, and PageSize
                // starts it at 50 rows.
                __builder2.AddAttribute(15, "PageSizes", true);
                __builder2.AddAttribute(16, "PageSize", (System.Int32)(50));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(17, "\n    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Data.SfDataManager>(18);
                // This is the same dictionary object that OnInitializedAsync fills. The first
                // render can happen while that method is still awaiting the token, so at that
                // point the URL is already set but the dictionary may still be empty.
                __builder2.AddAttribute(19, "Headers", (System.Collections.Generic.IDictionary<System.String, System.String>)(HeaderData));
                __builder2.AddAttribute(20, "Url", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(ApiAddNewSettingsUrl));
                // UrlAdaptor sends the grid's data requests, including paging, sorting and
                // filtering state, to Url, so the endpoint must answer in the shape that adaptor
                // expects.
                __builder2.AddAttribute(21, "Adaptor", (Syncfusion.Blazor.Adaptors)(Adaptors.UrlAdaptor));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(22, "\n    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumns>(23);
                __builder2.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(25);
                    // Field must match a property name on Pantheon_SalesPersonModel. Each of the
                    // three columns is marked required and given a width of 150.
                    __builder3.AddAttribute(26, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("Id"));
                    __builder3.AddAttribute(27, "HeaderText", "Id");
                    __builder3.AddAttribute(28, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(29, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(30, "\n        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(31);
                    __builder3.AddAttribute(32, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("Name"));
                    __builder3.AddAttribute(33, "HeaderText", "Name");
                    __builder3.AddAttribute(34, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(35, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(36, "\n        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(37);
                    __builder3.AddAttribute(38, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("Email"));
                    __builder3.AddAttribute(39, "HeaderText", "Email");
                    __builder3.AddAttribute(40, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(41, "Width", "150");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Runs once the grid instance exists and stores it in Grid. Before that, Grid is null,
            // so ToolbarClick would fail if it were called earlier.
            __builder.AddComponentReferenceCapture(42, (__value) => {
                Grid = (Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.Pantheon_SalesPersonModel>)__value;
            }
            );
            __builder.CloseComponent();
            __builder.AddMarkupContent(43, "\n\n");
            // Makes the grid header stick 56 pixels from the top of the viewport, which the inline
            // CSS comment ties to the height of the top menu. z-index 1 keeps the header above
            // rows that scroll beneath it.
            __builder.AddMarkupContent(44, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }
    }
}
#pragma warning restore 1591
