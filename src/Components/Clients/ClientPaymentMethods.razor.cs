/*
 * Shows one client's payment methods in a Syncfusion grid that pages, filters and sorts, with rows
 * added and deleted through a dialog. The grid's data manager sends its requests to ApiUrl and
 * passes the client as a ClientId header; both values are set in OnInitializedAsync. Clicking the
 * Add toolbar button loads the full set of payment methods into paymentMethodsList. The Name
 * column's edit dropdown reads that list, and the Guid picked there is written into the edited
 * row's Uid.
 */
#pragma warning disable CS8618
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.Clients
{
    public class ClientPaymentMethods: BaseGridComponent<PaymentMethodModel>
    {
        private SfGrid<PaymentMethodModel> cna;
        [Parameter]
        public Guid ClientId { get; set; }
        /// <summary>
        /// Starts empty, so the dropdown has no items until the first Add click loads them; each
        /// load replaces the whole list rather than adding to it.
        /// </summary>
        public List<PaymentMethodModel> paymentMethodsList = new List<PaymentMethodModel>();
        #region Fields
        #region OverWrite with real data access
        [Inject] HttpClient Http { get; set; }
        [Inject] IStringLocalizer<Localization.Admin> Local { get; set; } = null!;
        [Inject] IConfiguration Configuration { get; set; } = null!;
        #endregion
        #endregion
        #region Layout
        /// <summary>
        /// The markup is built by hand, and every sequence number is a fixed literal; Blazor's
        /// diffing matches frames between renders by these numbers, so they must stay constant per
        /// call site and never be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<PaymentMethodModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            builder.AddAttribute(5, "Width", "100%");
            builder.AddAttribute(6, "Toolbar", (object)new List<string> { "Add", "Delete" });
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridEditSettings>(8);
                gridBuilder.AddAttribute(9, "AllowAdding", true);
                gridBuilder.AddAttribute(10, "AllowEditing", true);
                gridBuilder.AddAttribute(11, "ShowDeleteConfirmDialog", true);
                gridBuilder.AddAttribute(12, "AllowDeleting", true);
                // Dialog mode makes both adding and editing open a popup that renders each
                // column's EditTemplate in place of the default editors.
                gridBuilder.AddAttribute(13, "Mode", EditMode.Dialog);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridPageSettings>(15);
                gridBuilder.AddAttribute(16, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(17, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridFilterSettings>(19);
                gridBuilder.AddAttribute(20, "Type", DefaultFilterMenu);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<PaymentMethodModel>>(22);
                // This fires for every toolbar item, so ToolbarClickHandler itself picks out the
                // Add button.
                gridBuilder.AddAttribute(23, "OnToolbarClick", EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ToolbarClickHandler));
                gridBuilder.AddAttribute(24, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<PaymentMethodModel>));
                gridBuilder.AddAttribute(25, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<PaymentMethodModel>>(this, OnGridSuccess<PaymentMethodModel>));
                gridBuilder.CloseComponent();

                // With UrlAdaptor, the grid sends its paging, filter, sort and edit requests to
                // ApiUrl and adds HeaderData as request headers; both are read when the grid
                // renders, which is why OnInitializedAsync fills them in.
                gridBuilder.OpenComponent<SfDataManager>(27);
                gridBuilder.AddAttribute(28, "Headers", (object)HeaderData);
                gridBuilder.AddAttribute(29, "Url", ApiUrl);
                gridBuilder.AddAttribute(30, "Adaptor", Adaptors.UrlAdaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(32);
                gridBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(34);
                    // The hidden Uid column is the primary key the grid uses to identify rows in
                    // edit and delete requests.
                    columnsBuilder.AddAttribute(35, "Field", "Uid");
                    columnsBuilder.AddAttribute(36, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(37, "Visible", false);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(39);
                    columnsBuilder.AddAttribute(40, "Field", "Name");
                    columnsBuilder.AddAttribute(41, "HeaderText", Local["PaymentMethod_Name"].Value);
                    columnsBuilder.AddAttribute(42, "Width", "30");
                    columnsBuilder.AddAttribute(43, "EditTemplate", (RenderFragment<object>)(context => editBuilder =>
                    {
                        editBuilder.OpenElement(44, "label");
                        editBuilder.AddAttribute(45, "class", "e-label-top");
                        editBuilder.AddContent(46, Local["PaymentMethod_Name"].Value);
                        editBuilder.CloseElement();

                        // ValueExpression names the bound field for form validation; together with
                        // Value and ValueChanged it forms a hand-written two-way binding to the
                        // row's Uid.
                        Expression<Func<Guid>> valueExpression = () => (context as PaymentMethodModel).Uid;
                        editBuilder.OpenComponent<SfDropDownList<Guid, PaymentMethodModel>>(48);
                        editBuilder.AddAttribute(49, "DataSource", (object)paymentMethodsList);
                        editBuilder.AddAttribute(50, "Value", (context as PaymentMethodModel).Uid);
                        // The selected Guid goes straight into the edited row's Uid, which is also
                        // the grid's primary key. For example, picking a method whose Uid is G
                        // makes the saved row carry G as both its key and its chosen method.
                        editBuilder.AddAttribute(51, "ValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid value) => (context as PaymentMethodModel).Uid = value));
                        editBuilder.AddAttribute(52, "ValueExpression", valueExpression);
                        editBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(fieldsBuilder =>
                        {
                            // Name is used as the display text and Uid as the value, so every item
                            // in paymentMethodsList needs both properties filled.
                            fieldsBuilder.OpenComponent<DropDownListFieldSettings>(54);
                            fieldsBuilder.AddAttribute(55, "Text", "Name");
                            fieldsBuilder.AddAttribute(56, "Value", "Uid");
                            fieldsBuilder.CloseComponent();
                        }));
                        editBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(58);
                    columnsBuilder.AddAttribute(59, "Field", "Description");
                    columnsBuilder.AddAttribute(60, "HeaderText", Local["PaymentMethod_Description"].Value);
                    columnsBuilder.AddAttribute(61, "Width", "70");
                    // This empty template leaves the Description column with no input in the edit
                    // dialog.
                    columnsBuilder.AddAttribute(62, "EditTemplate", (RenderFragment<object>)(context => editBuilder => { }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // The grid reference is captured into this class's field cna, which is where the
            // code can reach the live grid.
            builder.AddComponentReferenceCapture(63, value => cna = (SfGrid<PaymentMethodModel>)value);
            builder.CloseComponent();
        }
        #endregion
        #region Lifecycle
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Blazor assigns ClientId before OnInitializedAsync runs, so the header carries the
            // real client id. The method runs once per component instance, so this Add is reached
            // once per instance.
            HeaderData.Add("ClientId", ClientId.ToString());
            // BasePath is joined to the route with no separator, so it must end with a slash; for
            // example, "/app/" gives "/app/api/PaymentMethodBySpecificClient".
            ApiUrl = Configuration["BasePath"] + "api/PaymentMethodBySpecificClient";
        }
        #endregion
        /// <summary>
        /// Sends an authenticated GET to the PaymentMethodsCmb route and reads the JSON body as a
        /// list of PaymentMethodModel, which then replaces paymentMethodsList for the Name
        /// dropdown.
        /// </summary>
        protected async Task GetPeymentMethods()
        {
            var url = Configuration["BasePath"] + "api/PaymentMethodsCmb";

            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
            // The Bearer credential clv is set on this one request message only, so the default
            // headers of the injected HttpClient stay unchanged.
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);

            // The using declaration disposes the response when the method ends, which is after the
            // body has been read.
            using var httpResponse = await Http.SendAsync(requestMessage);

            var result = await httpResponse.Content.ReadFromJsonAsync<List<PaymentMethodModel>>();
            paymentMethodsList = result;
        }
        public async Task ToolbarClickHandler(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // The item id is the grid ID "Grid" set in BuildRenderTree plus the suffix "_add", so
            // changing that ID means changing this string too; the handler awaits the load before
            // it returns.
            if (args.Item.Id == "Grid_add")
            {
                await GetPeymentMethods();
            }
        }
    }
}
#pragma warning restore CS8618
