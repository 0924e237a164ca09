/*
 * Shows a client's users in a Syncfusion grid that loads, adds and deletes rows through an OData
 * v4 endpoint, and adds an Activate toolbar action guarded by a confirmation modal.
 * OnInitializedAsync must run before the first render: it fills the access-right choices, the
 * toolbar list and the request headers and URLs that the render tree reads. Row selection stores
 * the chosen user's id and suspended value and enables the Activate item. Confirming the modal
 * sends a PATCH for that id, then clears the selection and reloads the grid. The toolbar item
 * object, the selected id and the grid reference are shared state between these handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using B2BAdmin.Models;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using ButtonVariant = Syncfusion.Blazor.Buttons.Variant;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.Clients
{
    public partial class ClientUsersGrid : BaseGridComponent<ClientUserModel>
    {
        /// <summary>
        /// Web defaults give camelCase names and case-insensitive matching for the PATCH body
        /// serialized in OnActivateOK.
        /// </summary>
        private System.Text.Json.JsonSerializerOptions JsonOptions = new(System.Text.Json.JsonSerializerDefaults.Web);
        [Inject]
        LocalState LocalState { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public Guid ClientId { get; set; }

        /// <summary>
        /// One entry of the access-right dropdown: the field settings show Name as the text and
        /// bind Type as the value stored in ClientUserModel.UserType.
        /// </summary>
        public class UserType
        {
            public string Name { get; set; }
            public short Type { get; set; }
        }

        private Modal ModalConfirmActivate { get; set; }

        /// <summary>
        /// Holds the same ItemModel instance that sits in Toolbaritems, so setting Disabled here
        /// changes the toolbar button after the next StateHasChanged.
        /// </summary>
        private ItemModel toolbarItemActivate;
        private string PatchUserUrl { get; set; }

        /// <summary>
        /// UserId of the first selected record. It stays null until a row is selected, and
        /// OnActivateOK reads its Value.
        /// </summary>
        public Guid? PatchContent { get; set; }

        private List<Object> Toolbaritems;

        /// <summary>
        /// Copy of the selected record's suspended value, with 0 when nothing is selected.
        /// RowSelectHandler compares it with 1 and 2.
        /// </summary>
        private short isSelectedUserSuspended;
        /// <summary>
        /// Request body for the activation PATCH. OnActivateOK sets it to false just before
        /// sending.
        /// </summary>
        private bool SelectedUserSuspended;

        private List<UserType> userTypes;

        /// <summary>
        /// Written by hand with fixed sequence numbers for each call site. Blazor diffs by these
        /// numbers, so each one must stay constant and keep its order between renders.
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
            builder.AddContent(8, Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card-content");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card-body");

            builder.OpenComponent<SfGrid<ClientUserModel>>(13);
            builder.AddAttribute(14, "ID", "Grid");
            builder.AddAttribute(15, "AllowPaging", true);
            builder.AddAttribute(16, "AllowFiltering", true);
            builder.AddAttribute(17, "AllowSorting", true);
            builder.AddAttribute(18, "Width", "100%");
            // Toolbaritems is created in OnInitializedAsync, so it is already filled when this
            // first render runs.
            builder.AddAttribute(19, "Toolbar", (object)Toolbaritems);
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridFilterSettings>(21);
                gridBuilder.AddAttribute(22, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<ClientUserModel>>(23);
                // Clicks go to ToolbarClickHandler. Selection changes drive whether the Activate
                // item is enabled; failures and completed actions go to the base-class handlers.
                gridBuilder.AddAttribute(24, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
                gridBuilder.AddAttribute(25, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<ClientUserModel>>(this, RowSelectHandler));
                gridBuilder.AddAttribute(26, "RowDeselected", EventCallback.Factory.Create<RowDeselectEventArgs<ClientUserModel>>(this, RowDeselectHandler));
                gridBuilder.AddAttribute(27, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<ClientUserModel>));
                gridBuilder.AddAttribute(28, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<ClientUserModel>>(this, OnGridSuccess<ClientUserModel>));
                gridBuilder.CloseComponent();

                // Adding and deleting go through the OData endpoint, with deletes confirmed first.
                // Editing existing rows is off, so the dialog only appears for new users.
                gridBuilder.OpenComponent<GridEditSettings>(29);
                gridBuilder.AddAttribute(30, "AllowAdding", true);
                gridBuilder.AddAttribute(31, "AllowEditing", false);
                gridBuilder.AddAttribute(32, "AllowDeleting", true);
                gridBuilder.AddAttribute(33, "ShowDeleteConfirmDialog", true);
                gridBuilder.AddAttribute(34, "Mode", EditMode.Dialog);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridPageSettings>(35);
                gridBuilder.AddAttribute(36, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(37, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                // Every grid request goes to ApiUrl with HeaderData as HTTP headers. Both are
                // filled in OnInitializedAsync, which carries the client id and application
                // settings.
                gridBuilder.OpenComponent<SfDataManager>(38);
                gridBuilder.AddAttribute(39, "Headers", (IDictionary<string, string>)HeaderData);
                gridBuilder.AddAttribute(40, "Url", ApiUrl);
                gridBuilder.AddAttribute(41, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(42);
                gridBuilder.AddAttribute(43, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(44);
                    columnsBuilder.AddAttribute(45, "Field", "Uid");
                    columnsBuilder.AddAttribute(46, "HeaderText", "Id");
                    columnsBuilder.AddAttribute(47, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(48, "Visible", false);
                    columnsBuilder.AddAttribute(49, "TextAlign", TextAlign.Right);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(50);
                    columnsBuilder.AddAttribute(51, "Field", "UserName");
                    columnsBuilder.AddAttribute(52, "HeaderText", Local["ClientUserGrid_ClientUserModel_UserName"].Value);
                    columnsBuilder.AddAttribute(53, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(54);
                    columnsBuilder.AddAttribute(55, "Field", "UserEmail");
                    columnsBuilder.AddAttribute(56, "HeaderText", Local["ClientUserGrid_ClientUserModel_UserEmail"].Value);
                    columnsBuilder.AddAttribute(57, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.CloseComponent();

                    // A width of 0 keeps the UserType column out of sight in the table. Its
                    // EditTemplate still puts the access-right dropdown into the add dialog.
                    columnsBuilder.OpenComponent<GridColumn>(58);
                    columnsBuilder.AddAttribute(59, "Field", "UserType");
                    columnsBuilder.AddAttribute(60, "Width", "0");
                    columnsBuilder.AddAttribute(61, "EditTemplate", (RenderFragment<object>)(context => editBuilder => BuildUserTypeEditor(editBuilder, context as ClientUserModel)));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(62);
                    columnsBuilder.AddAttribute(63, "HeaderText", Local["ClientUserGrid_ClientUserModel_Suspended"].Value);
                    // Shows the suspended value as a disabled checkbox that cannot be edited. The
                    // empty EditTemplate below keeps this column out of the add dialog.
                    columnsBuilder.AddAttribute(64, "Template", (RenderFragment<object>)(context => cellBuilder =>
                    {
                        var user = context as ClientUserModel;
                        cellBuilder.OpenElement(65, "input");
                        cellBuilder.AddAttribute(66, "type", "checkbox");
                        cellBuilder.AddAttribute(67, "disabled", "disabled");
                        cellBuilder.AddAttribute(68, "checked", (object)user.suspended);
                        cellBuilder.CloseElement();
                    }));
                    columnsBuilder.AddAttribute(69, "EditTemplate", (RenderFragment<object>)(context => editBuilder => { }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Captures the grid instance into the base-class Grid property. The selection and
            // activation handlers read SelectedRecords from it and call ClearSelection and Refresh
            // on it.
            builder.AddComponentReferenceCapture(70, value => Grid = (SfGrid<ClientUserModel>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Confirmation dialog, opened by ToolbarClickHandler. Its two footer buttons lead to
            // OnActivateOK and OnActivateCancel.
            builder.OpenComponent<Modal>(71);
            builder.AddAttribute(72, "Width", 740);
            builder.AddAttribute(73, "Title", (RenderFragment)(titleBuilder =>
                titleBuilder.AddContent(74, Local["POWEREDITOR_CLIENTUSERS_enAction_Activate_Title"].Value)));
            builder.AddAttribute(75, "Body", (RenderFragment)(bodyBuilder =>
                bodyBuilder.AddContent(76, Local["POWEREDITOR_CLIENTUSERS_enAction_Activate_Text"].Value)));
            builder.AddAttribute(77, "Footer", (RenderFragment)(footerBuilder =>
            {
                footerBuilder.OpenElement(78, "button");
                footerBuilder.AddAttribute(79, "class", "btn btn-primary btn-sm");
                footerBuilder.AddAttribute(80, "type", "button");
                footerBuilder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnActivateOK()));
                footerBuilder.AddContent(82, Local["POWEREDITOR_CLIENTUSERS_enAction_Activate"].Value);
                footerBuilder.CloseElement();

                footerBuilder.OpenElement(83, "button");
                footerBuilder.AddAttribute(84, "class", "btn btn-primary btn-sm");
                footerBuilder.AddAttribute(85, "type", "button");
                footerBuilder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnActivateCancel()));
                footerBuilder.AddContent(87, Local["POWEREDITOR_CLIENTUSERS_enAction_btnCancel"].Value);
                footerBuilder.CloseElement();
            }));
            // ModalConfirmActivate is only set after this first render, so Open and Close work
            // only from event handlers that run after it.
            builder.AddComponentReferenceCapture(88, value => ModalConfirmActivate = (Modal)value);
            builder.CloseComponent();

            // Gives the e-check class used as the Activate item's PrefixIcon its glyph content.
            builder.AddMarkupContent(89, "<style>\n    .e-check::before {\n        content: '\\e7ff';\n    }\n\n</style>");
        }

        /// <summary>
        /// Edit template for the UserType column. The dropdown writes the picked Type straight into
        /// the edited ClientUserModel through ValueChanged, and ValueExpression lets validation
        /// messages find the field.
        /// </summary>
        private void BuildUserTypeEditor(RenderTreeBuilder builder, ClientUserModel user)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "label");
            builder.AddAttribute(2, "class", "e-label-top");
            builder.AddAttribute(3, "style", "font: 15px Rubik, Helvetica, Arial, serif; color: #505862;");
            builder.AddContent(4, Local["AccessRight"].Value);
            builder.CloseElement();

            // The value type short must match UserType.Type and ClientUserModel.UserType for
            // binding to work.
            builder.OpenComponent<SfDropDownList<short, UserType>>(5);
            builder.AddAttribute(6, "Placeholder", Local["AccessRight_Choose"].Value);
            builder.AddAttribute(7, "DataSource", (IEnumerable<UserType>)userTypes);
            builder.AddAttribute(8, "Value", user.UserType);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<short>(this, (short value) => user.UserType = value));
            builder.AddAttribute(10, "ValueExpression", (Expression<Func<short>>)(() => user.UserType));
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(listBuilder =>
            {
                listBuilder.OpenComponent<DropDownListFieldSettings>(12);
                listBuilder.AddAttribute(13, "Value", "Type");
                listBuilder.AddAttribute(14, "Text", "Name");
                listBuilder.CloseComponent();

                listBuilder.OpenComponent<ValidationMessage<short>>(15);
                listBuilder.AddAttribute(16, "For", (Expression<Func<short>>)(() => user.UserType));
                listBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The order matters because the first render reads userTypes, Toolbaritems and
        /// toolbarItemActivate, all set here. The headers and URLs are written after the base
        /// initialization returns.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            // Master users may only assign types 3 and 4, and everyone else types 1 and 2. The
            // localized names turn into strings through LocalizedString's implicit conversion.
            if (LocalState.IsMaster)
            {
                userTypes = new List<UserType> {
                    new UserType { Name = "Administrator", Type = 3},
                    new UserType { Name = "CRM", Type = 4}
                };
            }
            else {
                userTypes = new List<UserType> {
                    new UserType { Name = Local["B2B_customer"], Type = 1},
                    new UserType { Name = Local["Sellerman"], Type = 2}
                };
            }
            
            // The Activate item starts disabled and is only enabled by RowSelectHandler. Its Id
            // "ActivateUser" is what ToolbarClickHandler and the lookup below match on.
            Toolbaritems = new List<object>() { "Add", "Delete", "Cancel", "Update", new ItemModel() { Text = @Local["ClientUserGrid_ClientUserModel_Activate"], TooltipText = @Local["BTN_Activate"], PrefixIcon = "e-check", Id = "ActivateUser", Disabled = true } };

            toolbarItemActivate = Toolbaritems.FirstOrDefault(item => (item as ItemModel)?.Id == "ActivateUser") as ItemModel;

            await base.OnInitializedAsync();

            // These become the request headers of every OData call. ClientId scopes the list to
            // this component's client parameter.
            HeaderData["ClientId"] = ClientId.ToString();
            HeaderData["TenantName"] = Configuration["tenantName"];
            HeaderData["AppId"] = Configuration["applicationId"];
            HeaderData["SecretKey"] = Configuration["applicationSecretKey"];

            ApiUrl = Configuration["BasePath"] + "api/clientusers";
            // The trailing slash lets OnActivateOK append the user id directly. For example, a
            // BasePath of "/" gives "/api/clientusers/" followed by the id.
            PatchUserUrl = Configuration["BasePath"] + "api/clientusers/";
        }

        /// <summary>
        /// Reads the first selected record rather than args.Data for both the id and the suspended
        /// value. args.Data is only checked for null.
        /// </summary>
        public void RowSelectHandler(RowSelectEventArgs<ClientUserModel> args)
        {
            var SelectedItem = args.Data;
            PatchContent = Grid.SelectedRecords.FirstOrDefault()?.UserId;
            isSelectedUserSuspended = Grid.SelectedRecords.FirstOrDefault()?.suspended ?? 0;
            if (SelectedItem != null)
            {
                // The Activate item is enabled only for suspended values 1 or 2. For example, a
                // row with suspended 0 leaves it unchanged.
                if (isSelectedUserSuspended == 1 || isSelectedUserSuspended == 2) {
                    toolbarItemActivate.Disabled = false;
                }                
            }
            StateHasChanged();
        }

        /// <summary>
        /// Any deselection disables Activate again, so the button never stays enabled once the row
        /// it was enabled for is no longer selected.
        /// </summary>
        public void RowDeselectHandler(RowDeselectEventArgs<ClientUserModel> args)
        {
            toolbarItemActivate.Disabled = true;
            StateHasChanged();
        }

        /// <summary>
        /// Only the custom Activate item is handled here. The built-in Add, Delete, Cancel and
        /// Update items work through the grid's own edit settings.
        /// </summary>
        public void ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "ActivateUser")
            {
                ModalConfirmActivate.Open();
            }
        }

        /// <summary>
        /// PatchContent.Value throws InvalidOperationException if no row selection has set it. The
        /// body sent is the JSON literal false, sent to the clientusers URL for that user id.
        /// </summary>
        private async Task OnActivateOK()
        {
            ModalConfirmActivate.Close();
            SelectedUserSuspended = false;
            string url = PatchUserUrl + PatchContent.Value.ToString();
            await Http.PatchAsJsonAsync(url, SelectedUserSuspended, JsonOptions);
            // The grid reloads only after the PATCH has been awaited, so the refreshed rows come
            // from the endpoint after the request has been sent.
            await Grid.ClearSelection();
            Grid.Refresh();
        }

        /// <summary>
        /// Disables Activate and closes the modal. It then clears the selection and refreshes the
        /// grid without sending any request.
        /// </summary>
        private void OnActivateCancel()
        {
            toolbarItemActivate.Disabled = true;
            ModalConfirmActivate.Close();
            Grid.ClearSelection();
            Grid.Refresh();
        }
    }
}
