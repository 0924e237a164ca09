/*
 * Renders one step of a discount wizard: a select that chooses who a discount applies to and, only
 * for the selected-clients option, a client picker whose picks build up Model.AddedClients.
 * Choosing in the select writes Model.DiscountUsageTypeId, and ViewModelPropertyChanged then flips
 * the ShowHideCustomers style that shows or hides the picker column. The autocomplete loads
 * clients from an OData v4 endpoint whose URL OnInitialized builds from configuration before the
 * first render. Picking an entry fills AutoIndex and AutoItem, and the Dodaj button copies
 * AutoItem into the model, which is redrawn as badges.
 */
#pragma warning disable BL0005
namespace B2BAdmin50.Components.Discounts.Wizard
{
    using B2BAdmin.ViewModels;
    using B2BAdmin50.Localization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using Newtonsoft.Json;
    using Syncfusion.Blazor;
    using Syncfusion.Blazor.Data;
    using Syncfusion.Blazor.DropDowns;
    using System.Linq;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System;
    using Microsoft.AspNetCore.Components.Web;
    public class NewDiscountStepTwo : ComponentBase
    {
        /// <summary>
        /// Wizard state that this step both reads and mutates; its PropertyChanged event is what
        /// drives the picker's visibility.
        /// </summary>
        [Parameter]
        public CreateDiscountWizardModel Model { get; set; }
        /// <summary>
        /// Cascaded from the enclosing wizard; this step only ever sets CanContinue to true, so it
        /// never blocks moving on.
        /// </summary>
        [CascadingParameter]
        protected internal B2BAdmin50.Components.Wizard wizard { get; set; }

        SfAutoComplete<String, GuidNameModel> autoCompleteClients { get; set; }
        /// <summary>
        /// Inline style for the picker column: empty shows it, "display:none" hides it.
        /// </summary>
        string ShowHideCustomers = "";

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "fieldset");
            builder.AddAttribute(1, "id", "steps-uid-0-p-1");
            builder.AddAttribute(2, "aria-labelledby", "steps-uid-0-h-1");
            builder.AddAttribute(3, "class", "body");
            builder.AddAttribute(4, "aria-hidden", "true");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-md-6");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "form-group");
            builder.AddMarkupContent(11, "<label for=\"firstName3\">\n                    Uslov za korišćenje popusta\n                    <a role=\"button\" data-toggle=\"tooltip\" data-placement=\"top\" title data-original-title=\"Na koju cenu u sistemu primenjete popust.\"><i class=\"bx bxs-info-circle\"></i></a></label>\n\n                ");
            builder.OpenElement(12, "select");
            builder.AddAttribute(13, "class", "form-control");
            builder.AddAttribute(14, "id", "basicSelect");
            // The value/onchange pair with SetUpdatesAttributeName forms a two-way binding; the
            // binder parses the posted option value back into a DiscountUsageType before assigning
            // it.
            builder.AddAttribute(15, "value", BindConverter.FormatValue(Model.DiscountUsageTypeId));
            builder.AddAttribute(16, "onchange", EventCallback.Factory.CreateBinder<DiscountUsageType>(this, value => Model.DiscountUsageTypeId = value, Model.DiscountUsageTypeId));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(17, "option");
            // Option values are the enum members themselves, so they must format the same way as
            // the bound value for the current choice to appear selected.
            builder.AddAttribute(18, "value", DiscountUsageType.RegistrovaniB2C);
            builder.AddContent(19, "Samo registrovani korisnici na B2C");
            builder.CloseElement();
            builder.OpenElement(21, "option");
            builder.AddAttribute(22, "value", DiscountUsageType.SviB2C);
            builder.AddContent(23, "Svi B2C korisnici");
            builder.CloseElement();
            builder.OpenElement(25, "option");
            builder.AddAttribute(26, "value", DiscountUsageType.SamoB2B);
            builder.AddContent(27, "Samo B2B korisnici");
            builder.CloseElement();
            builder.OpenElement(29, "option");
            builder.AddAttribute(30, "value", DiscountUsageType.OdabraniKomitenti);
            builder.AddContent(31, "Odabrani komitenti");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col-md-5");
            // Hidden unless the usage type is OdabraniKomitenti.
            builder.AddAttribute(35, "style", ShowHideCustomers);
            builder.AddMarkupContent(36, "<label for=\"firstName3\">\n                Lista komitenata na koje je primenjen popust\n                <a role=\"button\" data-toggle=\"tooltip\" data-placement=\"top\" title data-original-title=\"Pojavljuje se samo ukoliko je odabrana opcija ODABRANI KOMITENTI.\"><i class=\"bx bxs-info-circle\"></i></a></label>\n\n            ");

