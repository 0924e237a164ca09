/*
 * Renders and drives a Blazor form for creating, editing or previewing read-only a sales document,
 * with header fields, a grid of line items and computed totals. OnInitializedAsync builds the API
 * URLs from the BasePath setting and loads all currencies to find the default. It then either
 * fetches an existing document by DocumentId or prepares a new one for DocumentType. The render
 * methods bind Syncfusion inputs directly to the shared Document and DocumentItems instances.
 * Changes to items, the document discount or the tax rate rerun CalculateSubtotals, which writes
 * the totals back onto Document. Save validates through the shared EditContext, copies the items
 * into the document and posts it, then navigates away or shows an error.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin.ViewModels.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    /// <summary>
    /// Builds its whole markup by hand with RenderTreeBuilder. InfoPanelContent, HeaderData,
    /// ErrorMessage and InfoMessage are not declared here, so they come from BaseComponent. The
    /// integer sequence numbers passed to the builder calls must stay fixed for each call site,
    /// because Blazor's diffing matches frames by them. Renumbering or reusing them while editing
    /// can make the renderer treat unchanged elements as new ones.
    /// </summary>
    public class DocumentEdit : BaseComponent
    {
        /// <summary>
        /// Used after a successful save to return to the document list, and by OnProvisioningClick.
        /// </summary>
        [Inject]
        private NavigationManager NavManager { get; set; }
        /// <summary>
        /// Read only when DocumentId is null. It becomes the new document's type and, after saving,
        /// the route segment of the list page that NavManager opens.
        /// </summary>
        [Parameter]
        public int? DocumentType { get; set; }
        /// <summary>
        /// When set, the existing document is loaded from ApiGetDocumentUrl and DocumentType is
        /// ignored. It is also the route value used by OnProvisioningClick.
        /// </summary>
        [Parameter]
        public Guid? DocumentId { get; set; }
        [Inject]
        private LocalState localState { get; set; }
        /// <summary>
        /// Used for the currency list, the document fetch and the save post. The SfDataManager
        /// instances make their own requests to the OData endpoints and pass HeaderData as request
        /// headers.
        /// </summary>
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        /// <summary>
        /// When true, every editor is replaced by plain text, the product entry row is left out,
        /// and grid editing and deleting are turned off.
        /// </summary>
        [Parameter]
        public bool IsPreview { get; set; }
        /// <summary>
        /// Only the BasePath key is read, in OnInitializedAsync, as the prefix of every API URL.
        /// </summary>
        [Inject]
        private IConfiguration Configuration { get; set; }
        /// <summary>
        /// This URL and the three after it are OData endpoints read by SfDataManager with
        /// ODataV4Adaptor. All seven URLs stay null until OnInitializedAsync assigns them.
        /// </summary>
        private string ApiClientsUrl { get; set; }
        private string ApiUsersUrl { get; set; }
        private string ApiCurrenciesUrl { get; set; }
        /// <summary>
        /// This URL and the two after it are called directly through Http with the JSON options
        /// from APIClient.getJsonOpt(), not through a data manager.
        /// </summary>
        private string ApiAllCurrenciesUrl { get; set; }
        private string ApiSalesItemsUrl { get; set; }
        private string ApiSaveDocumentUrl { get; set; }
        private string ApiGetDocumentUrl { get; set; }

        /// <summary>
        /// Wraps the current Document instance. Because an EditContext is tied to one model object,
        /// it is rebuilt whenever Document is replaced. Both EditForms in BuildRenderTree share it,
        /// so one Validate call in Save covers the header fields and the totals inputs.
        /// </summary>
        private EditContext editContext { get; set; }

        private EditForm editForm { get; set; }

        /// <summary>
        /// Starts as an empty model so the first render has something to bind to. When an existing
        /// document is loaded it is replaced by the deserialized instance.
        /// </summary>
        public DocumentModel Document { get; set; } = new DocumentModel();
        /// <summary>
        /// Component references are filled by AddComponentReferenceCapture during rendering. They
        /// stay null until that component has rendered, and in preview the contact, currency and
        /// product controls are never rendered at all.
        /// </summary>
        private SfComboBox<Guid?, UserModel> comboContact { get; set; }
        private SfComboBox<Guid?, CurrencyModel> comboCurrencies { get; set; }
        private SfAutoComplete<string, SalesItemModel> AutoProducts { get; set; }
        private SfGrid<DocumentItemModel> ItemsGrid { get; set; }

        private Query ClientQuery { get; set; }
        /// <summary>
        /// Null until a client is picked in the client autocomplete. After that it filters the
        /// contact combo's OData request by ClientId equal to Document.DocumentClientUid.
        /// </summary>
        private Query QueryClientUsers { get; set; }
        /// <summary>
        /// Data source of the items grid. After an existing document is loaded it is the same list
        /// object as Document.DocumentItems, and Save assigns it back to the document before
        /// posting.
        /// </summary>
        private List<DocumentItemModel> DocumentItems { get; set; }

        /// <summary>
        /// The full currency list fetched once by LoadCurrencies. It is used to find the default
        /// currency and the format of a loaded document's currency.
        /// </summary>
        public List<CurrencyModel> LocalCurrencies { get; set; }


        /// <summary>
        /// Gates the contact combo. OnAutoClientsValueChange turns it off when the client selection
        /// has no item, and back on once a client is picked.
        /// </summary>
        private bool UserComboEnabled { get; set; }
        /// <summary>
        /// Enables the numeric ID editor. OnInitializedAsync sets it false when an existing
        /// document is loaded, so a saved document's ID cannot be changed here.
        /// </summary>
        private bool IdFieldEnabled { get; set; }
        /// <summary>
        /// Uid of the first currency flagged isDefault, or null if none is. New documents start
        /// with this currency.
        /// </summary>
        private Guid? defaultCurrency;
        /// <summary>
        /// Passed as the grid's Toolbar. It is set to an empty list only in preview and otherwise
        /// stays null.
        /// </summary>
        private List<string> gridToolbar;

        /// <summary>
        /// A .NET numeric format string spliced into "{0:" + CurrencyFormat + "}". For example,
        /// "N2" gives "{0:N2}", which renders 1234.5 as 1,234.50 in an English culture. It is
        /// applied to prices, line discounts, line totals and every figure in the totals panel.
        /// </summary>
        public string CurrencyFormat { get; set; }
        /// <summary>
        /// Decimal places given to the price and discount editors in the grid. It comes from the
        /// document's currency, or from the default currency for a new document.
        /// </summary>
        public int CurrencyDecimals { get; set; }

        /// <summary>
        /// Format and decimals of the default currency, captured by LoadCurrencies and copied into
        /// CurrencyFormat and CurrencyDecimals for a new document.
        /// </summary>
        public string DefaultCurrencyFormat { get; set; }
        public int DefaultCurrencyDecimals { get; set; }

        public int? SelectedCurrencyIndex { get; set; }

        CurrencyModel cm;

        /// <summary>
        /// Emits the info panel, the header EditForm, and then, only when there are line items, the
        /// items grid and a second EditForm holding the totals.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders the inherited info panel content, which sits above the form and is where
            // InfoMessage and ErrorMessage are expected to surface.
            builder.AddContent(0, InfoPanelContent);
            builder.AddMarkupContent(1, "\n\n");
            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "EditContext", editContext);
            // The EditContext argument handed to the child content is ignored. BuildDocumentForm
            // reads the editContext field and Document directly.
            builder.AddAttribute(4, "ChildContent", new RenderFragment<EditContext>(context => BuildDocumentForm));
            builder.AddComponentReferenceCapture(249, value => editForm = (EditForm)value);
            builder.CloseComponent();

            // The grid and totals are not rendered while the list is empty. After the first
            // product is added, the re-render that follows the button click makes them appear.
            if (DocumentItems != null && DocumentItems.Count > 0)
            {
                builder.OpenElement(250, "div");
                builder.AddAttribute(251, "class", "row");
                builder.OpenComponent<SfGrid<DocumentItemModel>>(252);
                builder.AddAttribute(253, "ID", "Grid");
                builder.AddAttribute(254, "AllowPaging", false);
                builder.AddAttribute(255, "Toolbar", (object)gridToolbar);
                builder.AddAttribute(256, "AllowFiltering", false);
                builder.AddAttribute(257, "AllowSorting", false);
                builder.AddAttribute(258, "Width", "100%");
                // The grid is given the list object itself. Adding to DocumentItems followed by
                // ItemsGrid.Refresh shows the new row, and inline edits change the same item
                // objects that CalculateSubtotals reads.
                builder.AddAttribute(259, "DataSource", (object)DocumentItems);
                builder.AddAttribute(260, "ChildContent", (RenderFragment)BuildGridContent);
                // Kept so OnAddtemClick can call Refresh. It is null until the grid has rendered
                // once.
                builder.AddComponentReferenceCapture(353, value => ItemsGrid = (SfGrid<DocumentItemModel>)value);
                builder.CloseComponent();
                builder.CloseElement();

                // A separate EditForm for the totals inputs that shares the same editContext, so
                // their values belong to the same model and validation run as the header fields.
                builder.OpenComponent<EditForm>(354);
                builder.AddAttribute(355, "EditContext", editContext);
                builder.AddAttribute(356, "ChildContent", new RenderFragment<EditContext>(context => BuildTotals));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Lays out the header rows: hidden Uid and DocumentType inputs, title, ID, client,
        /// contact, currency, three dates, reference and memo. In edit mode it adds a product
        /// picker with an Add button at the end. Each field has an editable Syncfusion control or,
        /// in preview, a plain div showing the stored value.
        /// </summary>
        private void BuildDocumentForm(RenderTreeBuilder builder)
        {
            // Makes editContext.Validate() in Save check the data annotation attributes on
            // DocumentModel and feed the ValidationMessage components below.
            builder.OpenComponent<DataAnnotationsValidator>(5);
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\n\n");
            // Hidden input two-way bound to Document.Uid, so the form carries the document
            // identity. The binder parses the string back into a Guid on change.
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "type", "hidden");
            builder.AddAttribute(9, "value", BindConverter.FormatValue<Guid>(Document.Uid));
            builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder<Guid>(this, value => Document.Uid = value, Document.Uid));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n");
            // Hidden input holding Document.DocumentType, parsed back into a short by the binder.
            builder.OpenElement(12, "input");
            builder.AddAttribute(13, "type", "hidden");
            builder.AddAttribute(14, "value", BindConverter.FormatValue(Document.DocumentType));
            builder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder(this, (short value) => Document.DocumentType = value, Document.DocumentType));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n\n\n");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "row my-3");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "col-6");
            builder.OpenElement(21, "h4");
            builder.AddAttribute(22, "class", "text-primary");
            builder.AddContent(23, Local["DocumentEdit_Subscription"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n    ");
            builder.AddMarkupContent(25, "<div class=\"col-6 d-flex justify-content-end\"><img src=\"../../../app-assets/images/pages/pixinvent-logo.png\" alt=\"logo\" height=\"46\" width=\"164\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(26, "\n\n");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "row");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-xl-2 col-md-4");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "form-group");
            builder.AddMarkupContent(33, "<label><span style=\"color: red\">* </span>ID</label>");
            // In preview the ID is shown as text; otherwise a nullable integer box without spin
            // buttons edits it, enabled only when IdFieldEnabled is true.
            if (IsPreview)
            {
                builder.OpenElement(34, "div");
                builder.AddContent(35, (object)Document.ID);
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Syncfusion.Blazor.Inputs.SfNumericTextBox<int?>>(36);
                builder.AddAttribute(37, "Enabled", IdFieldEnabled);
                builder.AddAttribute(38, "ShowSpinButton", false);
                builder.AddAttribute(39, "Value", (object)Document.ID);
                builder.AddAttribute(40, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => Document.ID = value));
                // ValueExpression gives the EditContext the field identifier for Document.ID,
                // which validation styling and the ValidationMessage below rely on.
                builder.AddAttribute(41, "ValueExpression", (Expression<Func<int?>>)(() => Document.ID));
                builder.CloseComponent();
                builder.AddMarkupContent(42, "\n                ");
                builder.OpenComponent<ValidationMessage<int?>>(43);
                builder.AddAttribute(44, "For", (Expression<Func<int?>>)(() => Document.ID));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(45, "\n\n    ");

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "col-xl-10 col-md-8");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "form-group");
            builder.OpenElement(50, "label");
            builder.AddContent(51, Local["DocumentEdit_Client"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                builder.OpenElement(52, "div");
                builder.AddContent(53, Document.ClientName);
                builder.CloseElement();
            }
            else
            {
                // The autocomplete's bound value is the client name, not an identifier.
                // Document.DocumentClientUid is set only by OnAutoClientsValueChange when a list
                // item with a non-empty uid is picked.
                builder.OpenComponent<SfAutoComplete<string, ClientsGridModel>>(54);
                builder.AddAttribute(55, "Enabled", !IsPreview);
                builder.AddAttribute(56, "PopupHeight", "230px");
                builder.AddAttribute(57, "Placeholder", "Upišite komitenta");
                builder.AddAttribute(58, "Value", Document.DocumentClientName);
                builder.AddAttribute(59, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Document.DocumentClientName = value));
                builder.AddAttribute(60, "ValueExpression", (Expression<Func<string>>)(() => Document.DocumentClientName));
                builder.AddAttribute(61, "ChildContent", (RenderFragment)(content =>
                {
                    // Loads client suggestions from ApiClientsUrl through the OData v4 adaptor,
                    // sending HeaderData as request headers.
                    content.OpenComponent<SfDataManager>(62);
                    content.AddAttribute(63, "Url", ApiClientsUrl);
                    content.AddAttribute(64, "CrossDomain", true);
                    content.AddAttribute(65, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                    content.AddAttribute(66, "Headers", (object)HeaderData);
                    content.CloseComponent();
                    content.AddMarkupContent(67, "\n                    ");
                    // Value and Text both map to Name, so the selected value is the display name.
                    // The identifier is read from ItemData in the change handler.
                    content.OpenComponent<AutoCompleteFieldSettings>(68);
                    content.AddAttribute(69, "Value", "Name");
                    content.AddAttribute(70, "Text", "Name");
                    content.CloseComponent();
                    content.AddMarkupContent(71, "\n                    ");
                    content.OpenComponent<AutoCompleteEvents<string, ClientsGridModel>>(72);
                    // Routes client selection to OnAutoClientsValueChange, which also resets and
                    // refilters the contact combo.
                    content.AddAttribute(73, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, ClientsGridModel>>(this, OnAutoClientsValueChange));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
                builder.AddMarkupContent(74, "\n                ");
                // The validation message is tied to DocumentClientUid rather than to the name the
                // autocomplete edits. A required-client error therefore clears only after a real
                // client item has been picked.
                builder.OpenComponent<ValidationMessage<Guid?>>(75);
                builder.AddAttribute(76, "For", (Expression<Func<Guid?>>)(() => Document.DocumentClientUid));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(77, "\n\n");

            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "row");
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "col-xl-8 col-md-12");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "form-group");
            builder.OpenElement(84, "label");
            builder.AddContent(85, Local["DocumentEdit_Contact"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                builder.OpenElement(86, "div");
                builder.AddContent(87, Document.ClientSalesPersonName);
                builder.CloseElement();
            }
            else
            {
                // The contact combo is bound to ClientSalesPersonUid. It lists users from
                // ApiUsersUrl, narrowed to the chosen client by QueryClientUsers.
                builder.OpenComponent<SfComboBox<Guid?, UserModel>>(88);
                builder.AddAttribute(89, "Enabled", UserComboEnabled && !IsPreview);
                builder.AddAttribute(90, "Placeholder", "Odaberi kontakt");
                // QueryClientUsers is null until a client is chosen, and is replaced on each
                // client change, so the options follow the current client.
                builder.AddAttribute(91, "Query", QueryClientUsers);
                builder.AddAttribute(92, "Value", (object)Document.ClientSalesPersonUid);
                builder.AddAttribute(93, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => Document.ClientSalesPersonUid = value));
                builder.AddAttribute(94, "ValueExpression", (Expression<Func<Guid?>>)(() => Document.ClientSalesPersonUid));
                builder.AddAttribute(95, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<SfDataManager>(96);
                    content.AddAttribute(97, "Url", ApiUsersUrl);
                    content.AddAttribute(98, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                    content.AddAttribute(99, "Headers", (object)HeaderData);
                    content.CloseComponent();
                    content.AddMarkupContent(100, "\n                    ");
                    content.OpenComponent<ComboBoxFieldSettings>(101);
                    // Shows the user name but stores the user's Uid in
                    // Document.ClientSalesPersonUid.
                    content.AddAttribute(102, "Text", "Name");
                    content.AddAttribute(103, "Value", "Uid");
                    content.CloseComponent();
                    content.AddMarkupContent(104, "\n                    ");
                    content.OpenComponent<ComboBoxEvents<Guid?, UserModel>>(105);
                    // Copies the picked contact's name into ClientSalesPersonName, which preview
                    // mode displays instead of the Uid.
                    content.AddAttribute(106, "OnValueSelect", EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.SelectEventArgs<UserModel>>(this, OnContactValueSelected));
                    content.CloseComponent();
                }));
                // Kept so a client change can clear the previously selected contact.
                builder.AddComponentReferenceCapture(107, value => comboContact = (SfComboBox<Guid?, UserModel>)value);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(108, "\n\n    ");

            builder.OpenElement(109, "div");
            builder.AddAttribute(110, "class", "col-xl-4 col-md-12");
            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "form-group");
            builder.OpenElement(113, "label");
            builder.AddContent(114, Local["DocumentEdit_Currency"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                builder.OpenElement(115, "div");
                builder.AddContent(116, Document.CurrencyName);
                builder.CloseElement();
            }
            else
            {
                // Binds CurrencyUid to currencies from ApiCurrenciesUrl. Picking one also switches
                // CurrencyFormat and CurrencyDecimals through OnCurrencyValueSelected.
                builder.OpenComponent<SfComboBox<Guid?, CurrencyModel>>(117);
                builder.AddAttribute(118, "Enabled", !IsPreview);
                builder.AddAttribute(119, "Placeholder", "Odaberi valutu");
                builder.AddAttribute(120, "Value", (object)Document.CurrencyUid);
                builder.AddAttribute(121, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => Document.CurrencyUid = value));
                builder.AddAttribute(122, "ValueExpression", (Expression<Func<Guid?>>)(() => Document.CurrencyUid));
                builder.AddAttribute(123, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<SfDataManager>(124);
                    content.AddAttribute(125, "Url", ApiCurrenciesUrl);
                    content.AddAttribute(126, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                    content.AddAttribute(127, "Headers", (object)HeaderData);
                    content.CloseComponent();
                    content.AddMarkupContent(128, "\n\n                    ");
                    content.OpenComponent<ComboBoxFieldSettings>(129);
                    content.AddAttribute(130, "Text", "Name");
                    content.AddAttribute(131, "Value", "Uid");
                    content.CloseComponent();
                    content.AddMarkupContent(132, "\n                    ");
                    content.OpenComponent<ComboBoxEvents<Guid?, CurrencyModel>>(133);
                    // Changing currency reformats every amount in the grid and totals, because
                    // they all read CurrencyFormat at render time.
                    content.AddAttribute(134, "OnValueSelect", EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.SelectEventArgs<CurrencyModel>>(this, OnCurrencyValueSelected));
                    content.CloseComponent();
                }));
                builder.AddComponentReferenceCapture(135, value => comboCurrencies = (SfComboBox<Guid?, CurrencyModel>)value);
                builder.CloseComponent();
                builder.AddMarkupContent(136, "\n                ");
                builder.OpenComponent<ValidationMessage<Guid?>>(137);
                builder.AddAttribute(138, "For", (Expression<Func<Guid?>>)(() => Document.CurrencyUid));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(139, "\n");

            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "row");
            builder.OpenElement(142, "div");
            builder.AddAttribute(143, "class", "col-xl-4 col-md-12");
            builder.OpenElement(144, "div");
            builder.AddAttribute(145, "class", "form-group");
            builder.OpenElement(146, "label");
            builder.AddContent(147, Local["DocumentEdit_Date"].Value);
            builder.CloseElement();
            // Preview dates use ToShortDateString, so their layout follows the current culture.
            if (IsPreview)
            {
                builder.OpenElement(148, "div");
                builder.AddContent(149, Document.Date.ToShortDateString());
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime>>(150);
                builder.AddAttribute(151, "Enabled", !IsPreview);
                builder.AddAttribute(152, "Value", (object)Document.Date);
                builder.AddAttribute(153, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Document.Date = value));
                builder.AddAttribute(154, "ValueExpression", (Expression<Func<DateTime>>)(() => Document.Date));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(155, "\n\n    ");

            builder.OpenElement(156, "div");
            builder.AddAttribute(157, "class", "col-xl-4 col-md-12");
            builder.OpenElement(158, "div");
            builder.AddAttribute(159, "class", "form-group");
            builder.OpenElement(160, "label");
            builder.AddContent(161, Local["DocumentEdit_DueDate"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                builder.OpenElement(162, "div");
                builder.AddContent(163, Document.DueDate.ToShortDateString());
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime>>(164);
                builder.AddAttribute(165, "Enabled", !IsPreview);
                builder.AddAttribute(166, "Value", (object)Document.DueDate);
                builder.AddAttribute(167, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Document.DueDate = value));
                builder.AddAttribute(168, "ValueExpression", (Expression<Func<DateTime>>)(() => Document.DueDate));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(169, "\n\n    ");

            builder.OpenElement(170, "div");
            builder.AddAttribute(171, "class", "col-xl-4 col-md-12");
            builder.OpenElement(172, "div");
            builder.AddAttribute(173, "class", "form-group");
            builder.OpenElement(174, "label");
            builder.AddContent(175, Local["DocumentEdit_EndDate"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                // EndDate is optional. In preview nothing is shown when it is null.
                if (Document.EndDate.HasValue)
                {
                    builder.OpenElement(176, "div");
                    builder.AddContent(177, Document.EndDate.Value.ToShortDateString());
                    builder.CloseElement();
                }
            }
            else
            {
                // Uses a nullable DateTime picker so the end date can be left empty, unlike Date
                // and DueDate.
                builder.OpenComponent<Syncfusion.Blazor.Calendars.SfDatePicker<DateTime?>>(178);
                builder.AddAttribute(179, "Enabled", !IsPreview);
                builder.AddAttribute(180, "Value", (object)Document.EndDate);
                builder.AddAttribute(181, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => Document.EndDate = value));
                builder.AddAttribute(182, "ValueExpression", (Expression<Func<DateTime?>>)(() => Document.EndDate));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(183, "\n");

            builder.OpenElement(184, "div");
            builder.AddAttribute(185, "class", "row");
            builder.OpenElement(186, "div");
            builder.AddAttribute(187, "class", "col-md-12");
            builder.OpenElement(188, "div");
            builder.AddAttribute(189, "class", "form-group");
            builder.OpenElement(190, "label");
            builder.AddContent(191, Local["DocumentEdit_Reference"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                builder.OpenElement(192, "div");
                builder.AddContent(193, Document.Reference);
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(194);
                builder.AddAttribute(195, "Enabled", !IsPreview);
                builder.AddAttribute(196, "Value", Document.Reference);
                builder.AddAttribute(197, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Document.Reference = value));
                builder.AddAttribute(198, "ValueExpression", (Expression<Func<string>>)(() => Document.Reference));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(199, "\n");

            builder.OpenElement(200, "div");
            builder.AddAttribute(201, "class", "row");
            builder.OpenElement(202, "div");
            builder.AddAttribute(203, "class", "col-md-12");
            builder.OpenElement(204, "div");
            builder.AddAttribute(205, "class", "form-group");
            builder.OpenElement(206, "label");
            builder.AddContent(207, Local["DocumentEdit_Memo"].Value);
            builder.CloseElement();
            if (IsPreview)
            {
                builder.OpenElement(208, "div");
                builder.AddContent(209, Document.Mem);
                builder.CloseElement();
            }
            else
            {
                // Multiline text box for the memo, which is stored in Document.Mem.
                builder.OpenComponent<Syncfusion.Blazor.Inputs.SfTextBox>(210);
                builder.AddAttribute(211, "Enabled", !IsPreview);
                builder.AddAttribute(212, "Multiline", true);
                builder.AddAttribute(213, "Value", Document.Mem);
                builder.AddAttribute(214, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Document.Mem = value));
                builder.AddAttribute(215, "ValueExpression", (Expression<Func<string>>)(() => Document.Mem));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The product picker and Add button exist only in edit mode, and are the only way rows
            // get into the grid.
            if (!IsPreview)
            {
                builder.OpenElement(216, "div");
                builder.AddAttribute(217, "class", "row");
                builder.OpenElement(218, "div");
                builder.AddAttribute(219, "class", "col-md-10");
                builder.OpenElement(220, "div");
                builder.AddAttribute(221, "class", "form-group");
                // The product autocomplete has no bound value. The picked item is stored in
                // SelectedProduct by OnAutoSalesItemsValueChange and is used only when Add is
                // clicked.
                builder.OpenComponent<SfAutoComplete<string, SalesItemModel>>(222);
                builder.AddAttribute(223, "PopupHeight", "230px");
                builder.AddAttribute(224, "Placeholder", Local["DocumentEdit_EnterProduct"].Value);
                builder.AddAttribute(225, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<SfDataManager>(226);
                    // Suggestions come from ApiSalesItemsUrl via OData, matched and displayed by
                    // Name.
                    content.AddAttribute(227, "Url", ApiSalesItemsUrl);
                    content.AddAttribute(228, "CrossDomain", true);
                    content.AddAttribute(229, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                    content.AddAttribute(230, "Headers", (object)HeaderData);
                    content.CloseComponent();
                    content.AddMarkupContent(231, "\n                    ");
                    content.OpenComponent<AutoCompleteFieldSettings>(232);
                    content.AddAttribute(233, "Value", "Name");
                    content.AddAttribute(234, "Text", "Name");
                    content.CloseComponent();
                    content.AddMarkupContent(235, "\n                    ");
                    content.OpenComponent<AutoCompleteEvents<string, SalesItemModel>>(236);
                    content.AddAttribute(237, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, SalesItemModel>>(this, OnAutoSalesItemsValueChange));
                    content.CloseComponent();
                }));
                // Kept so OnAddtemClick can clear the typed product text after each add.
                builder.AddComponentReferenceCapture(238, value => AutoProducts = (SfAutoComplete<string, SalesItemModel>)value);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(239, "\n\n        ");
                builder.OpenElement(240, "div");
                builder.AddAttribute(241, "class", "col-md-2");
                builder.AddMarkupContent(242, "<label></label>\n            ");
                builder.OpenElement(243, "div");
                builder.AddAttribute(244, "class", "form-group");
                builder.OpenComponent<Syncfusion.Blazor.Buttons.SfButton>(245);
                // Clicking Add calls OnAddtemClick, which appends the selected product as a new
                // row.
                builder.AddAttribute(246, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddtemClick));
                builder.AddAttribute(247, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(248, Local["BTN_ADD"].Value);
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Configures the grid: inline Normal editing and deleting only outside preview, no adding
        /// through the grid itself, a confirm dialog on delete, and OnActionComplete to keep totals
        /// current.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(261);
            // Rows are added only through the product picker and OnAddtemClick, so the grid's own
            // add action is switched off.
            builder.AddAttribute(262, "AllowAdding", false);
            builder.AddAttribute(263, "AllowEditing", !IsPreview);
            builder.AddAttribute(264, "AllowDeleting", !IsPreview);
            builder.AddAttribute(265, "ShowDeleteConfirmDialog", true);
            builder.AddAttribute(266, "Mode", Syncfusion.Blazor.Grids.EditMode.Normal);
            builder.CloseComponent();
            builder.AddMarkupContent(267, "\n\n                                    ");
            builder.OpenComponent<GridEvents<DocumentItemModel>>(268);
            // Fires after the grid finishes an action such as saving an inline edit or deleting a
            // row, and reruns CalculateSubtotals so the totals match the changed items.
            builder.AddAttribute(269, "OnActionComplete", EventCallback.Factory.Create<Syncfusion.Blazor.Grids.ActionEventArgs<DocumentItemModel>>(this, OnGridActionComplete));
            builder.CloseComponent();
            builder.AddMarkupContent(270, "\n\n                                    ");
            builder.OpenComponent<GridColumns>(271);
            builder.AddAttribute(272, "ChildContent", (RenderFragment)BuildGridColumns);
            builder.CloseComponent();
        }

        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            // GridTempUid is the grid's primary key, which Syncfusion needs to identify rows for
            // editing and deleting. OnAddtemClick gives new rows a fresh Guid here and does not
            // set their Uid.
            builder.OpenComponent<GridColumn>(273);
            builder.AddAttribute(274, "Field", "GridTempUid");
            builder.AddAttribute(275, "HeaderText", "Id");
            builder.AddAttribute(276, "IsPrimaryKey", true);
            builder.AddAttribute(277, "Visible", false);
            builder.AddAttribute(278, "Width", "0");
            builder.CloseComponent();
            builder.AddMarkupContent(279, "\n                                        ");

            // SalesItemUid and Uid are hidden zero-width columns, so those values stay on each row
            // without being shown.
            builder.OpenComponent<GridColumn>(280);
            builder.AddAttribute(281, "Field", "SalesItemUid");
            builder.AddAttribute(282, "Visible", false);
            builder.AddAttribute(283, "Width", "0");
            builder.CloseComponent();
            builder.AddMarkupContent(284, "\n                                        ");

            builder.OpenComponent<GridColumn>(285);
            builder.AddAttribute(286, "Field", "Uid");
            builder.AddAttribute(287, "HeaderText", "Id");
            builder.AddAttribute(288, "Visible", false);
            builder.AddAttribute(289, "Width", "0");
            builder.CloseComponent();
            builder.AddMarkupContent(290, "\n                                        ");

            // Identifier and Name are copied from the sales item when the row is added and cannot
            // be edited in the grid.
            builder.OpenComponent<GridColumn>(291);
            builder.AddAttribute(292, "Field", "Identifier");
            builder.AddAttribute(293, "AllowEditing", false);
            builder.AddAttribute(294, "HeaderText", "Id");
            builder.AddAttribute(295, "Width", "15");
            builder.CloseComponent();
            builder.AddMarkupContent(296, "\n                                        ");

            builder.OpenComponent<GridColumn>(297);
            builder.AddAttribute(298, "Field", "Name");
            builder.AddAttribute(299, "AllowEditing", false);
            builder.AddAttribute(300, "HeaderText", Local["DocumentEdit_GridName"].Value);
            builder.AddAttribute(301, "Type", Syncfusion.Blazor.Grids.ColumnType.String);
            builder.AddAttribute(302, "Width", "35");
            builder.CloseComponent();
            builder.AddMarkupContent(303, "\n                                        ");

            // UnitPrice uses a custom display template and a custom editor so prices follow the
            // document currency's format and decimals.
            builder.OpenComponent<GridColumn>(304);
            builder.AddAttribute(305, "Field", "UnitPrice");
            builder.AddAttribute(306, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(307, "Format", CurrencyFormat);
            builder.AddAttribute(308, "HeaderText", Local["DocumentEdit_GridPrice"].Value);
            builder.AddAttribute(309, "Type", Syncfusion.Blazor.Grids.ColumnType.Number);
            builder.AddAttribute(310, "Width", "15");
            builder.AddAttribute(311, "Template", new RenderFragment<object>(context => cell =>
            {
                var item = context as DocumentItemModel;
                // Formats the price with the current currency format, for example 12.5 with "N2"
                // shows 12.50.
                cell.AddContent(312, string.Format("{0:" + CurrencyFormat + "}", item.UnitPrice));
            }));
            // The edit template binds a decimal numeric box straight to item.UnitPrice. The new
            // value is written into the row object, and totals refresh when the grid's action
            // completes.
            builder.AddAttribute(313, "EditTemplate", new RenderFragment<object>(context => cell =>
            {
                var item = context as DocumentItemModel;
                cell.OpenComponent<Syncfusion.Blazor.Inputs.SfNumericTextBox<decimal>>(314);
                cell.AddAttribute(315, "Decimals", (object)(int?)CurrencyDecimals);
                cell.AddAttribute(316, "Format", CurrencyFormat);
                cell.AddAttribute(317, "ShowSpinButton", false);
                cell.AddAttribute(318, "Value", (object)item.UnitPrice);
                cell.AddAttribute(319, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => item.UnitPrice = value));
                cell.AddAttribute(320, "ValueExpression", (Expression<Func<decimal>>)(() => item.UnitPrice));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(321, "\n\n                                        ");

            // Quantity uses the grid's default numeric editor and display.
            builder.OpenComponent<GridColumn>(322);
            builder.AddAttribute(323, "Field", "Qty");
            builder.AddAttribute(324, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(325, "HeaderText", Local["DocumentEdit_Quantity"].Value);
            builder.AddAttribute(326, "Type", Syncfusion.Blazor.Grids.ColumnType.Number);
            builder.AddAttribute(327, "Width", "15");
            builder.CloseComponent();
            builder.AddMarkupContent(328, "\n                                        ");

            // The line discount percentage is shown and edited with the currency format and
            // decimals, the same as prices.
            builder.OpenComponent<GridColumn>(329);
            builder.AddAttribute(330, "Field", "DiscountPercentage");
            builder.AddAttribute(331, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(332, "HeaderText", Local["DocumentEdit_DiscountPercent"].Value);
            builder.AddAttribute(333, "Type", Syncfusion.Blazor.Grids.ColumnType.Number);
            builder.AddAttribute(334, "Width", "15");
            builder.AddAttribute(335, "Template", new RenderFragment<object>(context => cell =>
            {
                var item = context as DocumentItemModel;
                cell.AddContent(336, string.Format("{0:" + CurrencyFormat + "}", item.DiscountPercentage));
            }));
            builder.AddAttribute(337, "EditTemplate", new RenderFragment<object>(context => cell =>
            {
                var item = context as DocumentItemModel;
                cell.OpenComponent<Syncfusion.Blazor.Inputs.SfNumericTextBox<decimal>>(338);
                cell.AddAttribute(339, "Decimals", (object)(int?)CurrencyDecimals);
                cell.AddAttribute(340, "Format", CurrencyFormat);
                cell.AddAttribute(341, "ShowSpinButton", false);
                cell.AddAttribute(342, "Value", (object)item.DiscountPercentage);
                cell.AddAttribute(343, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => item.DiscountPercentage = value));
                cell.AddAttribute(344, "ValueExpression", (Expression<Func<decimal>>)(() => item.DiscountPercentage));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(345, "\n\n                                        ");

            // The line total has no Field, so it is computed in the template from the row's price,
            // quantity and discount.
            builder.OpenComponent<GridColumn>(346);
            builder.AddAttribute(347, "HeaderText", Local["DocumentEdit_LineTotal"].Value);
            builder.AddAttribute(348, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(349, "Width", "10");
            builder.AddAttribute(350, "Template", new RenderFragment<object>(context => cell =>
            {
                var item = context as DocumentItemModel;
                // Line total is price times quantity less the percentage discount. For example,
                // UnitPrice 10, Qty 3 and DiscountPercentage 10 give 30 - 3 = 27.
                decimal lineTotal = (item.UnitPrice * item.Qty) - (item.UnitPrice * item.Qty * item.DiscountPercentage / 100);
                // Stores the computed value on the row as a side effect of rendering, so
                // item.LineTotal reflects the last time this cell was drawn.
                item.LineTotal = lineTotal;
                cell.OpenElement(351, "span");
                cell.AddContent(352, string.Format("{0:" + CurrencyFormat + "}", lineTotal));
                cell.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the document-level discount and tax inputs and the read-only summary: subtotal,
        /// discount, taxable amount, tax amount and total, all formatted with CurrencyFormat.
        /// </summary>
        private void BuildTotals(RenderTreeBuilder builder)
        {
            builder.OpenElement(357, "div");
            builder.AddAttribute(358, "class", "row");

            builder.OpenElement(359, "div");
            builder.AddAttribute(360, "class", "col-md-2");
            builder.OpenElement(361, "label");
            builder.AddContent(362, Local["DocumentEdit_DiscountPercent"].Value);
            builder.CloseElement();
            // Document discount percent: plain text in preview, otherwise an editor bound to
            // Document.DiscountPercent.
            if (IsPreview)
            {
                builder.OpenElement(363, "div");
                builder.AddContent(364, string.Format("{0:" + CurrencyFormat + "}", Document.DiscountPercent));
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Syncfusion.Blazor.Inputs.SfNumericTextBox<decimal>>(365);
                builder.AddAttribute(366, "Enabled", !IsPreview);
                builder.AddAttribute(367, "ShowSpinButton", false);
                builder.AddAttribute(368, "Value", (object)Document.DiscountPercent);
                builder.AddAttribute(369, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Document.DiscountPercent = value));
                builder.AddAttribute(370, "ValueExpression", (Expression<Func<decimal>>)(() => Document.DiscountPercent));
                builder.AddAttribute(371, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<Syncfusion.Blazor.Inputs.NumericTextBoxEvents<decimal>>(372);
                    // ValueChange reruns CalculateSubtotals so the summary figures follow the
                    // edited discount.
                    content.AddAttribute(373, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.ChangeEventArgs<decimal>>(this, OnDocumentDiscountInputChanged));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(374, "\n\n                                    ");

            builder.OpenElement(375, "div");
            builder.AddAttribute(376, "class", "col-md-2");
            builder.OpenElement(377, "label");
            builder.AddContent(378, Local["DocumentEdit_TaxPercent"].Value);
            builder.CloseElement();
            // Sales tax percent: plain text in preview, otherwise an editor bound to
            // Document.SalesTax whose ValueChange reruns CalculateSubtotals.
            if (IsPreview)
            {
                builder.OpenElement(379, "div");
                builder.AddContent(380, string.Format("{0:" + CurrencyFormat + "}", Document.SalesTax));
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<Syncfusion.Blazor.Inputs.SfNumericTextBox<decimal>>(381);
                builder.AddAttribute(382, "Enabled", !IsPreview);
                builder.AddAttribute(383, "ShowSpinButton", false);
                builder.AddAttribute(384, "Value", (object)Document.SalesTax);
                builder.AddAttribute(385, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Document.SalesTax = value));
                builder.AddAttribute(386, "ValueExpression", (Expression<Func<decimal>>)(() => Document.SalesTax));
                builder.AddAttribute(387, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<Syncfusion.Blazor.Inputs.NumericTextBoxEvents<decimal>>(388);
                    content.AddAttribute(389, "ValueChange", EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.ChangeEventArgs<decimal>>(this, OnDocumentTaxInputChanged));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(390, "\n\n                                    <div class=\"col-4\"></div>\n                                    ");

            builder.OpenElement(391, "div");
            builder.AddAttribute(392, "class", "col-4");
            builder.OpenElement(393, "div");
            builder.AddAttribute(394, "class", "invoice-subtotal");

            builder.OpenElement(395, "div");
            builder.AddAttribute(396, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(397, "span");
            builder.AddAttribute(398, "class", "invoice-title");
            builder.AddContent(399, Local["DocumentEdit_GridSubtotal"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(400, "\n                                                ");
            builder.OpenElement(401, "span");
            builder.AddAttribute(402, "class", "invoice-value");
            // The summary values are read from Document fields filled by CalculateSubtotals. They
            // are not recomputed while rendering.
            builder.AddContent(403, string.Format("{0:" + CurrencyFormat + "}", Document.Subtotal));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(404, "\n                                            \n                                            ");

            builder.OpenElement(405, "div");
            builder.AddAttribute(406, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(407, "span");
            builder.AddAttribute(408, "class", "invoice-title");
            builder.AddContent(409, Local["DocumentEdit_Discount"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(410, "\n                                                ");
            builder.OpenElement(411, "span");
            builder.AddAttribute(412, "class", "invoice-value");
            builder.AddContent(413, string.Format("{0:" + CurrencyFormat + "}", Document.DiscountValue));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(414, "\n                                            \n                                            ");

            builder.OpenElement(415, "div");
            builder.AddAttribute(416, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(417, "span");
            builder.AddAttribute(418, "class", "invoice-title");
            builder.AddContent(419, Local["DocumentEdit_Taxable"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(420, "\n                                                ");
            builder.OpenElement(421, "span");
            builder.AddAttribute(422, "class", "invoice-value");
            builder.AddContent(423, string.Format("{0:" + CurrencyFormat + "}", Document.Taxable));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(424, "\n\n                                            ");

            builder.OpenElement(425, "div");
            builder.AddAttribute(426, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(427, "span");
            builder.AddAttribute(428, "class", "invoice-title");
            builder.AddContent(429, Local["DocumentEdit_TaxAmount"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(430, "\n                                                ");
            builder.OpenElement(431, "span");
            builder.AddAttribute(432, "class", "invoice-value");
            builder.AddContent(433, string.Format("{0:" + CurrencyFormat + "}", Document.TaxAmount));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(434, "\n\n                                            <hr>\n                                            ");

            builder.OpenElement(435, "div");
            builder.AddAttribute(436, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(437, "span");
            builder.AddAttribute(438, "class", "invoice-title");
            builder.AddContent(439, Local["DocumentEdit_Total"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(440, "\n                                                ");
            builder.OpenElement(441, "span");
            builder.AddAttribute(442, "class", "invoice-value");
            builder.AddContent(443, string.Format("{0:" + CurrencyFormat + "}", Document.Total));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Fetches every currency as JSON and takes the first one whose isDefault is true,
        /// recording its format, decimals and Uid. If none is flagged, the defaults stay null and
        /// zero and a new document starts with no currency.
        /// </summary>
        private async Task LoadCurrencies()
        {
            LocalCurrencies = await Http.GetFromJsonAsync<List<CurrencyModel>>(ApiAllCurrenciesUrl, APIClient.getJsonOpt());
            foreach (var item in LocalCurrencies)
            {
                if (item.isDefault)
                {
                    DefaultCurrencyFormat = item.Format;
                    DefaultCurrencyDecimals = item.Decimals;
                    defaultCurrency = item.Uid;
                    // Requests a re-render and stops at the first default, so later flagged
                    // currencies are ignored.
                    StateHasChanged();
                    break;
                }
            }
        }

        /// <summary>
        /// Sets up the component in a fixed order: placeholder state, API URLs, the currency list,
        /// then either the existing document or a new one. Later steps depend on earlier ones,
        /// because loading the document needs LocalCurrencies and a new document needs the default
        /// currency.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // An empty list makes BuildRenderTree skip the grid before any data arrives.
            DocumentItems = new List<DocumentItemModel>();

            if (IsPreview)
                gridToolbar = new List<string>();

            // An EditContext must exist before the first await, because the component can render
            // while awaiting and EditForm requires either a Model or an EditContext.
            editContext = new EditContext(Document);

            await base.OnInitializedAsync();

            // BasePath is joined directly with each relative path, so it must end with a slash for
            // the URLs to be well formed.
            ApiUsersUrl = Configuration["BasePath"] + "api/clientusermodels";
            ApiClientsUrl = Configuration["BasePath"] + "api/comboclients";
            ApiCurrenciesUrl = Configuration["BasePath"] + "api/currency";
            ApiSalesItemsUrl = Configuration["BasePath"] + "api/salesitemmodels";
            ApiSaveDocumentUrl = Configuration["BasePath"] + "api/savedocument";
            ApiAllCurrenciesUrl = Configuration["BasePath"] + "api/allcurrencies";
            ApiGetDocumentUrl = Configuration["BasePath"] + "api/getdocument";
            // Must finish before either branch below, since both read the currency list or the
            // default currency it sets.
            await LoadCurrencies();

            if (DocumentId != null)
            {
                // Editing an existing document: the contact combo is enabled and the ID field is
                // locked.
                UserComboEnabled = true;
                IdFieldEnabled = false;
                string s = ApiGetDocumentUrl + "/" + DocumentId.ToString();
                // Fetches the document by appending the id to ApiGetDocumentUrl, replacing the
                // placeholder Document.
                Document = await Http.GetFromJsonAsync<DocumentModel>(s, APIClient.getJsonOpt());
                // The grid and the document now share one item list, so grid edits change
                // Document.DocumentItems directly.
                DocumentItems = Document.DocumentItems;
                // Takes the format and decimals of the currency whose Uid matches the document's
                // currency. SingleOrDefault expects at most one match.
                CurrencyFormat = LocalCurrencies.Where(x => x.Uid == Document.CurrencyUid).SingleOrDefault().Format;
                CurrencyDecimals = LocalCurrencies.Where(x => x.Uid == Document.CurrencyUid).SingleOrDefault().Decimals;

                // A new EditContext is needed because the old one still wraps the replaced
                // placeholder Document.
                editContext = new EditContext(Document);
                // Fills the summary fields from the loaded items and the stored discount and tax
                // rates.
                CalculateSubtotals();
            }
            else
            {
                UserComboEnabled = true;
                // With neither DocumentId nor DocumentType, only an error message is set and the
                // placeholder document stays as it is.
                if (DocumentType == null) ErrorMessage = "DocumentType or DocumentId must be defined"; else
                {
                    // A new document starts dated today, due today, with the requested type and
                    // the default currency and its format.
                    Document.DueDate = DateTime.Now;
                    Document.Date = DateTime.Now;
                    Document.DocumentType = (short)DocumentType;
                    Document.CurrencyUid = defaultCurrency;
                    CurrencyFormat = DefaultCurrencyFormat;
                    CurrencyDecimals = DefaultCurrencyDecimals;
                    editContext = new EditContext(Document);

                }
            }
        }

        /// <summary>
        /// Clears the chosen contact and takes the client name from the selected item. It reads
        /// args.ItemData.Name without a null check on ItemData.
        /// </summary>
        public void OnClientComboChanged(Syncfusion.Blazor.DropDowns.ChangeEventArgs<Guid?, ClientsGridModel> args)
        {

            comboContact.Clear();
            Document.DocumentClientName = args.ItemData.Name;

        }

        /// <summary>
        /// Switches the formatting of all amounts to the picked currency and re-renders so the grid
        /// and totals pick it up. A null ItemData leaves the current format in place.
        /// </summary>
        void OnCurrencyValueSelected(Syncfusion.Blazor.DropDowns.SelectEventArgs<CurrencyModel> args)
        {
            if (args.ItemData != null)
            {
                CurrencyFormat = args.ItemData.Format;
                CurrencyDecimals = args.ItemData.Decimals;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Stores the contact's display name for preview. The Uid is already set through the
        /// combo's ValueChanged binding.
        /// </summary>
        void OnContactValueSelected(Syncfusion.Blazor.DropDowns.SelectEventArgs<UserModel> args)
        {
            if (args.ItemData != null)
            {
                Document.ClientSalesPersonName = args.ItemData.Name;
            }
        }


        /// <summary>
        /// Handles a change in the client autocomplete. With an item picked, it records the client
        /// when the uid is non-empty, clears any contact from the previous client, and filters the
        /// contact list to the current client. With no item, the contact combo is disabled.
        /// </summary>
        private void OnAutoClientsValueChange(Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, ClientsGridModel> args)
        {
            if (args.ItemData != null)
            {
                // An item with an empty uid keeps the earlier DocumentClientUid and name, but the
                // contact combo is still cleared and refiltered by that earlier uid.
                if (args.ItemData.uid != default(Guid))
                {
                    Document.DocumentClientUid = args.ItemData.uid;
                    Document.DocumentClientName = args.ItemData.Name;
                }
                comboContact.Clear();
                // The Syncfusion Query filter is sent with the contact combo's OData request, so
                // only users whose ClientId equals the document's client are offered.
                QueryClientUsers = new Query().Where("ClientId", "equal", Document.DocumentClientUid);
                UserComboEnabled = true;
            }
            else
            {
                UserComboEnabled = false;
            }
        }
        /// <summary>
        /// Product picked in the autocomplete and waiting for the Add button. It is null when
        /// nothing valid is selected.
        /// </summary>
        SalesItemModel SelectedProduct { get; set; }

        private void OnAutoSalesItemsValueChange(Syncfusion.Blazor.DropDowns.ChangeEventArgs<string, SalesItemModel> args)
        {
            // Items with an empty Uid are ignored, so they cannot become a row. A cleared or
            // unmatched selection leaves the previous SelectedProduct in place until Add resets
            // it.
            if (args.ItemData != null && args.ItemData.Uid != default(Guid))
            {
                SelectedProduct = args.ItemData;
            }
        }
        /// <summary>
        /// Appends the selected product as a new row, then always resets the picker and recomputes
        /// totals. A click with nothing selected just clears the picker.
        /// </summary>
        void OnAddtemClick()
        {

            if (SelectedProduct != null)
            {
                if (SelectedProduct.Uid != default(Guid))
                {
                    // New rows start at quantity 1, price 0 and no discount, with a fresh
                    // GridTempUid as the grid key. Prices are entered afterwards in the grid.
                    DocumentItems.Add(new DocumentItemModel()
                    {
                        GridTempUid = Guid.NewGuid(),
                        DiscountPercentage = 0,
                        Qty = 1,
                        Name = SelectedProduct.Name,
                        UnitPrice = 0,
                        Identifier = SelectedProduct.Identifier,
                        SalesItemUid = SelectedProduct.Uid
                    });
                }

            }
            // Resetting here means each Add needs a fresh selection, so one pick cannot be added
            // twice by repeated clicks.
            SelectedProduct = null;
            AutoProducts.Clear();
            CalculateSubtotals();
            // On the first add the grid has not rendered yet, so there is nothing to refresh. The
            // re-render after the click creates it with the new row.
            if (ItemsGrid != null)
                ItemsGrid.Refresh();
        }


        /// <summary>
        /// Recomputes totals after any completed grid action, whatever its type.
        /// </summary>
        void OnGridActionComplete(Syncfusion.Blazor.Grids.ActionEventArgs<DocumentItemModel> args)
        {
            CalculateSubtotals();
        }
        void OnDocumentDiscountInputChanged(Syncfusion.Blazor.Inputs.ChangeEventArgs<decimal> args)
        {
            CalculateSubtotals();
        }

        void OnDocumentTaxInputChanged(Syncfusion.Blazor.Inputs.ChangeEventArgs<decimal> args)
        {
            CalculateSubtotals();
        }
        /// <summary>
        /// Derives all summary figures from the items and the document-level rates, and writes them
        /// onto Document for BuildTotals and Save. For example, line totals summing to 100 with
        /// DiscountPercent 10 and SalesTax 25 give Taxable 90, NonTaxable 10, TaxAmount 22.5, Total
        /// 112.5 and DiscountValue 10. A null item list leaves the previous values untouched.
        /// </summary>
        void CalculateSubtotals()
        {

            if (DocumentItems != null)
            {

                // The subtotal is reset before summing, so repeated calls do not accumulate.
                Document.Subtotal = 0;
                decimal TotalLineDiscounts = 0;

                foreach (var item in DocumentItems)
                {
                    // Same formula as the line total column, recomputed here rather than read from
                    // item.LineTotal, which is set only when that cell renders.
                    decimal tmpLineTotal = (item.UnitPrice * item.Qty) - (item.UnitPrice * item.Qty * item.DiscountPercentage / 100);
                    Document.Subtotal += tmpLineTotal;

                    TotalLineDiscounts += item.UnitPrice * item.Qty;
                }

                // The document discount applies to the subtotal after line discounts, and tax is
                // charged only on what remains.
                Document.Taxable = Document.Subtotal - (Document.Subtotal * Document.DiscountPercent / 100);
                // NonTaxable holds the document discount amount, the part of the subtotal removed
                // before tax.
                Document.NonTaxable = Document.Subtotal * Document.DiscountPercent / 100;
                Document.TaxAmount = Document.Taxable * Document.SalesTax / 100;
                Document.Total = Document.Taxable + Document.TaxAmount;
                // DiscountValue equals the document discount amount again, computed as subtotal
                // minus taxable.
                Document.DiscountValue = Document.Subtotal - Document.Taxable;

            }
        }
        /// <summary>
        /// Validates with data annotations and, if valid, posts the document with its items to
        /// ApiSaveDocumentUrl. It navigates to the list for the document's type on success, or sets
        /// an error message on failure. An invalid form posts nothing and leaves the messages to
        /// the ValidationMessage components.
        /// </summary>
        public async Task Save()
        {
            if (editContext.Validate())
            {
                // The grid list is attached before posting so the request carries the current
                // rows, including rows added to a new document.
                Document.DocumentItems = DocumentItems;
                var res = await Http.PostAsJsonAsync(ApiSaveDocumentUrl, Document, APIClient.getJsonOpt());
                if (res.IsSuccessStatusCode)
                {
                    InfoMessage = Local["MSG_INFO_DATA_SAVED"];
                    // Navigates to the document list route for this document's type, passing false
                    // for forceLoad so the browser does not reload the app.
                    NavManager.NavigateTo("documents/" + Document.DocumentType.ToString(), false);
                }
                else
                {
                    // A BadRequest body is read as an ApiError. Only errorType 130 is mapped, to
                    // the ID-already-exists message, and any other BadRequest leaves ErrorMessage
                    // unchanged.
                    if (res.StatusCode == System.Net.HttpStatusCode.BadRequest)
                    {
                        var err = await res.Content.ReadFromJsonAsync<ApiError>();
                        if ((int)err.errorType == 130)
                        {
                            ErrorMessage = Local["DocumentEdit_ID_Already_Exists"];
                        }
                    }
                    else
                    {
                        // Any non-success status other than BadRequest shows the generic server
                        // error message.
                        ErrorMessage = Local["MSG_ERROR_SERVER_ERROR"];
                    }
                    // Re-renders so the error message appears, since the form stays on this page
                    // after a failed save.
                    StateHasChanged();
                } 
            }
        }

        /// <summary>
        /// Click handler that awaits Save, so the save and its navigation or error message finish
        /// within the handler.
        /// </summary>
        async Task OnSaveClick()
        {
            await Save();

        }
        /// <summary>
        /// Opens the provisioning page for this document's id. When DocumentId is null, the null
        /// Guid? formats as an empty string and the route ends with a bare slash.
        /// </summary>
        void OnProvisioningClick(MouseEventArgs args)
        {
            NavManager.NavigateTo("DocumentProvisioning/" + DocumentId.ToString(), false);
        }
    }
}
