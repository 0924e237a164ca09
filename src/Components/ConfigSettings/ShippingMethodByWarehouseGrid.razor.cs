/*
 * Shows a card holding a Syncfusion grid of warehouses for one shipping method, with rows loaded
 * from an OData v4 endpoint. OnInitializedAsync builds the endpoint URL from the configured
 * BasePath and the ShippingMethodWarehouseUid parameter, and puts the same uid into HeaderData.
 * BuildRenderTree then passes that URL and HeaderData to the grid's SfDataManager. Page sizes,
 * filter type and the failure and success handlers all come from the BaseGridComponent base class.
 */
using B2BAdmin.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Components.ConfigSettings
{
    public class ShippingMethodByWarehouseGrid : BaseGridComponent<Warehouse>
    {
        private SfGrid<Warehouse> cna;
        [Parameter] public Guid ShippingMethodWarehouseUid { get; set; }
        /// <summary>
        /// Any value a parent passes here is replaced in OnInitializedAsync.
        /// </summary>
        [Parameter] public string ApiShippingMethodWarehouse { get; set; }
        [Inject] HttpClient Http { get; set; }
        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }
        public SfDataManager dm { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The base initialization is awaited before this class writes to HeaderData.
            await base.OnInitializedAsync();

            // The parts are joined with no separator, so BasePath must end with a slash; for
            // example "/b2b/" gives "/b2b/api/ShippingMethodWarehouse/" followed by the uid.
            ApiShippingMethodWarehouse = Configuration["BasePath"] + "api/ShippingMethodWarehouse/" + ShippingMethodWarehouseUid.ToString();
            // The uid goes both in the URL path and in the headers sent with every data request.
            HeaderData["ShippingMethodWarehouseUid"] = ShippingMethodWarehouseUid.ToString();

        }

        /// <summary>
        /// The render tree is built by hand, so every sequence number is a fixed literal; keep them
        /// fixed and in increasing order, or Blazor's diffing can pair up the wrong nodes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card mt-1");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-header");
            builder.OpenElement(6, "p");
            builder.AddAttribute(7, "class", "card-text");
            builder.AddContent(8, (string)Local[""]);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(9, "\n        ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-content");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");

            builder.OpenComponent<SfGrid<Warehouse>>(14);
            builder.AddAttribute(15, "ID", "Grid");
            builder.AddAttribute(16, "AllowPaging", true);
            builder.AddAttribute(17, "AllowFiltering", true);
            builder.AddAttribute(18, "AllowSorting", true);
            builder.AddAttribute(19, "Width", "100%");
            // The grid's child content declares the page settings, filter settings, events, data
            // source and columns.
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(21);
                gridBuilder.AddAttribute(22, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(23, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(24, "\n                    ");

                gridBuilder.OpenComponent<GridFilterSettings>(25);
                gridBuilder.AddAttribute(26, "Type", DefaultFilterMenu);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(27, "\n                    ");

                gridBuilder.OpenComponent<GridEvents<Warehouse>>(28);
                // Failed and completed grid actions go to the base class's generic handlers,
                // closed over Warehouse.
                gridBuilder.AddAttribute(29, "OnActionFailure",
                    EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<Warehouse>));
                gridBuilder.AddAttribute(30, "OnActionComplete",
                    EventCallback.Factory.Create<ActionEventArgs<Warehouse>>(this, OnGridSuccess<Warehouse>));
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(31, "\n                    ");

                // With the OData v4 adaptor, the grid's paging, sorting and filtering become query
                // options on Url, and HeaderData is sent as the request headers.
                gridBuilder.OpenComponent<SfDataManager>(32);
                gridBuilder.AddAttribute(33, "Headers", HeaderData);
                gridBuilder.AddAttribute(34, "Url", ApiShippingMethodWarehouse);
                gridBuilder.AddAttribute(35, "Adaptor", Adaptors.ODataV4Adaptor);
                // dm is set to the rendered SfDataManager instance.
                gridBuilder.AddComponentReferenceCapture(36, value => dm = (SfDataManager)value);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(37, "\n                    ");

                gridBuilder.OpenComponent<GridColumns>(38);
                gridBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(40);
                    // Field is the property path the grid reads from each row and uses in its
                    // OData queries.
                    columnsBuilder.AddAttribute(41, "Field", "ExternalWarehouseID");
                    columnsBuilder.AddAttribute(42, "Visible", true);
                    columnsBuilder.AddAttribute(43, "HeaderText", (string)Local["ShippingMethodByWarehouseGrid_WarehouseExternalUid"]);
                    columnsBuilder.AddAttribute(44, "Type", ColumnType.String);
                    // Both columns get the same width, so they split the grid's full width
                    // equally.
                    columnsBuilder.AddAttribute(45, "Width", "15");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(46, "\n                       ");

                    columnsBuilder.OpenComponent<GridColumn>(47);
                    columnsBuilder.AddAttribute(48, "Field", "name");
                    columnsBuilder.AddAttribute(49, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(50, "HeaderText", (string)Local["ShippingMethodByWarehouseGrid_Name"]);
                    columnsBuilder.AddAttribute(51, "Width", "15");
                    // Only this column overrides the filter operator, so filtering on "north"
                    // matches any name that contains it.
                    columnsBuilder.AddAttribute(52, "FilterSettings", new FilterSettings { Operator = Operator.Contains });
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // cna is captured on each render so this class can reach the grid instance.
            builder.AddComponentReferenceCapture(53, value => cna = (SfGrid<Warehouse>)value);
            // This closes the grid component; the four CloseElement calls that follow close the
            // card-body, card-content, card and col-12 divs, from innermost to outermost.
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }

}