            builder.OpenComponent<SfAutoComplete<String, GuidNameModel>>(37);
            builder.AddAttribute(38, "Placeholder", "Odaberite komitenta");
            builder.AddAttribute(39, "Query", RemoteDataQuery);
            builder.AddAttribute(40, "Autofill", true);
            builder.AddAttribute(41, "IgnoreCase", false);
            builder.AddAttribute(42, "Value", AutoVal);
            // Value, Index and Item are each two-way bound to public fields; AddClientClick relies
            // on AutoIndex and AutoItem staying in step with the picker.
            builder.AddAttribute(43, "ValueChanged", EventCallback.Factory.Create<String>(this, value => AutoVal = value));
            builder.AddAttribute(44, "ValueExpression", (Expression<Func<String>>)(() => AutoVal));
            builder.AddAttribute(45, "Index", AutoIndex);
            builder.AddAttribute(46, "IndexChanged", EventCallback.Factory.Create<int?>(this, value => AutoIndex = value));
            builder.AddAttribute(47, "Item", AutoItem);
            builder.AddAttribute(48, "ItemChanged", EventCallback.Factory.Create<GuidNameModel>(this, value => AutoItem = value));
            builder.AddAttribute(49, "ChildContent", (RenderFragment)(inner =>
            {
                inner.OpenComponent<SfDataManager>(50);
                // Set in OnInitialized, which runs before the first render, so the data manager
                // never sees the empty initial string.
                inner.AddAttribute(51, "Url", uriGetClients);
                inner.AddAttribute(52, "CrossDomain", true);
                inner.AddAttribute(53, "Adaptor", Adaptors.ODataV4Adaptor);
                inner.CloseComponent();

                inner.OpenComponent<AutoCompleteFieldSettings>(55);
                // Entries are shown and matched by their "name" property.
                inner.AddAttribute(56, "Value", "name");
                inner.CloseComponent();

                inner.OpenComponent<AutoCompleteEvents<String, GuidNameModel>>(58);
                // Selection also lands in AutoItem through OnClientChange, alongside the
                // ItemChanged binding.
                inner.AddAttribute(59, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<String, GuidNameModel>>(this, OnClientChange));
                inner.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(60, reference => autoCompleteClients = (SfAutoComplete<String, GuidNameModel>)reference);
            builder.CloseComponent();

            builder.OpenElement(62, "button");
            builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddClientClick));
            builder.AddAttribute(64, "class", "btn btn-primary btn-sm");
            builder.AddContent(65, "Dodaj");
            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "row");
            // Sequence numbers repeat for every client, so the badges are diffed by position; each
            // shows only the client's name.
            foreach (var c in Model.AddedClients)
            {
                builder.OpenElement(69, "span");
                builder.AddAttribute(70, "class", "e-badge");
                builder.AddContent(71, c.name);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Subscribing here lets a select change reach OnDiscountUsageTypeChanged; because that
            // change arrives through an EventCallback on this component, the new style is rendered
            // afterwards.
            Model.PropertyChanged += ViewModelPropertyChanged;
            // Sets the starting visibility, since PropertyChanged only reports later changes.
            if (Model.DiscountUsageTypeId == DiscountUsageType.OdabraniKomitenti) { ShowHideCustomers = ""; } else { ShowHideCustomers = "display:none"; };
            // Plain concatenation, so BasePath needs a trailing slash: "/admin/" gives
            // "/admin/api/client".
            uriGetClients = Configuration["BasePath"] + "api/client";
            this.wizard.CanContinue = true;
        }

        private void ViewModelPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Matches the property name as a string; any other property change is ignored.
            if (e.PropertyName == "DiscountUsageTypeId") { OnDiscountUsageTypeChanged(); }
        }
        public void OnDiscountUsageTypeChanged()
        {
            if (Model.DiscountUsageTypeId == DiscountUsageType.OdabraniKomitenti) { ShowHideCustomers = ""; }
            else { ShowHideCustomers = "display:none"; };
        }

        private void AddClientClick()
        {
            // A non-null AutoIndex means something is picked; duplicates are rejected by uid. If
            // the list holds a client with uid A and A is picked again, nothing is added; picking
            // B appends it and a new badge appears on the next render.
            if (AutoIndex != null) { if (!Model.AddedClients.Any(x => x.uid == AutoItem.uid)) { Model.AddedClients.Add(AutoItem); } }
        }
        private void OnClientChange(ChangeEventArgs<String, GuidNameModel> args)
        {
            // ItemData is the full row behind the chosen entry, including its uid.
            AutoItem = args.ItemData;
        }
        /// <summary>
        /// Asks the endpoint for only uid and name, at most six rows per lookup, and requests a
        /// total count with the results.
        /// </summary>
        public Query RemoteDataQuery = new Query().Select(new List<string>() { "uid", "name" }).Take(6).RequiresCount();
        private string uriGetClients = "";
        public string AutoVal;
        public int? AutoIndex;
        public GuidNameModel AutoItem;
    }
}
