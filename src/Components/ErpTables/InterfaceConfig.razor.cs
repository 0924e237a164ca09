/*
 * Renders an editing form for an interface configuration fetched over HTTP, covering a URL,
 * warehouse and price-list pickers, two switches and two single-choice pickers. OnInitializedAsync
 * loads an InterfaceConfigurationModel into Config, and until that finishes Config is null, so
 * BuildRenderTree emits only the heading. Each picker loads its options through an SfDataManager
 * that uses the OData V4 adaptor against an endpoint under the same BasePath setting. Most inputs
 * write straight into Config through their change callbacks. The master attribute and order
 * document pickers write into the Master and OrderDocument lists instead, and CheckChanged copies
 * those into Config on button click before serializing it to the console.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System.Net.Http;
using B2BAdmin50.Localization;
using System.Net.Http.Json;
using Newtonsoft.Json;

namespace B2BAdmin50.Components.ErpTables
{
    /// <summary>
    /// Builds its markup in code rather than in a template, so every element, attribute and child
    /// component is added by hand with its own sequence number.
    /// </summary>
    public class InterfaceConfig : ComponentBase
    {

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Null until OnInitializedAsync completes; BuildRenderTree checks it before touching any
        /// of its members.
        /// </summary>
        public InterfaceConfigurationModel Config;
        public string ApiAddNewSettingsUrl;
        /// <summary>
        /// Selection buffers for the two single-choice multiselects. They start null and are not
        /// filled from Config, so those pickers begin with nothing selected. Only their first entry
        /// is copied into Config, by CheckChanged.
        /// </summary>
        public List<string> Master;
        public List<string> OrderDocument;

        /// <summary>
        /// Sequence numbers are fixed literals that rise through the method, because the renderer
        /// diffs frames by sequence number. Reusing or reordering them would make it match the
        /// wrong frames between renders. The whole form below the heading sits inside one
        /// form-group div.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3>calcuslus Configuration</h3>");
            // On the first render the fetch is usually still pending, so only the heading shows.
            // The form appears on the re-render that follows OnInitializedAsync.
            if (Config != null)
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "form-group");

                // Plain text input bound to Config.Url. It shows the current value and writes the
                // typed string back when the change event fires, not on every keystroke.
                __builder.OpenElement(3, "input");
                __builder.AddAttribute(4, "class", "form-control");
                __builder.AddAttribute(5, "value", BindConverter.FormatValue(Config.Url));
                __builder.AddAttribute(6, "onchange", EventCallback.Factory.CreateBinder(this, value => Config.Url = value, Config.Url));
                // Tells the renderer that the value attribute is also changed by the user, so the
                // diff compares against the live value and does not skip a needed update.
                __builder.SetUpdatesAttributeName("value");
                __builder.CloseElement();
                __builder.AddMarkupContent(7, "\n\n    ");

                // Multiselect over warehouse records. The selected keys are stored as a list of
                // strings in Config.Warehouses, and custom entries are refused.
                __builder.OpenComponent<SfMultiSelect<List<string>, Calculus_PodaciOrgJedModel>>(8);
                __builder.AddAttribute(9, "Placeholder", "Magacini");
                __builder.AddAttribute(10, "FloatLabelType", FloatLabelType.Auto);
                __builder.AddAttribute(11, "Mode", VisualMode.Box);
                __builder.AddAttribute(12, "AllowCustomValue", false);
                __builder.AddAttribute(13, "Value", Config.Warehouses);
                // ValueChanged assigns the new list to Config; together with Value and
                // ValueExpression it forms the two-way binding that a bound Value would otherwise
                // set up.
                __builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, value => Config.Warehouses = value));
                __builder.AddAttribute(15, "ValueExpression", (Expression<Func<List<string>>>)(() => Config.Warehouses));
                __builder.AddAttribute(16, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<SfDataManager>(17);
                    // BasePath must end with a separator, since the endpoint path is appended
                    // directly. For example, a base of "x/" gives "x/api/GetCalculusPodaciOrgJed".
                    childBuilder.AddAttribute(18, "Url", Configuration["BasePath"] + "api/GetCalculusPodaciOrgJed");
                    // The OData V4 adaptor makes the data manager send OData query options to the
                    // endpoint and read the reply in that format.
                    childBuilder.AddAttribute(19, "Adaptor", Adaptors.ODataV4Adaptor);
                    childBuilder.AddAttribute(20, "CrossDomain", true);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(21, "\n        ");
                    childBuilder.OpenComponent<MultiSelectFieldSettings>(22);
                    // Each option stores its ExternaId field as the selected value and shows its
                    // Name field as the label.
                    childBuilder.AddAttribute(23, "Value", "ExternaId");
                    childBuilder.AddAttribute(24, "Text", "Name");
                    childBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(25, "\n\n    ");

                // Autocomplete for one price list, bound to Config.B2BPriceList. Autofill
                // completes the typed text with the first match.
                __builder.OpenComponent<SfAutoComplete<string, Calculus_TipoviCenovnikaModel>>(26);
                __builder.AddAttribute(27, "Placeholder", "B2B Cenovnik");
                __builder.AddAttribute(28, "FloatLabelType", FloatLabelType.Auto);
                __builder.AddAttribute(29, "Autofill", true);
                __builder.AddAttribute(30, "Value", Config.B2BPriceList);
                __builder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Config.B2BPriceList = value));
                __builder.AddAttribute(32, "ValueExpression", (Expression<Func<string>>)(() => Config.B2BPriceList));
                __builder.AddAttribute(33, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<SfDataManager>(34);
                    childBuilder.AddAttribute(35, "Url", Configuration["BasePath"] + "api/GetCalculusTipoviCenovnika");
                    childBuilder.AddAttribute(36, "CrossDomain", true);
                    childBuilder.AddAttribute(37, "Adaptor", Adaptors.ODataV4Adaptor);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(38, "\n        ");
                    childBuilder.OpenComponent<AutoCompleteFieldSettings>(39);
                    // Picks store the Identifier field, so Config.B2BPriceList holds an identifier
                    // string while the user sees the Name.
                    childBuilder.AddAttribute(40, "Value", "Identifier");
                    childBuilder.AddAttribute(41, "Text", "Name");
                    childBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(42, "\n\n    ");

                // Same endpoint and field mapping as the previous autocomplete, but bound to
                // Config.B2CPriceList.
                __builder.OpenComponent<SfAutoComplete<string, Calculus_TipoviCenovnikaModel>>(43);
                __builder.AddAttribute(44, "Placeholder", "B2C Cenovnik");
                __builder.AddAttribute(45, "FloatLabelType", FloatLabelType.Auto);
                __builder.AddAttribute(46, "Autofill", true);
                __builder.AddAttribute(47, "Value", Config.B2CPriceList);
                __builder.AddAttribute(48, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Config.B2CPriceList = value));
                __builder.AddAttribute(49, "ValueExpression", (Expression<Func<string>>)(() => Config.B2CPriceList));
                __builder.AddAttribute(50, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<SfDataManager>(51);
                    childBuilder.AddAttribute(52, "Url", Configuration["BasePath"] + "api/GetCalculusTipoviCenovnika");
                    childBuilder.AddAttribute(53, "CrossDomain", true);
                    childBuilder.AddAttribute(54, "Adaptor", Adaptors.ODataV4Adaptor);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(55, "\n        ");
                    childBuilder.OpenComponent<AutoCompleteFieldSettings>(56);
                    childBuilder.AddAttribute(57, "Value", "Identifier");
                    childBuilder.AddAttribute(58, "Text", "Name");
                    childBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(59, "\n\n    ");

                // Multiselect over the same price-list endpoint. Any number of identifiers can be
                // picked into Config.PriceLists.
                __builder.OpenComponent<SfMultiSelect<List<string>, Calculus_TipoviCenovnikaModel>>(60);
                __builder.AddAttribute(61, "Placeholder", "Dodatni cenovnici");
                __builder.AddAttribute(62, "FloatLabelType", FloatLabelType.Auto);
                __builder.AddAttribute(63, "Mode", VisualMode.Box);
                __builder.AddAttribute(64, "AllowCustomValue", false);
                __builder.AddAttribute(65, "Value", Config.PriceLists);
                __builder.AddAttribute(66, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, value => Config.PriceLists = value));
                __builder.AddAttribute(67, "ValueExpression", (Expression<Func<List<string>>>)(() => Config.PriceLists));
                __builder.AddAttribute(68, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<SfDataManager>(69);
                    childBuilder.AddAttribute(70, "Url", Configuration["BasePath"] + "api/GetCalculusTipoviCenovnika");
                    childBuilder.AddAttribute(71, "Adaptor", Adaptors.ODataV4Adaptor);
                    childBuilder.AddAttribute(72, "CrossDomain", true);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(73, "\n        ");
                    childBuilder.OpenComponent<MultiSelectFieldSettings>(74);
                    childBuilder.AddAttribute(75, "Value", "Identifier");
                    childBuilder.AddAttribute(76, "Text", "Name");
                    childBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(77, "\n\n    ");

                // Toggle bound to Config.SyncAttributes through Checked and CheckedChanged.
                __builder.OpenComponent<SfSwitch<bool>>(78);
                __builder.AddAttribute(79, "Checked", Config.SyncAttributes);
                __builder.AddAttribute(80, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => Config.SyncAttributes = value));
                __builder.AddAttribute(81, "CheckedExpression", (Expression<Func<bool>>)(() => Config.SyncAttributes));
                __builder.CloseComponent();
                __builder.AddMarkupContent(82, "\n    ");

                // Toggle bound to Config.StockByWarehouses in the same way.
                __builder.OpenComponent<SfSwitch<bool>>(83);
                __builder.AddAttribute(84, "Checked", Config.StockByWarehouses);
                __builder.AddAttribute(85, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => Config.StockByWarehouses = value));
                __builder.AddAttribute(86, "CheckedExpression", (Expression<Func<bool>>)(() => Config.StockByWarehouses));
                __builder.CloseComponent();
                __builder.AddMarkupContent(87, "\n\n    ");

                // Bound to the Master list rather than to Config, so a pick only reaches
                // Config.MasterSalesItemAttribute when CheckChanged runs.
                __builder.OpenComponent<SfMultiSelect<List<string>, Calculus_VrednostiSvojstavaModel>>(88);
                __builder.AddAttribute(89, "Placeholder", "Master proizvod atribut");
                __builder.AddAttribute(90, "FloatLabelType", FloatLabelType.Auto);
                __builder.AddAttribute(91, "Mode", VisualMode.Box);
                __builder.AddAttribute(92, "AllowCustomValue", false);
                // Caps the list at one entry, which makes this multiselect act as a single choice
                // while keeping a list-typed value.
                __builder.AddAttribute(93, "MaximumSelectionLength", 1);
                __builder.AddAttribute(94, "Value", Master);
                __builder.AddAttribute(95, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, value => Master = value));
                __builder.AddAttribute(96, "ValueExpression", (Expression<Func<List<string>>>)(() => Master));
                __builder.AddAttribute(97, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<SfDataManager>(98);
                    childBuilder.AddAttribute(99, "Url", Configuration["BasePath"] + "api/GetCalculusVrednostiSvojstva");
                    childBuilder.AddAttribute(100, "Adaptor", Adaptors.ODataV4Adaptor);
                    childBuilder.AddAttribute(101, "CrossDomain", true);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(102, "\n        ");
                    childBuilder.OpenComponent<MultiSelectFieldSettings>(103);
                    // Both value and text use Name, so the stored selection is the displayed name
                    // itself.
                    childBuilder.AddAttribute(104, "Value", "Name");
                    childBuilder.AddAttribute(105, "Text", "Name");
                    childBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(106, "\n\n    ");

                // Single-choice picker for the order document, buffered in OrderDocument the same
                // way Master is.
                __builder.OpenComponent<SfMultiSelect<List<string>, Calculus_VrstaDokumentaModel>>(107);
                __builder.AddAttribute(108, "Placeholder", "Dokument za porudzbinu");
                __builder.AddAttribute(109, "FloatLabelType", FloatLabelType.Auto);
                __builder.AddAttribute(110, "Mode", VisualMode.Box);
                __builder.AddAttribute(111, "AllowCustomValue", false);
                __builder.AddAttribute(112, "MaximumSelectionLength", 1);
                __builder.AddAttribute(113, "Value", OrderDocument);
                __builder.AddAttribute(114, "ValueChanged", EventCallback.Factory.Create<List<string>>(this, value => OrderDocument = value));
                __builder.AddAttribute(115, "ValueExpression", (Expression<Func<List<string>>>)(() => OrderDocument));
                __builder.AddAttribute(116, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    childBuilder.OpenComponent<SfDataManager>(117);
                    childBuilder.AddAttribute(118, "Url", Configuration["BasePath"] + "api/GetCalculusVrstaDokumenta");
                    childBuilder.AddAttribute(119, "Adaptor", Adaptors.ODataV4Adaptor);
                    childBuilder.AddAttribute(120, "CrossDomain", true);
                    childBuilder.CloseComponent();
                    childBuilder.AddMarkupContent(121, "\n        ");
                    childBuilder.OpenComponent<MultiSelectFieldSettings>(122);
                    // Stores the Prefix field of the chosen document type while showing its Name.
                    childBuilder.AddAttribute(123, "Value", "Prefix");
                    childBuilder.AddAttribute(124, "Text", "Name");
                    childBuilder.CloseComponent();
                }));
                __builder.CloseComponent();
                __builder.AddMarkupContent(125, "\n\n    ");

                // A div styled as a button; clicking it runs CheckChanged through an event
                // callback, which re-renders the component afterwards.
                __builder.OpenElement(126, "div");
                __builder.AddAttribute(127, "class", "btn btn-success");
                __builder.AddAttribute(128, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CheckChanged));
                __builder.AddContent(129, "Snimi");
                __builder.CloseElement();

                // Closes the form-group div opened at the top of the Config branch.
                __builder.CloseElement();
            }
        }

        /// <summary>
        /// Runs once when the component is first initialized, and its await lets a first render
        /// happen before Config is set.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // GetFromJsonAsync throws on a non-success status code. A JSON null body yields null,
            // which leaves the form hidden.
            var Cfg = await Http.GetFromJsonAsync<InterfaceConfigurationModel>(Configuration["BasePath"] + "api/GetCalculusConfig");
            Config = Cfg;
        }
        /// <summary>
        /// Runs on the button click and needs Config loaded, because it assigns Config members
        /// without a null check.
        /// </summary>
        void CheckChanged()
        {
            // Takes the single allowed pick, or null when the list is null or empty. For example,
            // Master = ["Color"] sets MasterSalesItemAttribute to "Color", and nothing picked sets
            // it to null.
            Config.MasterSalesItemAttribute = Master?.FirstOrDefault();
            Config.OrderDocument = OrderDocument?.FirstOrDefault();
            // Writes the whole configuration as Newtonsoft JSON to the console, including the two
            // values copied just above. Nothing is sent to the server here.
            Console.WriteLine(JsonConvert.SerializeObject(Config));
        }
    }
}
