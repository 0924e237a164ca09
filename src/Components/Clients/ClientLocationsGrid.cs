/*
 * Renders a card holding a Syncfusion data grid of one client's locations, built by hand with
 * RenderTreeBuilder instead of Razor markup. On initialization the client id goes into the header
 * dictionary, and both OData endpoint URLs are formed from the configured base path.
 * BuildRenderTree lays out the card and the grid. BuildGridContent adds the edit, paging, event
 * and data settings, and BuildColumns defines the columns. The sales person column is edited
 * through a combo box from BuildSalesPersonEditor, which loads its choices from a second endpoint
 * with the same headers.
 */
using System;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;

// ReSharper disable RequiredBaseTypesIsNotInherited

namespace B2BAdmin50.Components.Clients
{
    /// <summary>
    /// Grid of client locations. The header dictionary, URL, page sizes and event handlers come
    /// from the base grid component, and this class supplies the layout and columns.
    /// </summary>
    public class ClientLocationsGrid : BaseGridComponent<ClientLocationModel>
    {
        [Parameter]
        public Guid ClientId { get; set; }

        /// <summary>
        /// OData endpoint for the users offered in the sales person combo box; it is filled in by
        /// OnInitializedAsync.
        /// </summary>
        public string ApiMasterClientUsersUrl { get; set; }

        [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }
        

        /// <summary>
        /// The base initialization runs first, then the client id and both URLs are set. The render
        /// methods read ApiUrl and ApiMasterClientUsersUrl, so they rely on this having run.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Both data managers receive this same dictionary as their Headers, so every grid and
            // combo box request carries the current client id.
            HeaderData["CurrentClientId"] = ClientId.ToString();

            // This is plain string concatenation, so BasePath must end with a slash; for example,
            // a BasePath of "/admin/" yields "/admin/api/masterclientusermodels".
            ApiMasterClientUsersUrl = Configuration["BasePath"] + "api/masterclientusermodels";
            ApiUrl = Configuration["BasePath"] + "api/clientlocation";
        }

