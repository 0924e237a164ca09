/*
 * Shows a caller-supplied list of sales items in a paged, filterable, sortable grid with
 * identifier, name and master name columns. On initialization, selectedSalesItems is copied
 * without its null entries into filteredSalesItems, which the render tree binds as the grid's data
 * source. The address for the grid's OData v4 data manager is also built from configuration at
 * that point. Page sizes, filter type, request headers and the failure and completion handlers
 * come from BaseGridComponent. The rendered grid instance is kept in a field once rendering has
 * attached it.
 */
#pragma warning disable 1591

namespace B2BAdmin50.Components.SalesItems
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.JSInterop;
    using B2BAdmin.Models;
    using B2BAdmin.ViewModels;
    using Blazored.LocalStorage;
    using Blazored.SessionStorage;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using Microsoft.JSInterop;
    using System.Collections;
    using System.Text.Json;
    using System.IO;
    using System.Net.Http.Json;
    using Microsoft.AspNetCore.SignalR.Client;
    using Syncfusion.Blazor;
    using System.Data;
    using System.Web;
    using Syncfusion.Blazor.Data;
    using Microsoft.Extensions.Http;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using Microsoft.Extensions.Options;
    using Microsoft.PowerBI.Api.Models;

    #line default
    #line hidden
    #nullable restore
    using System.Timers;

    #line default
    #line hidden
    #nullable disable
    #nullable restore
    using Microsoft.AspNetCore.Components.Rendering;

    #line default
    #line hidden
    #nullable disable
    public class SalesItemsChosenGrid : BaseGridComponent<SalesItemModel>
    {
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree after the grid renders, so it stays
        /// null during OnInitializedAsync and cannot be used there.
        /// </summary>
        private Syncfusion.Blazor.Grids.SfGrid<SalesItemModel> cna;
        #pragma warning disable 1998
        /// <summary>
        /// Builds the grid markup. The integer passed with each call is a sequence number that
        /// identifies that node when renders are compared, so the numbers must stay fixed and
        /// unique rather than computed.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Grids.SfGrid<SalesItemModel>>(0);
            __builder.AddAttribute(1, "ID", "Grid");
            // Bound to the field, so the grid receives whatever list OnInitializedAsync leaves
            // there, including null when no selection was passed.
            __builder.AddAttribute(2, "DataSource", (IEnumerable<SalesItemModel>)filteredSalesItems);
            __builder.AddAttribute(3, "AllowPaging", true);
            __builder.AddAttribute(4, "AllowFiltering", true);
            __builder.AddAttribute(5, "AllowSorting", true);
            __builder.AddAttribute(6, "AllowSelection", true);
            __builder.AddAttribute(7, "Width", "100%");
            __builder.AddAttribute(8, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridPageSettings>(9);
                __builder2.AddAttribute(10, "PageSizes", (object)DefaultPageSizes);
                __builder2.AddAttribute(11, "PageSize", DefaultPageSize);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(12, "\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridFilterSettings>(13);
                // DefaultFilterMenu from the base is cast to the grid's FilterType enum, so its
                // value must be a valid member of that enum.
                __builder2.AddAttribute(14, "Type", (Syncfusion.Blazor.Grids.FilterType)DefaultFilterMenu);
                __builder2.AddAttribute(15, "ShowFilterBarStatus", true);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(16, "\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridEvents<SalesItemModel>>(17);
                // Both handlers are generic base methods closed over SalesItemModel, and creating
                // them with this as receiver makes the component re-render after each callback.
                __builder2.AddAttribute(18, "OnActionFailure",
                    EventCallback.Factory.Create<Syncfusion.Blazor.Grids.FailureEventArgs>(this, OnGridFail<SalesItemModel>));
                __builder2.AddAttribute(19, "OnActionComplete",
                    EventCallback.Factory.Create<Syncfusion.Blazor.Grids.ActionEventArgs<SalesItemModel>>(this, OnGridSuccess<SalesItemModel>));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(20, "\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(21);
                // The data manager sends HeaderData as request headers to ApiUrl and uses the
                // OData v4 adaptor to form its queries.
                __builder2.AddAttribute(22, "Headers", (IDictionary<string, string>)HeaderData);
                __builder2.AddAttribute(23, "Url", ApiUrl);
                __builder2.AddAttribute(24, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(25, "\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridColumns>(26);
                __builder2.AddAttribute(27, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(28);
                    __builder3.AddAttribute(29, "Field", "Identifier");
                    __builder3.AddAttribute(30, "Type", Syncfusion.Blazor.Grids.ColumnType.String);
                    // Header texts are looked up through the localizer by key on every render, so
                    // a missing key shows in the header instead of a translation.
                    __builder3.AddAttribute(31, "HeaderText", (string)Local["SalesItemList_Identifier"]);
                    __builder3.AddAttribute(32, "Width", "20");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(33, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(34);
                    __builder3.AddAttribute(35, "Field", "Name");
                    __builder3.AddAttribute(36, "Type", Syncfusion.Blazor.Grids.ColumnType.String);
                    __builder3.AddAttribute(37, "HeaderText", (string)Local["SalesItemList_ProductName"]);
                    __builder3.AddAttribute(38, "Width", "50");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(39, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(40);
                    __builder3.AddAttribute(41, "Field", "MasterName");
                    __builder3.AddAttribute(42, "Type", Syncfusion.Blazor.Grids.ColumnType.String);
                    __builder3.AddAttribute(43, "HeaderText", (string)Local["SalesItemList_MasterProductName"]);
                    __builder3.AddAttribute(44, "Width", "50");
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            // Runs when the grid component instance is attached and stores it in the field,
            // replacing any earlier reference.
            __builder.AddComponentReferenceCapture(45, __value =>
            {
                cna = (Syncfusion.Blazor.Grids.SfGrid<SalesItemModel>)__value;
            });
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
           
        /// <summary>
        /// Read only in OnInitializedAsync, so a different list passed in later is not copied again
        /// into filteredSalesItems.
        /// </summary>
        [Parameter] public List<SalesItemModel> selectedSalesItems { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The base runs first. If it yields, Blazor can render once before the lines below
            // run, with the grid bound to the initial empty list and ApiUrl not yet set here.
            await base.OnInitializedAsync();
            // Drops null entries, so [A, null, B] becomes [A, B]. A null parameter makes the
            // result null rather than empty.
            filteredSalesItems = selectedSalesItems?.Where(item => item != null).ToList();

            // Plain concatenation adds no separator, so a BasePath of "/app/" gives
            // "/app/api/salesitem" and one without a trailing slash runs the parts together. A
            // missing key yields just "api/salesitem".
            ApiUrl = Configuration["BasePath"] + "api/salesitem";
        }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Starts as an empty list so the grid has a non-null source before initialization assigns
        /// the filtered copy.
        /// </summary>
        public List<SalesItemModel> filteredSalesItems = new List<SalesItemModel>();

	}
}
#pragma warning restore 1591
