/*
 * Renders a card holding a Syncfusion grid of Client rows for one payment-method identifier, with
 * rows loaded from an OData v4 endpoint. OnInitializedAsync builds the endpoint URL from the
 * configured base path and PaymentMethodClientUid, and stores that identifier in the inherited
 * HeaderData dictionary. The render methods then pass both values to the SfDataManager, so they
 * must be set before the first render. BuildRenderTree emits the card and grid, and
 * BuildGridContent adds paging, filtering, events, the data manager and the columns. Grid failures
 * and completed actions go to the inherited OnGridFail and OnGridSuccess handlers.
 */
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using B2BAdmin.Models;
using Syncfusion.Blazor.Grids;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Components.ConfigSettings
{
    public class PaymentMethodByClientGrid: BaseGridComponent<Client>
    {
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it stays null until the grid
        /// has rendered once.
        /// </summary>
        private SfGrid<Client> cna;
        [Parameter] 
        public Guid PaymentMethodClientUid { get; set; }
        /// <summary>
        /// Save the url we will use for the api call
        /// </summary>
        [Parameter]
        public string ApiPaymentMethodClientUid { get; set; }
        
        [Inject]
        private HttpClient Http { get; set; }
        
        [Inject] 
        private IStringLocalizer<Admin> Local { get; set; }
        
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Assigned by the reference capture in BuildGridContent after rendering, and null before
        /// then.
        /// </summary>
        public SfDataManager dm { get; set; }
        
        protected override async Task OnInitializedAsync()
        {
            // Base initialization runs first, so the writes to HeaderData below happen after it.
            await base.OnInitializedAsync();

            // Plain concatenation adds no separator, so BasePath must end with a slash. For
            // example, "/app/" yields "/app/api/PaymentMethodClient/" followed by the Guid.
            this.ApiPaymentMethodClientUid = this.Configuration["BasePath"] + "api/PaymentMethodClient/" + this.PaymentMethodClientUid.ToString();
            // The indexer overwrites any existing entry instead of throwing, so a repeated
            // initialization just replaces the value sent with each data request.
            this.HeaderData["PaymentMethodClientUid"] = this.PaymentMethodClientUid.ToString();
        }

        /// <summary>
        /// Sequence numbers are fixed literals that increase in source order, because Blazor's
        /// diffing matches frames by them. Computing them at runtime would break that matching.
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
            builder.AddContent(8, this.Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card-content");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card-body");

            builder.OpenComponent<SfGrid<Client>>(13);
            builder.AddAttribute(14, "ID", "Grid");
            builder.AddAttribute(15, "AllowPaging", true);
            builder.AddAttribute(16, "AllowFiltering", true);
            builder.AddAttribute(17, "AllowSorting", true);
            builder.AddAttribute(18, "Width", "100%");
            // Grid content comes from BuildGridContent, whose sequence numbers restart at 0
            // because each RenderFragment has its own sequence space.
            builder.AddAttribute(19, "ChildContent", (RenderFragment)this.BuildGridContent);
            builder.AddComponentReferenceCapture(20, grid => this.cna = (SfGrid<Client>)grid);
            builder.CloseComponent();

            // These four closes end card-body, card-content, the card and the outer col-12 div, in
            // reverse order of opening.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(0);
            builder.AddAttribute(1, "PageSizes", this.DefaultPageSizes);
            builder.AddAttribute(2, "PageSize", this.DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(3);
            builder.AddAttribute(4, "Type", this.DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<Client>>(5);
            builder.AddAttribute(6, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(this.OnGridFail<Client>)));
            builder.AddAttribute(7, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<Client>>(this, new Action<ActionEventArgs<Client>>(this.OnGridSuccess<Client>)));
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(8);
            // The same dictionary instance is passed, so it carries the identifier header written
            // in OnInitializedAsync.
            builder.AddAttribute(9, "Headers", this.HeaderData);
            builder.AddAttribute(10, "Url", this.ApiPaymentMethodClientUid);
            // The OData v4 adaptor turns the grid's paging, sorting and filtering into query
            // options on Url, so the server applies them.
            builder.AddAttribute(11, "Adaptor", Adaptors.ODataV4Adaptor);
            builder.AddComponentReferenceCapture(12, manager => this.dm = (SfDataManager)manager);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(13);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)this.BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "uid");
            builder.AddAttribute(2, "HeaderText", this.Local["PaymentMethodByClientGrid_Uid"].Value);
            // This hidden, zero-width key column lets the grid tell rows apart without showing the
            // value.
            builder.AddAttribute(3, "IsPrimaryKey", true);
            builder.AddAttribute(4, "Visible", false);
            builder.AddAttribute(5, "Width", "0");
            builder.CloseComponent();

            // Only this column is passed false, so it keeps the grid's default filter operator
            // while the other three use Contains.
            this.AddTextColumn(builder, 6, "external_uid", "PaymentMethodByClientGrid_ClientExternalUid", false);
            this.AddTextColumn(builder, 7, "name", "PaymentMethodByClientGrid_Name", true);
            this.AddTextColumn(builder, 8, "giro", "PaymentMethodByClientGrid_Giro", true);
            this.AddTextColumn(builder, 9, "code", "PaymentMethodByClientGrid_IdentificationNumber", true);
        }

        private void AddTextColumn(RenderTreeBuilder builder, int sequence, string field, string headerKey, bool containsFilter)
        {
            // A region gives each call its own sequence space, so the literal numbers inside can
            // repeat across the four calls without clashing.
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "Visible", true);
            builder.AddAttribute(3, "HeaderText", this.Local[headerKey].Value);
            builder.AddAttribute(4, "Type", ColumnType.String);
            builder.AddAttribute(5, "Width", "15");
            // When the flag is false, sequence 6 is skipped, which is allowed because sequence
            // numbers only need to increase.
            if (containsFilter)
            {
                builder.AddAttribute(6, "FilterSettings", new FilterSettings { Operator = Operator.Contains });
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