        /// <summary>
        /// Blazor's diffing matches elements between renders by their sequence numbers. The numbers
        /// at each call site must stay constant and unique within a method when the layout is
        /// edited.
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

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-content");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");
            // Places the content of BaseComponent.InfoPanelContent inside the card body, above the
            // grid.
            builder.AddContent(14, BaseComponent.InfoPanelContent);

            builder.OpenComponent<SfGrid<ClientLocationModel>>(16);
            builder.AddAttribute(17, "ID", "Grid");
            builder.AddAttribute(18, "AllowPaging", true);
            builder.AddAttribute(19, "AllowFiltering", true);
            builder.AddAttribute(20, "AllowExcelExport", true);
            builder.AddAttribute(21, "AllowSorting", true);
            builder.AddAttribute(22, "Width", "100%");
            // The toolbar buttons work together with the add, edit and delete permissions set in
            // GridEditSettings.
            builder.AddAttribute(23, "Toolbar", new List<string> { "Add", "Edit", "Delete" });
            // The grid's children come from BuildGridContent, passed as a render fragment so they
            // are built inside the grid component.
            builder.AddAttribute(24, "ChildContent", (RenderFragment)BuildGridContent);
            // Stores the rendered grid instance in Grid once rendering has happened, so Grid can
            // only be used after the first render.
            builder.AddComponentReferenceCapture(100, value => Grid = (SfGrid<ClientLocationModel>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(25);
            builder.AddAttribute(26, "AllowAdding", true);
            builder.AddAttribute(27, "AllowEditing", true);
            builder.AddAttribute(28, "ShowDeleteConfirmDialog", true);
            builder.AddAttribute(29, "AllowDeleting", true);
            // In Dialog mode, adding and editing open a modal that renders the column editors,
            // including the edit templates from BuildColumns.
            builder.AddAttribute(30, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(32);
            builder.AddAttribute(33, "PageSizes", DefaultPageSizes);
            builder.AddAttribute(34, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            // Failed actions and completed actions are routed to the base class handlers for the
            // location model.
            builder.OpenComponent<GridEvents<ClientLocationModel>>(36);
            builder.AddAttribute(37, "OnActionFailure",
                EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<ClientLocationModel>));
            builder.AddAttribute(38, "OnActionComplete",
                EventCallback.Factory.Create<ActionEventArgs<ClientLocationModel>>(this, OnGridSuccess<ClientLocationModel>));
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(40);
            builder.AddAttribute(41, "Headers", (IDictionary<string, string>)HeaderData);
            builder.AddAttribute(42, "Url", ApiUrl);
            // With the OData v4 adaptor, paging, sorting and filtering are sent to the server as
            // OData query options instead of being applied on the client.
            builder.AddAttribute(43, "Adaptor", Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(45);
            builder.AddAttribute(46, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(47);
            // ClientId is hidden but marked as the primary key, which the grid uses to identify
            // the row being edited or deleted.
            builder.AddAttribute(48, "Field", "ClientId");
            builder.AddAttribute(49, "HeaderText", (string)Local["ClientLocationsGrid_ClientId"]);
            builder.AddAttribute(50, "IsPrimaryKey", true);
            builder.AddAttribute(51, "Visible", false);
            builder.AddAttribute(52, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(54);
            builder.AddAttribute(55, "Field", "ExternalId");
            builder.AddAttribute(56, "HeaderText", (string)Local["ClientLocationsGrid_ClientPassword"]);
            builder.AddAttribute(57, "Width", "10");
            builder.AddAttribute(58, "ValidationRules", new ValidationRules { Required = true });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(60);
            builder.AddAttribute(61, "Field", "Name");
            builder.AddAttribute(62, "HeaderText", (string)Local["ClientLocationsGrid_Name"]);
            builder.AddAttribute(63, "Width", "30");
            builder.AddAttribute(64, "ValidationRules", new ValidationRules { Required = true });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(66);
            builder.AddAttribute(67, "Field", "Street");
            builder.AddAttribute(68, "HeaderText", (string)Local["ClientLocationsGrid_Street"]);
            builder.AddAttribute(69, "Width", "30");
            builder.AddAttribute(70, "ValidationRules", new ValidationRules { Required = true });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(72);
            builder.AddAttribute(73, "Field", "SalesPersonName");
            builder.AddAttribute(74, "HeaderText", (string)Local["ClientLocationsGrid_Agent"]);
            builder.AddAttribute(75, "Width", "0");
            builder.AddAttribute(76, "Visible", false);
            // An empty edit template makes the dialog render nothing for this hidden column, so
            // the name is not edited directly; the sales person is chosen through SalesPersonUid
            // instead.
            builder.AddAttribute(77, "EditTemplate", (RenderFragment<object>)(context => editor => { }));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(79);
            builder.AddAttribute(80, "Field", "SalesPersonUid");
            builder.AddAttribute(81, "HeaderText", "");
            builder.AddAttribute(82, "Width", "0");
            builder.AddAttribute(83, "Visible", true);
            builder.AddAttribute(84, "ValidationRules", new ValidationRules { Required = true });
            // The Required rule on SalesPersonUid means a row cannot be saved until a sales person
            // has been picked in the combo box.
            builder.AddAttribute(85, "EditTemplate", (RenderFragment<object>)BuildSalesPersonEditor);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the combo box for the edit dialog. The grid passes the row being edited as
        /// context, and it must be a ClientLocationModel, because location is used without a null
        /// check.
        /// </summary>
        private RenderFragment BuildSalesPersonEditor(object context) => builder =>
        {
            var location = context as ClientLocationModel;

            builder.OpenComponent<SfComboBox<Guid?, UserModel>>(86);
            builder.AddAttribute(87, "Placeholder", (string)Local["ClientEdit_SelectSalesPerson"]);
            builder.AddAttribute(88, "Value", location.SalesPersonUid);
            // Writes the selection straight into the edited row so the grid saves it with the
            // other fields; Value alone would only set the initial selection.
            builder.AddAttribute(89, "ValueChanged",
                EventCallback.Factory.Create<Guid?>(this, value => location.SalesPersonUid = value));
            // ValueExpression tells the combo box which model property it is bound to, which
            // Blazor form validation needs in order to attach messages to the field.
            builder.AddAttribute(90, "ValueExpression", (Expression<Func<Guid?>>)(() => location.SalesPersonUid));
            builder.AddAttribute(91, "ChildContent", (RenderFragment)(content =>
            {
                // The user list is loaded over OData from ApiMasterClientUsersUrl with the grid's
                // header dictionary, so these requests also carry CurrentClientId.
                content.OpenComponent<SfDataManager>(92);
                content.AddAttribute(93, "Url", ApiMasterClientUsersUrl);
                content.AddAttribute(94, "Adaptor", Adaptors.ODataV4Adaptor);
                content.AddAttribute(95, "Headers", (IDictionary<string, string>)HeaderData);
                content.CloseComponent();

                content.OpenComponent<ComboBoxFieldSettings>(97);
                // The list shows each user's Name, while the value stored in SalesPersonUid is
                // that user's Uid.
                content.AddAttribute(98, "Text", "Name");
                content.AddAttribute(99, "Value", "Uid");
                content.CloseComponent();
            }));
            builder.CloseComponent();
        };
    }
}
