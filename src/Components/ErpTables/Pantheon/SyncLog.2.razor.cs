/*
 * Builds the sync-log page's markup: a Syncfusion grid with paging, menu filtering, sorting,
 * resizing, column reordering and an Excel export toolbar button. Its rows come from a data
 * manager pointed at ApiAddNewSettingsUrl, with HeaderData as request headers. Five columns are
 * bound by name to properties of Pantheon_SyncLogModel, and the grid instance is captured into
 * Grid for the code-behind. A trailing style block pins the header under the top menu.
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

    public partial class SyncLog : ComponentBase
    {
        /// <summary>
        /// The integers given to each builder call are fixed sequence positions that Blazor uses
        /// when comparing renders. They must stay unique and rising in source order, so inserting a
        /// column or attribute shifts every number after it.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.Pantheon_SyncLogModel>>(0);
            __builder.AddAttribute(1, "ID", "Grid");
            __builder.AddAttribute(2, "AllowPaging", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(3, "AllowFiltering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(4, "AllowExcelExport", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(5, "AllowResizing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // Reordering lets users drag column headers into a different order in the browser. It
            // does not change the Field bindings below.
            __builder.AddAttribute(6, "AllowReordering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            __builder.AddAttribute(7, "AllowSorting", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // The toolbar has only the export button. ToolbarClick expects its item id to be
            // "Grid_excelexport", the grid ID "Grid" joined to the export item name.
            __builder.AddAttribute(8, "Toolbar", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>(new List<string>() { "ExcelExport" }));
            __builder.AddAttribute(9, "Width", "100%");
            __builder.AddAttribute(10, "Height", "550");
            // The child content holds the grid's settings components in turn: filter settings,
            // page settings, the data manager and the column list.
            __builder.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridFilterSettings>(12);
                // Menu filtering gives each column header its own filter menu instead of a filter
                // row above the data.
                __builder2.AddAttribute(13, "Type", (Syncfusion.Blazor.Grids.FilterType)(Syncfusion.Blazor.Grids.FilterType.Menu));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(14, "\n    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridPageSettings>(15);
                __builder2.AddAttribute(16, "PageSizes", true);
                // Page size starts at 50 rows, and PageSizes set to true lets users pick another
                // size from the pager.
                __builder2.AddAttribute(17, "PageSize", (System.Int32)(50));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(18, "\n    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Data.SfDataManager>(19);
                // HeaderData is the same dictionary object that OnInitializedAsync fills. The
                // first render can happen while that method is still awaiting the token, so the
                // URL is already set but the dictionary may still be empty at that moment.
                __builder2.AddAttribute(20, "Headers", (System.Collections.Generic.IDictionary<System.String, System.String>)(HeaderData));
                __builder2.AddAttribute(21, "Url", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(ApiAddNewSettingsUrl));
                // UrlAdaptor sends each data request, carrying the current paging, sorting and
                // filtering state, to Url, so the endpoint must reply in the format that adaptor
                // expects.
                __builder2.AddAttribute(22, "Adaptor", (Syncfusion.Blazor.Adaptors)(Adaptors.UrlAdaptor));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(23, "\n    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumns>(24);
                __builder2.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(26);
                    // Each Field string must name a property of Pantheon_SyncLogModel. The header
                    // text repeats the field name as written and is not passed through the
                    // localizer.
                    __builder3.AddAttribute(27, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("Uid"));
                    __builder3.AddAttribute(28, "HeaderText", "Uid");
                    __builder3.AddAttribute(29, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(30, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(31, "\n        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(32);
                    // CreateDate is bound like the other columns with no format set, so it appears
                    // in the grid's default format for its type.
                    __builder3.AddAttribute(33, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("CreateDate"));
                    __builder3.AddAttribute(34, "HeaderText", "CreateDate");
                    __builder3.AddAttribute(35, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(36, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(37, "\n        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(38);
                    __builder3.AddAttribute(39, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("Sproc"));
                    __builder3.AddAttribute(40, "HeaderText", "Sproc");
                    __builder3.AddAttribute(41, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(42, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(43, "\n        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(44);
                    __builder3.AddAttribute(45, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("TargetTable"));
                    __builder3.AddAttribute(46, "HeaderText", "TargetTable");
                    __builder3.AddAttribute(47, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(48, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(49, "\n        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(50);
                    __builder3.AddAttribute(51, "Field", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("Result"));
                    __builder3.AddAttribute(52, "HeaderText", "Result");
                    __builder3.AddAttribute(53, "ValidationRules", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Syncfusion.Blazor.Grids.ValidationRules>(new ValidationRules() { Required = true }));
                    __builder3.AddAttribute(54, "Width", "150");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Stores the created grid instance in Grid. Until this runs, Grid is null and
            // ToolbarClick's export call would fail.
            __builder.AddComponentReferenceCapture(55, (__value) => {
                Grid = (Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.Pantheon_SyncLogModel>)__value;
            }
            );
            __builder.CloseComponent();
            __builder.AddMarkupContent(56, "\n\n");
            // Pins the grid header 56 pixels from the top of the viewport, the height the inline
            // CSS comment gives for the top menu. z-index 1 keeps the header above rows that
            // scroll under it.
            __builder.AddMarkupContent(57, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }
    }
}
#pragma warning restore 1591
