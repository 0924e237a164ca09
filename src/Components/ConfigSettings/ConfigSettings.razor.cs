/*
 * Renders an admin form that edits one InterfaceConfig model through Syncfusion inputs inside an
 * EditForm, with all markup built by hand through RenderTreeBuilder. OnInitializedAsync creates
 * the model and its EditContext, fills the fixed option lists, builds endpoint URLs from the
 * BasePath setting and loads the other option lists over HTTP, one after another. RenderForm lays
 * the form out as sections of rows. Each row is assembled from small fragment factories, and each
 * factory binds a model property through a setter lambda and a property expression. Dropdown
 * change handlers rewrite style strings that hide or show dependent rows, and the Validate button
 * runs data-annotation validation through the shared EditContext.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;

using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Blazored.LocalStorage;
using Syncfusion.Blazor.DropDowns;
using Microsoft.AspNetCore.Components.Forms;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using B2BAdmin.ViewModels.Config;
using B2BAdmin.ViewModels;
using B2BAdmin.Models;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;

namespace B2BAdmin50.Components.ConfigSettings
{
    public class ConfigSettingsView : BaseComponent
    {
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Option sources for the dropdowns and combo boxes. They start as empty lists, so every
        /// input has a non-null data source on the first render, before the HTTP loads finish.
        /// </summary>
        private List<ErpTypeDefinition> erpDefinitions = new List<ErpTypeDefinition>();
        private List<KeyValueModel> warehouseDefinitions = new List<KeyValueModel>();

        private List<SyncGroupTypeDefinition> syncGroupTypeDefinitions = new List<SyncGroupTypeDefinition>();
        private List<string> attributeNameDefinitions = new List<string>();

        private List<KeyValueModel> priceListDefinitions = new List<KeyValueModel>();
        private List<ClientSyncTypeDefinition> clientSyncTypeDefinitions = new List<ClientSyncTypeDefinition>();
        private List<ProductSyncTypeDefinition> productSyncTypeDefinitions = new List<ProductSyncTypeDefinition>();
        private List<KeyValueModel> documentTypeDefinitions = new List<KeyValueModel>();
        private List<KeyValueModel> clientGroupDefinitions = new List<KeyValueModel>();

        /// <summary>
        /// Inline styles for groups of rows. Each one starts as display:none, so its rows stay
        /// hidden until a change handler drops the rule. This one is shared by the three
        /// level-attribute rows.
        /// </summary>
        private string ShowHideLevelAttributesStyle = "display:none";

        private string ShowHideSalesItemClassificationStyle = "display:none";
        /// <summary>
        /// Applied only to the group tree attribute row. OnSyncGroupChanged shows that row for the
        /// single-attribute grouping choice.
        /// </summary>
        private string ShowHideGroupTreeAttributeNameStyle = "display:none";
        /// <summary>
        /// Shared by the ERP address, username and password rows, so OnErpSelected shows or hides
        /// the three rows together.
        /// </summary>
        private string ShowHideLoginInfoStyle = "display:none";
        /// <summary>
        /// Applied to the client sync group row. OnClientSyncTypeChanged shows it only for the
        /// Group client sync type.
        /// </summary>
        private string ShowClientSyncGroupStyle = "display:none";

        /// <summary>
        /// These three styles follow the product sync type. OnProductSyncTypeChanged shows at most
        /// one of the three matching rows at a time.
        /// </summary>
        private string ShowSalesItemClassificationStyle = "display:none";
        private string ShowCustomPriceListStyle = "display:none";
        private string ShowSalesItemActiveAttributeStyle = "display:none";

        /// <summary>
        /// The form edits this instance directly. editContext wraps the same object, so validation
        /// reads exactly what the inputs wrote.
        /// </summary>
        private InterfaceConfig model { get; set; }
        private EditContext editContext { get; set; }

        /// <summary>
        /// Built in OnInitializedAsync by prefixing each relative API path with the BasePath
        /// configuration value.
        /// </summary>
        private string ApiAttributeNamesUrl { get; set; }
        private string ApiPriceListNamesUrl { get; set; }
        private string ApiAllPriceListNamesUrl { get; set; }
        private string ApiAllDocumentTypesUrl { get; set; }
        private string ApiAllClientGroupsUrl { get; set; }
        private string ApiAllWarehousesUrl { get; set; }

        /// <summary>
        /// The Validate button sits outside the EditForm and validates through the shared
        /// editContext instead of submitting the form. The form's ChildContent lambda ignores its
        /// context argument and returns RenderForm as the fragment, so the rows bind to model
        /// fields directly.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, so the renderer's diff can match frames from
            // one render to the next.
            builder.OpenComponent<SfButton>(0);
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickValidate));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(3, "Validate")));
            builder.CloseComponent();
            builder.OpenComponent<EditForm>(4);
            builder.AddAttribute(5, "EditContext", editContext);
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
            builder.CloseComponent();
        }

        /// <summary>
        /// DataAnnotationsValidator is rendered first, inside the EditForm, so it attaches to the
        /// cascaded EditContext. Every row that includes a Validation fragment then shows messages
        /// for its property. The six sections get sequence numbers 1 to 6, and each one sits in its
        /// own region.
        /// </summary>
        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            RenderSection(builder, 1, "ERP config", section =>
            {
                // Each render rebuilds these fragments, so the value passed here is the model's
                // value at render time. The setter lambda writes user changes back, and
                // OnErpSelected adjusts the visibility of the login rows.
                RenderRow(section, 0, "Select ERP type", true, null,
                    DropDown(erpDefinitions, model.ErpType, v => model.ErpType = v, () => model.ErpType, "ErpType", OnErpSelected),
                    Validation(() => model.ErpType));
                // The address, username and password rows all use ShowHideLoginInfoStyle. Picking
                // any ERP type reveals them.
                RenderRow(section, 1, "ERP address", true, ShowHideLoginInfoStyle,
                    TextBox(null, false, model.ErpUri, v => model.ErpUri = v, () => model.ErpUri),
                    Validation(() => model.ErpUri));
                RenderRow(section, 2, "ERP username ", true, ShowHideLoginInfoStyle,
                    TextBox(null, false, model.ErpUsername, v => model.ErpUsername = v, () => model.ErpUsername),
                    Validation(() => model.ErpUsername));
                RenderRow(section, 3, "ERP password ", true, ShowHideLoginInfoStyle,
                    TextBox(null, false, model.ErpPassword, v => model.ErpPassword = v, () => model.ErpPassword),
                    Validation(() => model.ErpPassword));
            });

            RenderSection(builder, 2, "Product sync", section =>
            {
                // OnProductSyncTypeChanged runs after each selection and decides which of the next
                // three rows is visible.
                RenderRow(section, 0, "Products synchronization type", true, null,
                    DropDown(productSyncTypeDefinitions, model.ProductSyncType, v => model.ProductSyncType = v, () => model.ProductSyncType, "ProductSyncType", OnProductSyncTypeChanged),
                    Validation(() => model.ProductSyncType));
                // One row holds two controls, a combo box and a text box. Their fragments get
                // sequence 8 and 9 in RenderRow. The combo uses AttributeName as both its text
                // field and its value field.
                RenderRow(section, 1, "Sales item classification ", false, ShowSalesItemClassificationStyle,
                    ComboBox("Select sales item classification", attributeNameDefinitions, model.SalesItemClassificationAttrName, v => model.SalesItemClassificationAttrName = v, () => model.SalesItemClassificationAttrName, "AttributeName", "AttributeName"),
                    TextBox("Classification attribute value", false, model.SalesItemClassificationAttrValue, v => model.SalesItemClassificationAttrValue = v, () => model.SalesItemClassificationAttrValue));
                // The multi-select writes the chosen price lists' Id strings into
                // model.CustomPriceList.
                RenderRow(section, 2, "Custom price list", false, ShowCustomPriceListStyle,
                    MultiSelect("Select custom price lists", priceListDefinitions, model.CustomPriceList, v => model.CustomPriceList = v, () => model.CustomPriceList));
                RenderRow(section, 3, "Sales item active attribute ", false, ShowSalesItemActiveAttributeStyle,
                    ComboBox("Select sales item active attribute", attributeNameDefinitions, model.SalesItemActiveAttribute, v => model.SalesItemActiveAttribute = v, () => model.SalesItemActiveAttribute, "AttributeName", "AttributeName"));
                // This row gets no style, so it is always visible, whatever the product sync type.
                RenderRow(section, 4, " Master item attribute", false, null,
                    ComboBox("Select attribute name", attributeNameDefinitions, model.MasterSalesItemAttributeName, v => model.MasterSalesItemAttributeName = v, () => model.MasterSalesItemAttributeName, "AttributeName", "AttributeName"));
            });

            RenderSection(builder, 3, "Product group sync", section =>
            {
                // OnSyncGroupChanged uses this choice to switch between the level-attribute rows
                // and the group tree row.
                RenderRow(section, 0, "Categories synchronization type", true, null,
                    DropDown(syncGroupTypeDefinitions, model.SyncGroupType, v => model.SyncGroupType = v, () => model.SyncGroupType, "SyncGroupType", OnSyncGroupChanged),
                    Validation(() => model.SyncGroupType));
                // Rows 1 to 3 of this section share ShowHideLevelAttributesStyle, so the three
                // level rows appear together.
                RenderRow(section, 1, "Level 1 attribute name ", true, ShowHideLevelAttributesStyle,
                    ComboBox("Select level 1 attribute name", attributeNameDefinitions, model.Level1AttributeName, v => model.Level1AttributeName = v, () => model.Level1AttributeName, "AttributeName", "AttributeName"),
                    Validation(() => model.Level1AttributeName));
                RenderRow(section, 2, "Level 2 attribute name ", false, ShowHideLevelAttributesStyle,
                    ComboBox("Select level 2 attribute name", attributeNameDefinitions, model.Level2AttributeName, v => model.Level2AttributeName = v, () => model.Level2AttributeName, "AttributeName", "AttributeName"));
                RenderRow(section, 3, "Level 3 attribute name ", false, ShowHideLevelAttributesStyle,
                    ComboBox("Select level 3 attribute name", attributeNameDefinitions, model.Level3AttributeName, v => model.Level3AttributeName = v, () => model.Level3AttributeName, "AttributeName", "AttributeName"));
                // Visible only after the single-attribute grouping option is chosen.
                RenderRow(section, 4, "Group tree attribute name ", true, ShowHideGroupTreeAttributeNameStyle,
                    ComboBox("Select group tree attribute name", attributeNameDefinitions, model.GroupTreeAttributeName, v => model.GroupTreeAttributeName = v, () => model.GroupTreeAttributeName, "AttributeName", "AttributeName"),
                    Validation(() => model.GroupTreeAttributeName));
            });

            RenderSection(builder, 4, "Price lists", section =>
            {
                // Both price list combos show each entry's Name and store its Id string. The Id
                // comes from LoadPriceLists.
                RenderRow(section, 0, "B2C price list", false, null,
                    ComboBox("Select B2C price list", priceListDefinitions, model.B2C_PriceListId, v => model.B2C_PriceListId = v, () => model.B2C_PriceListId, "Name", "Id"),
                    Validation(() => model.B2C_PriceListId));
                RenderRow(section, 1, "B2B price list", false, null,
                    ComboBox("Select B2B price list", priceListDefinitions, model.B2B_PriceListId, v => model.B2B_PriceListId = v, () => model.B2B_PriceListId, "Name", "Id"),
                    Validation(() => model.B2B_PriceListId));
                RenderRow(section, 2, "", false, null,
                    CheckBox("Show prices with VAT", model.ShowPricesWithVAT, v => model.ShowPricesWithVAT = v, () => model.ShowPricesWithVAT));
                // warehouseDefinitions also feeds the web orders warehouse combo in the client
                // section, so one load serves both inputs.
                RenderRow(section, 3, "Select warehouses to synchronize", true, null,
                    MultiSelect("Warehouses", warehouseDefinitions, model.SelectedWarehouseIds, v => model.SelectedWarehouseIds = v, () => model.SelectedWarehouseIds),
                    Validation(() => model.SelectedWarehouseIds));
                RenderRow(section, 4, null, false, null,
                    CheckBox("Stock by warehouse", model.StockByWarehouse, v => model.StockByWarehouse = v, () => model.StockByWarehouse));
                RenderRow(section, 5, null, false, null,
                    CheckBox("Sync attributes", model.SyncAttributes, v => model.SyncAttributes = v, () => model.SyncAttributes));
            });

            RenderSection(builder, 5, "Product visibility rules", section =>
            {
                RenderRow(section, 0, null, false, null,
                    CheckBox("Show only items on stock", model.ShowOnlyItemsOnStock, v => model.ShowOnlyItemsOnStock = v, () => model.ShowOnlyItemsOnStock));
                RenderRow(section, 1, null, false, null,
                    CheckBox("Buy products not on stock", model.BuyProductNotOnStock, v => model.BuyProductNotOnStock = v, () => model.BuyProductNotOnStock));
                RenderRow(section, 2, null, false, null,
                    CheckBox("Show only items with image", model.ShowOnlyItemsWithImage, v => model.ShowOnlyItemsWithImage = v, () => model.ShowOnlyItemsWithImage));
            });

            RenderSection(builder, 6, "Client settings", section =>
            {
                RenderRow(section, 0, "Client sync type ", false, null,
                    DropDown(clientSyncTypeDefinitions, model.ClientSyncType, v => model.ClientSyncType = v, () => model.ClientSyncType, "ClientSyncType", OnClientSyncTypeChanged),
                    Validation(() => model.ClientSyncType));
                // Client groups use the group identifier as their Id, as set in LoadClientGroups.
                RenderRow(section, 1, "Client sync group id ", false, ShowClientSyncGroupStyle,
                    ComboBox("Select client sync group", clientGroupDefinitions, model.ClientSyncGroupId, v => model.ClientSyncGroupId = v, () => model.ClientSyncGroupId, "Name", "Id"));
                RenderRow(section, 2, "Order document type ", false, null,
                    ComboBox("Select order document type", documentTypeDefinitions, model.OrderDocumentTypeId, v => model.OrderDocumentTypeId = v, () => model.OrderDocumentTypeId, "Name", "Id"),
                    Validation(() => model.OrderDocumentTypeId));
                RenderRow(section, 3, "Order email ", false, null,
                    TextBox(null, false, model.OrderEmail, v => model.OrderEmail = v, () => model.OrderEmail));
                RenderRow(section, 4, "Web orders warehouse ", false, null,
                    ComboBox("Select order warehouse", warehouseDefinitions, model.OrderWarehouseId, v => model.OrderWarehouseId = v, () => model.OrderWarehouseId, "Name", "Id"),
                    Validation(() => model.OrderWarehouseId));
                RenderRow(section, 5, "", false, null,
                    CheckBox("Sync invoices", model.SyncInvoices, v => model.SyncInvoices = v, () => model.SyncInvoices));
                // Passing true for multiline makes this and the payment options input multi-line
                // text boxes.
                RenderRow(section, 6, "Delivery options", false, null,
                    TextBox(null, true, model.DeliveryOptions, v => model.DeliveryOptions = v, () => model.DeliveryOptions),
                    Validation(() => model.DeliveryOptions));
                RenderRow(section, 7, "Payment options ", false, null,
                    TextBox(null, true, model.PaymentOptions, v => model.PaymentOptions = v, () => model.PaymentOptions),
                    Validation(() => model.PaymentOptions));
            });
        }

        /// <summary>
        /// OpenRegion gives the inner frames their own sequence space, so the numbers 0 to 15 can
        /// repeat in every section. The title is concatenated into the header as raw markup. The
        /// rows fragment goes inside the card-text paragraph, and the seven CloseElement calls
        /// match the seven elements opened here.
        /// </summary>
        private void RenderSection(RenderTreeBuilder builder, int sequence, string title, RenderFragment rows)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "id", "basic-datatable");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card");
            builder.AddMarkupContent(8, "<div class=\"card-header\"><h4 class=\"card-title\">" + title + "</h4>\n<p class=\"card-text\"></p></div>");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card-content");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card-body card-dashboard");
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "card-text");
            builder.AddContent(15, rows);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// A null style adds no style attribute, so the row is always shown. A required row gets a
        /// red asterisk before its label. Content fragments take sequence 8 + i: a control plus its
        /// validation message get 8 and 9. The three CloseElement calls match the row, column and
        /// form-group divs.
        /// </summary>
        private void RenderRow(RenderTreeBuilder builder, int sequence, string label, bool required, string style, params RenderFragment[] content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            if (style != null)
            {
                builder.AddAttribute(2, "style", style);
            }
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-12");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "form-group");
            if (label != null)
            {
                builder.AddMarkupContent(7, required
                    ? "<label><span style=\"color: red\">* </span>" + label + "</label>"
                    : "<label>" + label + "</label>");
            }
            for (int i = 0; i < content.Length; i++)
            {
                builder.AddContent(8 + i, content[i]);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns a fragment that captures the value at the time it is built. TValue comes from
        /// the bound model property. The handlers expect nullable enums, such as ErpTypeEnum?. The
        /// text field is fixed to Name, so every item type passed here needs a Name property.
        /// valueField names its enum property. Both callbacks are created with this component as
        /// receiver, so the component re-renders after a change and the updated style strings take
        /// effect.
        /// </summary>
        private RenderFragment DropDown<TValue, TItem>(IEnumerable<TItem> dataSource, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression, string valueField, Action<ChangeEventArgs<TValue, TItem>> onChange)
        {
            return builder =>
            {
                // ValueChanged stores the new value in the model. The separate ValueChange event
                // passes the selection, with its item, to onChange for the visibility handlers.
                builder.OpenComponent<SfDropDownList<TValue, TItem>>(0);
                builder.AddAttribute(1, "DataSource", dataSource);
                builder.AddAttribute(2, "Value", value);
                builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
                builder.AddAttribute(4, "ValueExpression", valueExpression);
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<DropDownListFieldSettings>(6);
                    content.AddAttribute(7, "Value", valueField);
                    content.AddAttribute(8, "Text", "Name");
                    content.CloseComponent();
                    content.OpenComponent<DropDownListEvents<TValue, TItem>>(9);
                    content.AddAttribute(10, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<TValue, TItem>>(this, onChange));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// The bound value is always a string. textField and valueField name properties of TItem.
        /// For example, the price list combos pass Name and Id, so the user sees a name and the
        /// model stores an Id.
        /// </summary>
        private RenderFragment ComboBox<TItem>(string placeholder, IEnumerable<TItem> dataSource, string value, Action<string> setValue, Expression<Func<string>> valueExpression, string textField, string valueField)
        {
            return builder =>
            {
                builder.OpenComponent<SfComboBox<string, TItem>>(0);
                builder.AddAttribute(1, "Placeholder", placeholder);
                builder.AddAttribute(2, "DataSource", dataSource);
                builder.AddAttribute(3, "Value", value);
                builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                builder.AddAttribute(5, "ValueExpression", valueExpression);
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<ComboBoxFieldSettings>(7);
                    content.AddAttribute(8, "Text", textField);
                    content.AddAttribute(9, "Value", valueField);
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// The field names are fixed to Name and Id, so this helper only works with KeyValueModel
        /// lists. The bound value is the list of selected Id strings.
        /// </summary>
        private RenderFragment MultiSelect(string placeholder, IEnumerable<KeyValueModel> dataSource, List<string> value, Action<List<string>> setValue, Expression<Func<List<string>>> valueExpression)
        {
            return builder =>
            {
                builder.OpenComponent<SfMultiSelect<List<string>, KeyValueModel>>(0);
                builder.AddAttribute(1, "Placeholder", placeholder);
                builder.AddAttribute(2, "DataSource", dataSource);
                builder.AddAttribute(3, "Value", value);
                builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, setValue));
                builder.AddAttribute(5, "ValueExpression", valueExpression);
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MultiSelectFieldSettings>(7);
                    content.AddAttribute(8, "Text", "Name");
                    content.AddAttribute(9, "Value", "Id");
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Placeholder and Multiline are added only when requested. Their sequence numbers, 1 and
        /// 2, stay reserved even when skipped, so the later attributes keep stable numbers.
        /// </summary>
        private RenderFragment TextBox(string placeholder, bool multiline, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            return builder =>
            {
                builder.OpenComponent<SfTextBox>(0);
                if (placeholder != null)
                {
                    builder.AddAttribute(1, "Placeholder", placeholder);
                }
                if (multiline)
                {
                    builder.AddAttribute(2, "Multiline", true);
                }
                builder.AddAttribute(3, "Value", value);
                builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                builder.AddAttribute(5, "ValueExpression", valueExpression);
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Checkboxes bind through Checked, CheckedChanged and CheckedExpression instead of Value.
        /// The label is rendered by the checkbox itself, which is why the rows that hold checkboxes
        /// pass no row label or an empty one.
        /// </summary>
        private RenderFragment CheckBox(string label, bool value, Action<bool> setValue, Expression<Func<bool>> valueExpression)
        {
            return builder =>
            {
                builder.OpenComponent<SfCheckBox<bool>>(0);
                builder.AddAttribute(1, "Label", label);
                builder.AddAttribute(2, "Checked", value);
                builder.AddAttribute(3, "CheckedChanged", EventCallback.Factory.Create<bool>(this, setValue));
                builder.AddAttribute(4, "CheckedExpression", valueExpression);
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Shows the EditContext's messages for the field named by the expression. The messages
        /// appear after Validate runs or when the bound input notifies the context of a change.
        /// </summary>
        private RenderFragment Validation<TValue>(Expression<Func<TValue>> field)
        {
            return builder =>
            {
                builder.OpenComponent<ValidationMessage<TValue>>(0);
                builder.AddAttribute(1, "For", field);
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Replaces the list instance with the deserialized result instead of filling the existing
        /// list. The next render passes the new instance to every attribute combo.
        /// </summary>
        private async Task LoadAttributeNames()
        {
            attributeNameDefinitions = await Http.GetFromJsonAsync<List<string>>(ApiAttributeNamesUrl);
        }

        /// <summary>
        /// Clears and refills the existing list in place. Each numeric ID is turned into a string
        /// to match KeyValueModel.Id, which the combos and the multi-select bind as strings.
        /// </summary>
        private async Task LoadPriceLists()
        {
            var res = await Http.GetFromJsonAsync<List<Calculus_TipoviCenovnika>>(ApiAllPriceListNamesUrl);

            priceListDefinitions.Clear();
            foreach (var t in res)
            {
                priceListDefinitions.Add(new KeyValueModel { Id = t.ID.ToString(), Name = t.Name });
            }
        }
        /// <summary>
        /// Follows the same clear-and-refill pattern as LoadPriceLists. The results feed the order
        /// document type combo.
        /// </summary>
        private async Task LoadDocumentTypes()
        {
            var res = await Http.GetFromJsonAsync<List<Calculus_VrstaDokumenta>>(ApiAllDocumentTypesUrl);

            documentTypeDefinitions.Clear();
            foreach (var t in res)
            {
                documentTypeDefinitions.Add(new KeyValueModel { Id = t.ID.ToString(), Name = t.Name });
            }
        }
        /// <summary>
        /// Uses the group identifier directly as the Id, with no conversion, unlike the other
        /// loaders.
        /// </summary>
        private async Task LoadClientGroups()
        {
            var res = await Http.GetFromJsonAsync<List<Calculus_GrupeKomitenta>>(ApiAllClientGroupsUrl);

            clientGroupDefinitions.Clear();
            foreach (var t in res)
            {
                clientGroupDefinitions.Add(new KeyValueModel { Id = t.GroupIdentifier, Name = t.GroupName });
            }
        }
        /// <summary>
        /// Here the ID is read through .Value before it is turned into a string for
        /// KeyValueModel.Id.
        /// </summary>
        private async Task LoadWarehouses()
        {
            var res = await Http.GetFromJsonAsync<List<Calculus_PodaciOrgJed>>(ApiAllWarehousesUrl);

            warehouseDefinitions.Clear();
            foreach (var t in res)
            {
                warehouseDefinitions.Add(new KeyValueModel { Id = t.ID.Value.ToString(), Name = t.Name });
            }
        }

        /// <summary>
        /// The model and EditContext are assigned before the first await. Blazor first renders when
        /// initialization yields, so BuildRenderTree never sees a null model or context. The five
        /// loads run one at a time. If any request fails, its exception propagates, the later loads
        /// are skipped, and their lists stay empty.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // A fresh, empty configuration. Values only reach it through the form bindings or the
            // JsonData setter.
            model = new InterfaceConfig();
            editContext = new EditContext(model);

            await base.OnInitializedAsync();

            // populate lists
            erpDefinitions = new List<ErpTypeDefinition>();
            erpDefinitions.Add(new ErpTypeDefinition { ErpType = ErpTypeEnum.Calculus, Name = "Calculus" });
            erpDefinitions.Add(new ErpTypeDefinition { ErpType = ErpTypeEnum.Logik, Name = "Logik" });
            erpDefinitions.Add(new ErpTypeDefinition { ErpType = ErpTypeEnum.Pantheon, Name = "Pantheon" });

            syncGroupTypeDefinitions = new List<SyncGroupTypeDefinition>();
            syncGroupTypeDefinitions.Add(new SyncGroupTypeDefinition { SyncGroupType = SyncGroupTypeEnum.ERP, Name = "From ERP" });
            syncGroupTypeDefinitions.Add(new SyncGroupTypeDefinition { SyncGroupType = SyncGroupTypeEnum.Attributes, Name = "From multiple attributes" });
            syncGroupTypeDefinitions.Add(new SyncGroupTypeDefinition { SyncGroupType = SyncGroupTypeEnum.OneAttributeNames, Name = "From single attribute" });

            clientSyncTypeDefinitions = new List<ClientSyncTypeDefinition>();
            clientSyncTypeDefinitions.Add(new ClientSyncTypeDefinition { ClientSyncType = ClientSyncTypeEnum.All, Name = "All clients" });
            clientSyncTypeDefinitions.Add(new ClientSyncTypeDefinition { ClientSyncType = ClientSyncTypeEnum.Group, Name = "Group clients" });

            productSyncTypeDefinitions = new List<ProductSyncTypeDefinition>();
            productSyncTypeDefinitions.Add(new ProductSyncTypeDefinition { ProductSyncType = ProductSyncTypeEnum.All, Name = "All products" });
            productSyncTypeDefinitions.Add(new ProductSyncTypeDefinition { ProductSyncType = ProductSyncTypeEnum.Group, Name = "Group products" });
            productSyncTypeDefinitions.Add(new ProductSyncTypeDefinition { ProductSyncType = ProductSyncTypeEnum.PriceList, Name = "Price list products" });
            productSyncTypeDefinitions.Add(new ProductSyncTypeDefinition { ProductSyncType = ProductSyncTypeEnum.Attribute, Name = "Products with attribute" });

            warehouseDefinitions = new List<KeyValueModel>();
            attributeNameDefinitions = new List<string>();

            // BasePath is concatenated as-is, so it must end with a slash. If the key is missing,
            // the indexer returns null and only the relative path remains.
            ApiAttributeNamesUrl = Configuration["BasePath"] + "api/GetCalculusDistinctVrednostiSvojstavaArtikla";

            ApiPriceListNamesUrl = Configuration["BasePath"] + "api/GetCalculusTipoviCenovnika";
            ApiAllPriceListNamesUrl = Configuration["BasePath"] + "api/GetCalculusAllTipoviCenovnika";
            ApiAllDocumentTypesUrl = Configuration["BasePath"] + "api/GetCalculusAllVrsteDokumenata";
            ApiAllClientGroupsUrl = Configuration["BasePath"] + "api/GetCalculusAllGrupeKomitenata";
            ApiAllWarehousesUrl = Configuration["BasePath"] + "api/GetCalculusAllWarehouses";

            // The loads run after the URLs are set, because each one reads its URL property.
            await LoadAttributeNames();
            await LoadPriceLists();
            await LoadDocumentTypes();
            await LoadClientGroups();
            await LoadWarehouses();
        }

        private void OnAutoMasterItemValueChange(ChangeEventArgs<string, Calculus_VrednostiSvojstavaArtikla> args)
        {
            return;
        }

        /// <summary>
        /// The getter serializes the current model, including unsaved edits, with default
        /// System.Text.Json options. The setter replaces the model instance with the deserialized
        /// one, and the bindings read that instance on the next render.
        /// </summary>
        public string JsonData
        {
            get
            {
                return JsonSerializer.Serialize(model);
            }
            set
            {
                model = JsonSerializer.Deserialize<InterfaceConfig>(value);
            }
        }

        /// <summary>
        /// Each grouping choice shows exactly one group of dependent rows. For example, choosing
        /// multiple attributes shows the three level rows and hides the group tree row. A null
        /// value leaves every style as it was.
        /// </summary>
        private void OnSyncGroupChanged(ChangeEventArgs<SyncGroupTypeEnum?, ConfigSettingsView.SyncGroupTypeDefinition> args)
        {
            if (args.Value != null)
            {
                switch (args.Value)
                {
                    case SyncGroupTypeEnum.ERP:
                        ShowHideLevelAttributesStyle = "display:none;";
                        ShowHideSalesItemClassificationStyle = "";
                        ShowHideGroupTreeAttributeNameStyle = "display:none;";
                        break;
                    case SyncGroupTypeEnum.Attributes:
                        ShowHideLevelAttributesStyle = "";
                        ShowHideSalesItemClassificationStyle = "display:none;";
                        ShowHideGroupTreeAttributeNameStyle = "display:none;";
                        break;
                    case SyncGroupTypeEnum.OneAttributeNames:
                        ShowHideLevelAttributesStyle = "display:none;";
                        ShowHideSalesItemClassificationStyle = "display:none;";
                        ShowHideGroupTreeAttributeNameStyle = "";
                        break;
                }
            }
        }

        /// <summary>
        /// The four product sync types each reveal at most one dependent row. For example,
        /// PriceList shows only the custom price list row. A cleared selection hides all three
        /// rows.
        /// </summary>
        private void OnProductSyncTypeChanged(ChangeEventArgs<ProductSyncTypeEnum?, ConfigSettingsView.ProductSyncTypeDefinition> args)
        {
            if (args.Value != null)
            {
                switch (args.Value)
                {
                    case ProductSyncTypeEnum.All:
                        ShowSalesItemClassificationStyle = "display:none;";
                        ShowCustomPriceListStyle = "display:none;";
                        ShowSalesItemActiveAttributeStyle = "display:none;";
                        break;
                    case ProductSyncTypeEnum.Group:
                        ShowSalesItemClassificationStyle = "";
                        ShowCustomPriceListStyle = "display:none;";
                        ShowSalesItemActiveAttributeStyle = "display:none;";
                        break;
                    case ProductSyncTypeEnum.PriceList:
                        ShowSalesItemClassificationStyle = "display:none;";
                        ShowCustomPriceListStyle = "";
                        ShowSalesItemActiveAttributeStyle = "display:none;";
                        break;
                    case ProductSyncTypeEnum.Attribute:
                        ShowSalesItemClassificationStyle = "display:none;";
                        ShowCustomPriceListStyle = "display:none;";
                        ShowSalesItemActiveAttributeStyle = "";
                        break;
                }
            }
            else
            {
                ShowSalesItemClassificationStyle = "display:none;";
                ShowCustomPriceListStyle  = "display:none;";
                ShowSalesItemActiveAttributeStyle = "display:none;";
            }
        }

        /// <summary>
        /// Only the Group client sync type shows the client sync group row. A null value or any
        /// other type hides it.
        /// </summary>
        private void OnClientSyncTypeChanged(ChangeEventArgs<ClientSyncTypeEnum?, ConfigSettingsView.ClientSyncTypeDefinition> args)
        {
            if(args.Value != null && args.Value.GetValueOrDefault() == ClientSyncTypeEnum.Group)
            {
                ShowClientSyncGroupStyle = "";
            }
            else
            {
                ShowClientSyncGroupStyle = "display:none";
            }
        }

        /// <summary>
        /// Pairs an enum value with the text the dropdown shows. DropDown reads Name as the text,
        /// and the enum property named by valueField as the value. The three classes below follow
        /// the same pattern.
        /// </summary>
        private class ErpTypeDefinition
        {
            public ErpTypeEnum ErpType { get; set; }
            public string Name { get; set; }
        }
        private class ProductSyncTypeDefinition
        {
            public ProductSyncTypeEnum ProductSyncType { get; set; }
            public string Name { get; set; }
        }
        private class SyncGroupTypeDefinition
        {
            public SyncGroupTypeEnum SyncGroupType { get; set; }
            public string Name { get; set; }
        }
        private class ClientSyncTypeDefinition
        {
            public ClientSyncTypeEnum ClientSyncType { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Choosing any ERP type reveals the login rows. Clearing the selection hides them again.
        /// </summary>
        private void OnErpSelected(ChangeEventArgs<ErpTypeEnum?, ErpTypeDefinition> args)
        {
            if (args.Value != null)
            {
                ShowHideLoginInfoStyle = "";
            }
            else
            {
                ShowHideLoginInfoStyle = "display:none";
            }
        }

        /// <summary>
        /// Runs every validator attached to the EditContext, including the DataAnnotationsValidator
        /// from RenderForm. The failures then appear in the ValidationMessage fragments. The method
        /// ignores the boolean result.
        /// </summary>
        private void OnClickValidate(MouseEventArgs args)
        {
            editContext.Validate();
        }
    }
}
