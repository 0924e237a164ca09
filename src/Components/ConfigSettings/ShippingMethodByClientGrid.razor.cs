/*
 * Shows the clients linked to one shipping method in a Syncfusion grid built by hand with
 * RenderTreeBuilder instead of Razor markup. On initialization it builds the OData endpoint from
 * the "BasePath" setting and ShippingMethodClientUid, and adds that uid to the request headers. It
 * then loads the client list for the edit dialog's combo box with a bearer-authenticated GET. The
 * grid's SfDataManager loads, adds, edits and deletes rows through that endpoint. Failures and
 * completions go to the base class's OnGridFail and OnGridSuccess handlers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using B2BAdmin.Models;
using Newtonsoft.Json.Linq;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.ConfigSettings
{
    public class ShippingMethodByClientGrid : BaseGridComponent<Client>
    {
        /// <summary>
        /// The bearer token for the client-list request is read through this property each time it
        /// is used, not stored separately.
        /// </summary>
        private string lToken => clv;
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private LocalState localState { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public Guid ShippingMethodClientUid { get; set; }

        /// <summary>
        /// Holds the client choices for the edit combo box; it starts empty and is replaced as a
        /// whole by GetTypesList, so the combo only has items after that call finishes.
        /// </summary>
        List<KeyValueModel> TypeShortList = new();

        /// <summary>
        /// OnInitializedAsync overwrites this with a URL built from configuration, so a value
        /// passed in by a parent does not last past initialization.
        /// </summary>
        [Parameter]
        public string ApiShippingMethodByClient { get; set; }

        /// <summary>
        /// Filled in by the component reference capture in BuildGridContent, so it stays null until
        /// the grid content has rendered once.
        /// </summary>
        public SfDataManager dm { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        /// they must not be computed or reused for another position when this tree is changed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The bootstrap card wrapper is five nested elements, and the five CloseElement calls
            // at the end must match these opens in order.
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
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-content");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");
            builder.OpenComponent<SfGrid<Client>>(14);
            builder.AddAttribute(15, "ID", "Grid");
            builder.AddAttribute(16, "AllowPaging", true);
            builder.AddAttribute(17, "AllowFiltering", true);
            builder.AddAttribute(18, "AllowSorting", true);
            builder.AddAttribute(19, "Toolbar", (object)Toolbaritems);
            builder.AddAttribute(20, "Width", "100%");
            // The grid's settings, events, data manager and columns come from BuildGridContent,
            // passed as its child content.
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildGridContent);
            // Keeps the rendered grid instance in Grid so Refresh and OnActionBegin can call into
            // it.
            builder.AddComponentReferenceCapture(106, value => Grid = (SfGrid<Client>)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(22);
            builder.AddAttribute(23, "AllowAdding", true);
            builder.AddAttribute(24, "AllowEditing", true);
            builder.AddAttribute(25, "ShowDeleteConfirmDialog", true);
            builder.AddAttribute(26, "AllowDeleting", true);
            // Dialog mode makes add and edit open a popup, where the external_uid column shows
            // ClientEditTemplate in place of a plain text box.
            builder.AddAttribute(27, "Mode", (object)EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(29);
            builder.AddAttribute(30, "Type", (object)Syncfusion.Blazor.Grids.FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(32);
            builder.AddAttribute(33, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(34, "PageSize", (object)DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(36);
            builder.AddAttribute(37, "Type", (object)DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<Client>>(39);
            builder.AddAttribute(40, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(OnGridFail<Client>)));
            builder.AddAttribute(41, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<Client>>(this, new Action<ActionEventArgs<Client>>(OnGridSuccess<Client>)));
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(43);
            // HeaderData gets its ShippingMethodClientUid entry in OnInitializedAsync, so requests
            // made by the data manager carry that uid as a header as well as in the URL.
            builder.AddAttribute(44, "Headers", (object)HeaderData);
            builder.AddAttribute(45, "Url", ApiShippingMethodByClient);
            // With the OData v4 adaptor, paging, sorting and filtering become query options on
            // this URL instead of being done in the browser.
            builder.AddAttribute(46, "Adaptor", (object)Adaptors.ODataV4Adaptor);
            builder.AddComponentReferenceCapture(47, value => dm = (SfDataManager)value);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(49);
            builder.AddAttribute(50, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(51);
            builder.AddAttribute(52, "Field", "uid");
            builder.AddAttribute(53, "HeaderText", (string)Local["ShippingMethodByClientGrid_Uid"]);
            // The hidden uid column is the primary key, which the grid uses to find the row for
            // edit and delete requests.
            builder.AddAttribute(54, "IsPrimaryKey", true);
            builder.AddAttribute(55, "Visible", false);
            builder.AddAttribute(56, "Width", "0");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(58);
            builder.AddAttribute(59, "Field", "external_uid");
            builder.AddAttribute(60, "Visible", true);
            builder.AddAttribute(61, "HeaderText", (string)Local["ShippingMethodByClientGrid_ClientExternalUid"]);
            builder.AddAttribute(62, "Type", (object)ColumnType.String);
            builder.AddAttribute(63, "Width", "15");
            // Editing external_uid shows a client combo box in place of a text input; see
            // ClientEditTemplate.
            builder.AddAttribute(64, "EditTemplate", (RenderFragment<object>)ClientEditTemplate);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(84);
            builder.AddAttribute(85, "Field", "name");
            builder.AddAttribute(86, "Type", (object)ColumnType.String);
            builder.AddAttribute(87, "HeaderText", (string)Local["ShippingMethodByClientGrid_Name"]);
            builder.AddAttribute(88, "Width", "15");
            // Contains filtering matches any part of the name, so a filter of "ab" matches "Cabo".
            builder.AddAttribute(89, "FilterSettings", (object)new Syncfusion.Blazor.Grids.FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(91);
            builder.AddAttribute(92, "Field", "giro");
            builder.AddAttribute(93, "Visible", true);
            builder.AddAttribute(94, "HeaderText", (string)Local["ShippingMethodByClientGrid_Giro"]);
            builder.AddAttribute(95, "Width", "15");
            builder.AddAttribute(96, "Type", (object)ColumnType.String);
            builder.AddAttribute(97, "FilterSettings", (object)new Syncfusion.Blazor.Grids.FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(99);
            builder.AddAttribute(100, "Field", "code");
            builder.AddAttribute(101, "Visible", true);
            builder.AddAttribute(102, "HeaderText", (string)Local["ShippingMethodByClientGrid_IdentificationNumber"]);
            builder.AddAttribute(103, "Type", (object)ColumnType.String);
            builder.AddAttribute(104, "FilterSettings", (object)new Syncfusion.Blazor.Grids.FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
            builder.AddAttribute(105, "Width", "15");
            builder.CloseComponent();
        }

        /// <summary>
        /// The context is the row being edited, cast to Client. Choosing an item writes its Id into
        /// client.uid, the row's primary key, and not into external_uid.
        /// </summary>
        private RenderFragment ClientEditTemplate(object context) => builder =>
        {
            var client = context as Client;

            builder.OpenElement(65, "label");
            builder.AddAttribute(66, "class", "e-label-top");
            builder.AddContent(67, (string)Local["ShippingMethodByClientGrid_Clients"]);
            builder.CloseElement();

            builder.OpenComponent<SfComboBox<Guid, KeyValueModel>>(69);
            builder.AddAttribute(70, "AllowFiltering", true);
            builder.AddAttribute(71, "DataSource", (object)(IEnumerable<KeyValueModel>)TypeShortList);
            // Binds to the list loaded by GetTypesList at the time of rendering; the list is
            // replaced, not changed in place, when it loads.
            builder.AddAttribute(72, "EnableVirtualization", true);
            // Together with virtualization, LocalDataQuery's Take(10) limits each batch the combo
            // box pulls from the list to ten items.
            builder.AddAttribute(73, "Query", (object)LocalDataQuery);
            builder.AddAttribute(74, "IgnoreAccent", true);
            builder.AddAttribute(75, "Placeholder", (string)Local["Placeholder_choose_client"]);
            builder.AddAttribute(76, "Value", (object)client.uid);
            builder.AddAttribute(77, "ValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid value) => { client.uid = value; }));
            builder.AddAttribute(78, "ValueExpression", (object)(System.Linq.Expressions.Expression<Func<Guid>>)(() => client.uid));
            builder.AddAttribute(79, "ChildContent", (RenderFragment)(fieldBuilder =>
            {
                fieldBuilder.OpenComponent<ComboBoxFieldSettings>(80);
                // Maps the combo box to KeyValueModel: Name is what the user sees and Id is the
                // Guid stored on selection.
                fieldBuilder.AddAttribute(81, "Text", "Name");
                fieldBuilder.AddAttribute(82, "Value", "Id");
                fieldBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            ApiShippingMethodByClient = $"{Configuration["BasePath"]}api/ShippingMethodClient/{ShippingMethodClientUid.ToString()}";
            HeaderData["ShippingMethodClientUid"] = ShippingMethodClientUid.ToString();

            // Awaited last, so the URL and header are set before the client list request runs.
            await GetTypesList();
        }

        private async Task GetTypesList()
        {
            var url = $"{Configuration["BasePath"]}api/GetClientListForCbx";

            var requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
            // The token comes from lToken; this request uses HttpClient directly and does not go
            // through HeaderData.
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", lToken);

            using var httpResponse = await Http.SendAsync(requestMessage);
            // The JSON body is read whatever the response status is, and the result replaces
            // TypeShortList.
            var result = await httpResponse.Content.ReadFromJsonAsync<List<KeyValueModel>>();
            TypeShortList = result;
        }

        /// <summary>
        /// Only the edit combo box uses this query; it caps each fetch at ten items.
        /// </summary>
        public Syncfusion.Blazor.Data.Query LocalDataQuery = new Syncfusion.Blazor.Data.Query().Take(10);
        public async void OnActionBegin(ActionEventArgs<Client> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Add || Args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit)
            {
                await Grid.ShowColumns("uid", "HeaderText");
            }
        }

        public void Refresh()
        {
            // Makes the grid fetch its current page again through the data manager, so other
            // components can show changes made outside the grid.
            Grid.Refresh();
        }

        /// <summary>
        /// The built-in toolbar commands Add, Edit and Delete are passed to the grid in
        /// BuildRenderTree.
        /// </summary>
        List<object> Toolbaritems = new()
            {
                "Add", "Edit", "Delete"
            };
    }
}
