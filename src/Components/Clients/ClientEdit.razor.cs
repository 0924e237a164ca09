/*
 * Renders and saves a create-or-edit form for one client record, built in code with
 * RenderTreeBuilder. OnInitializedAsync builds API URLs from the "BasePath" setting and, when
 * ClientUid is set, loads the record into clientModel and wraps it in a fresh EditContext.
 * BuildFormContent lays out the fields through the AddFormGroup helpers, and each input writes
 * back into clientModel through a setter lambda. The save button runs OnAddClientClick, which
 * validates and posts the whole model, while the uploader handlers copy a chosen logo into the
 * model. A ClientType equal to ActivationClientType changes the button label, the extra fields and
 * the redirect after saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Web;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;

namespace B2BAdmin50.Components.Clients
{
    /// <summary>
    /// Edit mode when ClientUid is set and create mode otherwise; every input, handler and post
    /// works on the shared clientModel field.
    /// </summary>
    public class ClientEdit : BaseComponent
    {
        /// <summary>
        /// Compared with ClientType in three places: it adds the CreateUser checkbox, swaps the
        /// save label for a fixed literal, and makes a successful edit-mode save navigate to the
        /// client details page.
        /// </summary>
        private const int ActivationClientType = 9;

        [Inject]
        private NavigationManager NavManager { get; set; }

        [Parameter]
        public Guid? ClientUid { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Replaced wholesale when an existing client is loaded, so anything built around the old
        /// instance, such as the EditContext, has to be rebuilt with it.
        /// </summary>
        EditClientModel clientModel { get; set; } = new EditClientModel();
        List<PersonTypes> personTypes;
        
        private Query partnerQuery = new Query();
        
        /// <summary>
        /// Has to wrap the current clientModel, because Validate in OnAddClientClick and every
        /// ValidationMessage read their errors from this instance.
        /// </summary>
        private EditContext editContext { get; set; }

        private EditForm editForm { get; set; }

        public string ApiUsersUrl { get; set; }

        public string ApiClientUsersUrl { get; set; }
        
        public string ApiMasterClientUsersUrl { get; set; }

        public string ApiClientGroupsUrl { get; set; }

        public string ApiAddClientUrl { get; set; }

        public string ApiGetClientUrl { get; set; }

        public string ApiClientsUrl { get; set; }

        public string ApiPartnersUrl { get; set; }

        public string UploadLogoUrl { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Two fixed options for the IsPerson drop-down: false shows the legal-entity text and
            // true the person text, both taken from the localizer.
            personTypes = new List<PersonTypes>() { new PersonTypes() { Value = false, Text = Local["ClientEdit_LocalEntity"] }, new PersonTypes() { Value=true, Text=Local["ClientEdit_Person"]} };
            // Keeps only rows whose IsPartner equals true.
            partnerQuery = partnerQuery.Where("IsPartner", "equal", true, false);
            
            // An EditContext exists before any await, so the form can render with an empty model
            // while the base initialization and the load below are pending.
            editContext = new EditContext(clientModel);

            await base.OnInitializedAsync();

            // Each URL is the BasePath value plus a route. A null ClientUid gives an empty string
            // from ToString(), so the get-client URL would end in "api/getclient/", but it is only
            // requested when ClientUid has a value.
            ApiClientUsersUrl = Configuration["BasePath"] + "api/clientusermodels/" + ClientUid.ToString();
            ApiMasterClientUsersUrl = Configuration["BasePath"] + "api/masterclientusermodels";
            ApiClientGroupsUrl = Configuration["BasePath"] + "api/allclientgroups";
            ApiAddClientUrl = Configuration["BasePath"] + "api/addclient";
            ApiGetClientUrl = Configuration["BasePath"] + "api/getclient/" + ClientUid.ToString();
            ApiClientsUrl = Configuration["BasePath"] + "api/client";
            ApiPartnersUrl = Configuration["BasePath"] + "api/combopartners";
            UploadLogoUrl = Configuration["BasePath"] + "api/PostClientLogo";


            // Create mode keeps the blank model. Edit mode replaces it with the server copy and
            // rebuilds the EditContext, because an EditContext stays bound to the model it was
            // created with, and its field states would otherwise point at the discarded object.
            if (ClientUid.HasValue)
            {
                clientModel = await Http.GetFromJsonAsync<EditClientModel>(ApiGetClientUrl, clv);
                editContext = new EditContext(clientModel);
            }
        }

        /// <summary>
        /// Keeps PartnerClientUid in step with the autocomplete: the bound value only carries the
        /// partner's Name, so the uid comes from the selected item. Clearing the field or typing
        /// text that matches no item leaves the previous PartnerClientUid unchanged.
        /// </summary>
        private void OnAutoPartnersValueChange(ChangeEventArgs<string, ClientsGridModel> args)
        {
            if(args.ItemData != null)
            {
                if(args.ItemData.uid != Guid.Empty)
                {
                    clientModel.PartnerClientUid = args.ItemData.uid;
                }
            }
        }

        /// <summary>
        /// Saves in both modes: the same add-client endpoint receives the full model whether or not
        /// it already has a Uid. Validation errors show through the ValidationMessage components,
        /// and a non-success status shows the localized server-error text.
        /// </summary>
        private async Task OnAddClientClick()
        {
            bool valid = editContext.Validate();
            // Cleared on every click, even when validation fails, so an earlier server error does
            // not linger next to new field errors.
            ErrorMessage = "";

            if (valid)
            {
                var response = await Http.PostAsJsonAsync(ApiAddClientUrl, clientModel, clv);

                if (response.IsSuccessStatusCode)
                {
                    if (!ClientUid.HasValue)
                    {
                        // In create mode the response body holds the new client's Guid. The route
                        // is built from the URL-encoded name and that Guid; for example, the name
                        // "Blue Shop" gives "clientdetails/Blue+Shop/{guid}", since UrlEncode
                        // turns spaces into plus signs.
                        var newClient = await response.Content.ReadFromJsonAsync<Guid>();
                        NavManager.NavigateTo("clientdetails/" + HttpUtility.UrlEncode(clientModel.Name) + "/" + newClient.ToString(), false);
                        InfoMessage = Local["MSG_INFO_DATA_SAVED"];
                    }
                    else
                    {
                        // An edit-mode save only navigates for the activation type, and it uses
                        // the Uid already on the model. Other edits stay on the page and set no
                        // message.
                        if(clientModel.ClientType == ActivationClientType)
                        {
                            NavManager.NavigateTo("ClientDetails/" + HttpUtility.UrlEncode(clientModel.Name) + "/" + clientModel.Uid, false);
                        }
                    }
                }
                else
                {
                    ErrorMessage = Local["MSG_ERROR_SERVER_ERROR"];
                }
            }
        }

        /// <summary>
        /// Adds two entries to the uploader's outgoing request before it is sent to UploadLogoUrl:
        /// an Authorization value made of "bearer " followed by clv, and the current ClientUid,
        /// which is null in create mode.
        /// </summary>
        private void onFileSelect(Syncfusion.Blazor.Inputs.SelectedEventArgs args)
        {
            args.CurrentRequest = new List<object> { new { Authorization = "bearer " + clv }, new { clientUid = ClientUid } };
        }

        /// <summary>
        /// Copies the chosen file into the model as its upload starts, so the logo also goes out
        /// with the next save and the preview renders from it. RawFile is read as a data-URL
        /// string: "data:image/png;base64,&lt;payload&gt;" is split at the first ";base64," and
        /// part [1] is the payload. A string without that marker has no part [1], and the indexing
        /// throws.
        /// </summary>
        private void uploadStart(Syncfusion.Blazor.Inputs.UploadingEventArgs args)
        {
            var bytesBase64 = args.FileData.RawFile.ToString()
                .Split(new string[] { ";base64," }, 2,
                    StringSplitOptions.RemoveEmptyEntries)[1];

            var ms = new MemoryStream(Convert.FromBase64String(bytesBase64));

            clientModel.Logo = ms.ToArray();
            // The MIME type is kept beside the bytes because the preview rebuilds a data URL from
            // both.
            clientModel.LogoType = args.FileData.Type;
            
            Console.WriteLine("saved image");
        }

        /// <summary>
        /// Builds the outer tree: the info panel content first, then an EditForm bound to
        /// editContext whose child content is the form body.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddContent(0, InfoPanelContent);
            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "EditContext", editContext);
            // The context argument is ignored; BuildFormContent reads clientModel and editContext
            // from the component itself.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            // Stores the rendered EditForm instance in editForm.
            builder.AddComponentReferenceCapture(4, value => editForm = (EditForm)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can match frames across
        /// renders. Each helper opens its own region, so the numbers inside the helpers restart at
        /// 0 without clashing with the ones here.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Applies the model's data-annotation attributes when editContext.Validate runs or a
            // field changes.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "input");
            builder.AddAttribute(2, "type", "hidden");
            // A hidden input bound to Uid the way @bind would generate it: the value is formatted
            // for output, the onchange binder parses it back, and SetUpdatesAttributeName tells
            // the renderer that the binder updates "value".
            builder.AddAttribute(3, "value", BindConverter.FormatValue<Guid?>(clientModel.Uid));
            builder.AddAttribute(4, "onchange", EventCallback.Factory.CreateBinder<Guid?>(this, value => clientModel.Uid = value, clientModel.Uid));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            // This fieldset stays open past the optional CreateUser row and is closed just before
            // the button bar.
            builder.OpenElement(5, "fieldset");
            builder.AddAttribute(6, "id", "steps-uid-0-p-0");
            builder.AddAttribute(7, "aria-labelledby", "steps-uid-0-h-0");
            builder.AddAttribute(8, "class", "body current");
            builder.AddAttribute(9, "aria-hidden", "false");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row");
            // The true flag only adds the red asterisk in AddFormGroup; validation itself comes
            // from the model's annotations.
            AddTextField(builder, 12, "ClientName", Local["ClientEdit_ClientName"], true, clientModel.Name, value => clientModel.Name = value, () => clientModel.Name);
            AddTextField(builder, 13, "ClientEmail", Local["ClientEdit_ClientEmail"], false, clientModel.Email, value => clientModel.Email = value, () => clientModel.Email);
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row");
            AddTextField(builder, 16, "ClientPhone", Local["ClientEdit_ClientPhone"], false, clientModel.Phone, value => clientModel.Phone = value, () => clientModel.Phone);
            AddTextField(builder, 17, "ClientFax", Local["ClientEdit_ClientFax"], false, clientModel.Fax, value => clientModel.Fax = value, () => clientModel.Fax);
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row");
            AddTextField(builder, 20, "ClientContact", Local["ClientEdit_Contact"], false, clientModel.Contact, value => clientModel.Contact = value, () => clientModel.Contact);
            AddFormGroup(builder, 21, "col-md-6", null, Local["ClientEdit_SalesPerson"], false, control =>
            {
                // Sales person picker loaded through OData from the master client-user endpoint.
                // It shows Name and stores Uid into SalesPersonId.
                control.OpenComponent<SfComboBox<Guid?, UserModel>>(0);
                control.AddAttribute(1, "Placeholder", Local["ClientEdit_SelectSalesPerson"].Value);
                control.AddAttribute(2, "Value", clientModel.SalesPersonId);
                control.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => clientModel.SalesPersonId = value));
                control.AddAttribute(4, "ValueExpression", (Expression<Func<Guid?>>)(() => clientModel.SalesPersonId));
                control.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    // AddDataManager uses sequence numbers 0 to 3, so the field settings start at
                    // 4.
                    AddDataManager(content, 0, ApiMasterClientUsersUrl);
                    content.OpenComponent<ComboBoxFieldSettings>(4);
                    content.AddAttribute(5, "Text", "Name");
                    content.AddAttribute(6, "Value", "Uid");
                    content.CloseComponent();
                }));
                control.CloseComponent();
            });
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row");
            AddFormGroup(builder, 24, "col-md-6", null, Local["ClientEdit_ClientGroup"], false, control =>
            {
                // Client group picker fed from the all-client-groups endpoint. It shows GroupName
                // and stores the uid field into ClientGroupId.
                control.OpenComponent<SfDropDownList<Guid?, ClientGroup>>(0);
                control.AddAttribute(1, "Placeholder", Local["ClientEdit_SelectGroup"].Value);
                control.AddAttribute(2, "Value", clientModel.ClientGroupId);
                control.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => clientModel.ClientGroupId = value));
                control.AddAttribute(4, "ValueExpression", (Expression<Func<Guid?>>)(() => clientModel.ClientGroupId));
                control.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    AddDataManager(content, 0, ApiClientGroupsUrl);
                    content.OpenComponent<DropDownListFieldSettings>(4);
                    content.AddAttribute(5, "Text", "GroupName");
                    content.AddAttribute(6, "Value", "uid");
                    content.CloseComponent();
                }));
                control.CloseComponent();
            });
            // The Giro value is labelled with the VAT document-type text from the localizer.
            AddTextField(builder, 25, "ClientGiro", Local["DOCUMENT_TYPE_VAT"], false, clientModel.Giro, value => clientModel.Giro = value, () => clientModel.Giro);
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "row");
            // Both amounts use SfNumericTextBox with two decimals and are never marked required.
            AddDecimalField(builder, 28, "ClientCurrentDiscount", Local["ClientEdit_BasicDiscountPercent"], clientModel.CurrentDiscount, value => clientModel.CurrentDiscount = value, () => clientModel.CurrentDiscount);
            AddDecimalField(builder, 29, "ClientCreditAmount", Local["ClientEdit_CreditAmount"], clientModel.CreditAmount, value => clientModel.CreditAmount = value, () => clientModel.CreditAmount);
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row");
            AddTextField(builder, 32, "ClientExternalId", Local["ClientEdit_ExternalId"], false, clientModel.ExternalId, value => clientModel.ExternalId = value, () => clientModel.ExternalId);
            AddTextField(builder, 33, "ClientDomain", Local["ClientEdit_Domain"], false, clientModel.Domain, value => clientModel.Domain = value, () => clientModel.Domain);
            builder.CloseElement();

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "row");
            AddFormGroup(builder, 36, "col-md-12", null, Local["ClientEdit_InputPartnerNameLabel"], false, control =>
            {
                // The bound value is the partner Name that was typed or picked; the ValueChange
                // event registered below sets the partner uid separately.
                control.OpenComponent<SfAutoComplete<string, ClientsGridModel>>(0);
                control.AddAttribute(1, "Placeholder", Local["ClientEdit_InputPartnerName"].Value);
                control.AddAttribute(2, "Value", clientModel.PartnerName);
                control.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => clientModel.PartnerName = value));
                control.AddAttribute(4, "ValueExpression", (Expression<Func<string>>)(() => clientModel.PartnerName));
                control.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    AddDataManager(content, 0, ApiPartnersUrl);
                    content.OpenComponent<AutoCompleteFieldSettings>(4);
                    content.AddAttribute(5, "Value", "Name");
                    content.AddAttribute(6, "Text", "Name");
                    content.CloseComponent();
                    content.OpenComponent<AutoCompleteEvents<string, ClientsGridModel>>(7);
                    content.AddAttribute(8, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<string, ClientsGridModel>>(this, OnAutoPartnersValueChange));
                    content.CloseComponent();
                }));
                control.CloseComponent();
            });
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "row");
            AddFormGroup(builder, 39, "col-md-3", null, Local["ClientEdit_ClientType"], false, control =>
            {
                // Drop-down over the fixed personTypes list. It maps PersonTypes.Value onto
                // IsPerson and shows Text.
                control.OpenComponent<SfDropDownList<bool, PersonTypes>>(0);
                control.AddAttribute(1, "DataSource", personTypes);
                control.AddAttribute(2, "Value", clientModel.IsPerson);
                control.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => clientModel.IsPerson = value));
                control.AddAttribute(4, "ValueExpression", (Expression<Func<bool>>)(() => clientModel.IsPerson));
                control.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<DropDownListFieldSettings>(0);
                    content.AddAttribute(1, "Value", "Value");
                    content.AddAttribute(2, "Text", "Text");
                    content.CloseComponent();
                }));
                control.CloseComponent();
            });
            builder.CloseElement();

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "row");
            AddCheckboxField(builder, 42, "col-md-3", Local["ClientEdit_Client"], clientModel.IsClient, value => clientModel.IsClient = value, () => clientModel.IsClient);
            AddCheckboxField(builder, 43, "col-md-3", Local["ClientEdit_Provider"], clientModel.IsProvider, value => clientModel.IsProvider = value, () => clientModel.IsProvider);
            AddCheckboxField(builder, 44, "col-md-3", Local["ClientEdit_Partner"], clientModel.IsPartner, value => clientModel.IsPartner = value, () => clientModel.IsPartner);
            builder.CloseElement();

            builder.OpenElement(45, "div");
            // Shows any error recorded for IsClientTypeSelected under the three role checkboxes.
            // It takes sequences 46 and 47, so the next element starts at 48.
            AddValidationMessage(builder, 46, () => clientModel.IsClientTypeSelected);
            builder.CloseElement();

            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "row");
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col-6");
            // Uploader limited to .jpg, .jpeg and .png. Its events hook onFileSelect and
            // uploadStart, and its async settings post to UploadLogoUrl.
            builder.OpenComponent<SfUploader>(52);
            builder.AddAttribute(53, "AllowedExtensions", ".jpg,.jpeg,.png");
            builder.AddAttribute(54, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<UploaderEvents>(0);
                content.AddAttribute(1, "FileSelected", EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.SelectedEventArgs>(this, onFileSelect));
                content.AddAttribute(2, "OnUploadStart", EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.UploadingEventArgs>(this, uploadStart));
                content.CloseComponent();
                content.OpenComponent<UploaderAsyncSettings>(3);
                content.AddAttribute(4, "SaveUrl", UploadLogoUrl);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            // The preview appears only when the model holds logo bytes, either loaded with the
            // client or set by uploadStart. For example, a LogoType of "image/png" gives a src
            // starting "data:image/png;base64,".
            if (clientModel.Logo != null)
            {
                var logoSource = "data:" + clientModel.LogoType + ";base64," + Convert.ToBase64String(clientModel.Logo, 0, clientModel.Logo.Length);
                builder.OpenElement(55, "div");
                builder.AddAttribute(56, "class", "grid-image");
                builder.OpenElement(57, "img");
                builder.AddAttribute(58, "class", "imagesrc");
                builder.AddAttribute(59, "src", logoSource);
                builder.AddAttribute(60, "width", "300");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // In activation mode only, the form also offers the CreateUser flag.
            if (clientModel.ClientType == ActivationClientType)
            {
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "row");
                AddCheckboxField(builder, 63, "col-md-3 mt-1", Local["ClientEdit_CreateUser"], clientModel.CreateUser, value => clientModel.CreateUser = value, () => clientModel.CreateUser);
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "style", "float: right");
            builder.AddAttribute(66, "class", "mb-2");
            // The back link appears only in create mode.
            if (!ClientUid.HasValue)
            {
                builder.OpenElement(67, "a");
                builder.AddAttribute(68, "href", "/clients");
                builder.AddAttribute(69, "class", "btn btn-light mr-1");
                builder.AddContent(70, Local["BTN_BACK"].Value);
                builder.CloseElement();
            }
            builder.OpenElement(71, "div");
            // A clickable div is used instead of a submit button, so the EditForm never submits on
            // its own; OnAddClientClick does the validation and the post.
            builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnAddClientClick));
            builder.AddAttribute(73, "class", "btn btn-lg btn-success");
            // Activation mode swaps the localized save text for a fixed literal label.
            builder.AddContent(74, clientModel.ClientType != ActivationClientType ? Local["BTN_SAVE"].Value : "Aktiviraj");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps one control in a column div with a form-group and a label. The region gives each
        /// caller's sequence its own numbering, so the inner 0 to 8 can repeat for every field. The
        /// for attribute is added only when forName is given, and the required flag only prepends a
        /// red asterisk.
        /// </summary>
        private void AddFormGroup(RenderTreeBuilder builder, int sequence, string columnClass, string forName, string label, bool required, RenderFragment control)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "form-group");
            builder.OpenElement(4, "label");
            if (forName != null)
            {
                builder.AddAttribute(5, "for", forName);
            }
            if (required)
            {
                builder.AddMarkupContent(6, "<span style=\"color: red\">* </span>");
            }
            builder.AddContent(7, label);
            builder.CloseElement();
            builder.AddContent(8, control);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Text input in a half-width column. The same expression feeds InputText's ValueExpression
        /// and the ValidationMessage, so errors for that field show beneath it. The value argument
        /// is the snapshot taken at render time, and setter writes edits back.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string name, string label, bool required, string value, Action<string> setter, Expression<Func<string>> expression)
        {
            AddFormGroup(builder, sequence, "col-md-6", name, label, required, control =>
            {
                control.OpenComponent<InputText>(0);
                control.AddAttribute(1, "type", "text");
                control.AddAttribute(2, "class", "form-control");
                control.AddAttribute(3, "name", name);
                control.AddAttribute(4, "Value", value);
                control.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
                control.AddAttribute(6, "ValueExpression", expression);
                control.CloseComponent();
                AddValidationMessage(control, 7, expression);
            });
        }

        /// <summary>
        /// Numeric input with two decimals in a half-width column. It is never marked required, and
        /// its validation message sits at inner sequence 5.
        /// </summary>
        private void AddDecimalField(RenderTreeBuilder builder, int sequence, string name, string label, decimal value, Action<decimal> setter, Expression<Func<decimal>> expression)
        {
            AddFormGroup(builder, sequence, "col-md-6", name, label, false, control =>
            {
                control.OpenComponent<SfNumericTextBox<decimal>>(0);
                control.AddAttribute(1, "Decimals", (int?)2);
                control.AddAttribute(2, "Value", value);
                control.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<decimal>(this, setter));
                control.AddAttribute(4, "ValueExpression", expression);
                control.CloseComponent();
                AddValidationMessage(control, 5, expression);
            });
        }

        /// <summary>
        /// Checkbox in the given column class, with no for attribute and no required marker. The
        /// label is passed both to the form group and to the checkbox's child content.
        /// </summary>
        private void AddCheckboxField(RenderTreeBuilder builder, int sequence, string columnClass, string label, bool value, Action<bool> setter, Expression<Func<bool>> expression)
        {
            AddFormGroup(builder, sequence, columnClass, null, label, false, control =>
            {
                control.OpenComponent<InputCheckbox>(0);
                control.AddAttribute(1, "Value", value);
                control.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, setter));
                control.AddAttribute(3, "ValueExpression", expression);
                control.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, label)));
                control.CloseComponent();
            });
        }

        /// <summary>
        /// Adds an SfDataManager that reads url through the OData v4 adaptor and sends HeaderData
        /// as request headers. It takes four consecutive sequence numbers starting at sequence.
        /// </summary>
        private void AddDataManager(RenderTreeBuilder builder, int sequence, string url)
        {
            builder.OpenComponent<SfDataManager>(sequence);
            builder.AddAttribute(sequence + 1, "Url", url);
            builder.AddAttribute(sequence + 2, "Adaptor", Adaptors.ODataV4Adaptor);
            builder.AddAttribute(sequence + 3, "Headers", HeaderData);
            builder.CloseComponent();
        }

        /// <summary>
        /// Generic over the field type, so string, decimal and bool expressions share one helper.
        /// It uses sequence and sequence + 1.
        /// </summary>
        private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> expression)
        {
            builder.OpenComponent<ValidationMessage<TValue>>(sequence);
            builder.AddAttribute(sequence + 1, "For", expression);
            builder.CloseComponent();
        }

        /// <summary>
        /// Item type for the IsPerson drop-down: Value is the bool written to the model and Text is
        /// the label shown.
        /// </summary>
        public class PersonTypes
        {
            public bool Value { get; set; }

            public string Text { get; set; }
        }
    }
}
