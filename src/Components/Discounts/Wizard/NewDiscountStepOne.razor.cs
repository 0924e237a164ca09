/*
 * Renders the first step of a discount-creation wizard as an EditForm built by hand with a
 * RenderTreeBuilder, binding each input to a CreateDiscountWizardModel supplied by the parent. On
 * initialization it creates an EditContext over that model, requests an access token and loads the
 * sales price groups that fill the price-list select. The component listens to the model's
 * PropertyChanged and DataChanged events. Property changes recompute the inline style strings that
 * show or hide groups of fields, and data changes rerun validation and copy the result into the
 * cascading wizard's CanContinue flag. Validation uses the EditForm reference captured during
 * rendering, so it works only after the first render.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Net.Http;
using System.Net.Http.Json;
using B2BAdmin.Models;
using Syncfusion.Blazor.Calendars;

namespace B2BAdmin50.Components.Discounts.Wizard
{
    /// <summary>
    /// Visibility is kept as CSS style strings that BuildRenderTree writes into "style" attributes
    /// on every render. An empty string leaves an element at its default display and "display:none"
    /// hides it.
    /// </summary>
    public class NewDiscountStepOne : ComponentBase
    {
        /// <summary>
        /// Used once in OnInitializedAsync to obtain the bearer token whose value is passed to the
        /// price-group request.
        /// </summary>
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// The setter detaches both handlers from the previous model before storing the new one, so
        /// a replaced model no longer drives this component. Init then attaches the handlers to the
        /// new value and recomputes the styles from it. A null value is stored, but Init skips it.
        /// </summary>
        [Parameter]
        public CreateDiscountWizardModel WizardModel
        {
            get => wizardModel;
            set
            {
                // The backing field starts as a fresh instance, so the first parameter assignment
                // also detaches from that default object.
                if (wizardModel != null)
                {
                    wizardModel.PropertyChanged -= ViewModelPropertyChanged;
                    wizardModel.DataChanged -= OnDataChanged;
                }

                wizardModel = value;

                Init();
            }
        }

        /// <summary>
        /// Starts non-null so the setter and Init have an object to read before the parent assigns
        /// the parameter.
        /// </summary>
        CreateDiscountWizardModel wizardModel = new CreateDiscountWizardModel();

        /// <summary>
        /// Created once in OnInitializedAsync over the model instance current at that moment, and
        /// then passed to the EditForm.
        /// </summary>
        EditContext editContext { get; set; }

        /// <summary>
        /// Provided by an ancestor wizard component. Validate writes CanContinue on it, so
        /// validation needs this cascade to be present.
        /// </summary>
        [CascadingParameter]
        protected internal B2BAdmin50.Components.Wizard wizard { get; set; }

        /// <summary>
        /// Set by the reference capture in BuildRenderTree, and null until the form has rendered
        /// once.
        /// </summary>
        EditForm editForm { get; set; }

        InputWatcher inputWatcher { get; set; }

        /// <summary>
        /// The token result from OnInitializedAsync. Its token value, if one was granted, is copied
        /// into tokenString.
        /// </summary>
        public AccessTokenResult accessTokenResult { get; set; }

        private string ShowHideCouponStyle = "";

        private string ShowHideAmountDiscount = "";
        private string ShowHideDiscountPercentage = "";
        private string ShowHidePromoCode = "";

        private string Name { get; set; }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            await base.SetParametersAsync(parameters);
        }

        /// <summary>
        /// Filled in OnInitializedAsync and read by GetPriceGroups.
        /// </summary>
        string uriGetPriceGroups;
        /// <summary>
        /// Stays empty when no token could be obtained.
        /// </summary>
        string tokenString = "";

        /// <summary>
        /// The order of steps matters. The EditContext must exist before the first await that can
        /// yield, because the EditForm rendered while the token request is pending needs an
        /// EditContext. Price groups are fetched last, after Init has already set the initial
        /// styles.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // BasePath and the relative path are concatenated with no separator, so BasePath must
            // end with "/". For example, a base ending in "/" gives ".../api/allsalespricegroups".
            uriGetPriceGroups = Configuration["BasePath"] + "api/allsalespricegroups";


            await base.OnInitializedAsync();
            // The context wraps the model object itself, so the validators read the live field
            // values that the input binders assign.
            editContext = new EditContext(WizardModel);

            accessTokenResult = await TokenProvider.RequestAccessToken();
            tokenString = "";
            // If TryGetToken returns false, tokenString stays empty and the request is made with
            // that empty value.
            if (accessTokenResult.TryGetToken(out var accessToken))
            {
                tokenString = accessToken.Value;
            }

            Init();
            // Until this completes, priceGroups is null and the price-list select renders with no
            // options. Blazor renders again once OnInitializedAsync finishes.
            await GetPriceGroups();
        }

        void OnContextFieldChanged(object sender, FieldChangedEventArgs args)
        {
        }

        /// <summary>
        /// Attaches the model handlers and derives each style from the current model values. For
        /// example, DiscountTypeId = AmountDiscount with NeedsCouponCode = false shows the
        /// amount-range fields and the promo group and hides the coupon fields. With ListDiscount,
        /// the promo group is hidden.
        /// </summary>
        void Init()
        {
            if (WizardModel is not null)
            {
                WizardModel.PropertyChanged += new PropertyChangedEventHandler(ViewModelPropertyChanged);
                WizardModel.DataChanged += OnDataChanged;

                ShowHideAmountDiscount = WizardModel.DiscountTypeId == DiscountType.AmountDiscount ? "" : "display:none";
                ShowHideCouponStyle = WizardModel.NeedsCouponCode ? "" : "display:none";
                // The percentage field starts visible here. ShowOrHideDiscountPercentage sets it
                // to hidden later.
                ShowHideDiscountPercentage = "";
                ShowHidePromoCode = WizardModel.DiscountTypeId == DiscountType.ListDiscount ? "display:none" : "";
            }
        }

        protected override async Task OnParametersSetAsync()
        {

            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// editForm.EditContext is the editContext handed to the form, so Validate runs the
        /// DataAnnotationsValidator rules over the whole model. The boolean result goes straight to
        /// the wizard's CanContinue. NotifyValidationStateChanged makes the ValidationMessage
        /// components re-read their messages. This throws if it runs before the form has rendered
        /// or without a cascading wizard.
        /// </summary>
        public void Validate()
        {
            var validationService = editForm.EditContext;
            var isValid = validationService.Validate();

            wizard.CanContinue = isValid;
            validationService.NotifyValidationStateChanged();
        }

        /// <summary>
        /// Runs whenever the model raises DataChanged, keeping the wizard's ability to continue in
        /// step with the current data.
        /// </summary>
        private void OnDataChanged()
        {
            Validate();
        }

        void FieldChanged(string fieldName)
        {
        }

        /// <summary>
        /// Property names are matched as literal strings, so a renamed model property needs the
        /// matching string changed here too. A DiscountTypeId change recomputes the promo and
        /// amount groups and then hides the percentage field. If the model raises PropertyChanged
        /// inside a setter called by one of this form's binders, the binder's EventCallback
        /// rerenders this component afterwards and picks up the new styles.
        /// </summary>
        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "NeedsCouponCode")
            {
                OnCouponCheckChanged();
            }

            if (e.PropertyName == "DiscountTypeId")
            {
                OnDiscountTypeChanged();
                ShowOrHideDiscountPercentage();
            }

            if (e.PropertyName == "CouponValue")
            {
                ShowOrHideDiscountPercentage();
            }
        }

        /// <summary>
        /// Only the two coupon columns (value and code) read ShowHideCouponStyle. The row around
        /// them also depends on ShowHidePromoCode.
        /// </summary>
        public void OnCouponCheckChanged()
        {
            if(WizardModel.NeedsCouponCode)
            {
                ShowHideCouponStyle = "";
            }
            else
            {
                ShowHideCouponStyle = "display:none";
            }
        }

        /// <summary>
        /// ListDiscount hides everything styled by ShowHidePromoCode: the coupon switch, the coupon
        /// row and both product-count fields. AmountDiscount is the only type that shows the range
        /// price and percentage fields. For example, OrderTotalDiscount shows the promo group and
        /// hides the amount fields.
        /// </summary>
        public void OnDiscountTypeChanged()
        {
            if (WizardModel.DiscountTypeId == DiscountType.ListDiscount)
            {
                ShowHidePromoCode = "display:none;";
            } else
            {
                ShowHidePromoCode = "";
            }

            if (WizardModel.DiscountTypeId == DiscountType.AmountDiscount)
            {
                ShowHideAmountDiscount = "";
            }
            else
            {
                ShowHideAmountDiscount = "display:none";
            }
        }

        /// <summary>
        /// Always sets the field to hidden. Because it runs on every DiscountTypeId and CouponValue
        /// change, the percentage field stays hidden after either change until Init runs again.
        /// </summary>
        void ShowOrHideDiscountPercentage()
        {
            ShowHideDiscountPercentage = "display:none";
        }

        List<SalesPriceGroup> priceGroups;

        /// <summary>
        /// Deserializes the JSON response into the list that fills the price-list select. An
        /// exception from the request propagates out of OnInitializedAsync.
        /// </summary>
        async Task GetPriceGroups()
        {
            priceGroups = await Http.GetFromJsonAsync<List<SalesPriceGroup>>(uriGetPriceGroups, tokenString);
        }

        /// <summary>
        /// Both arguments are spliced as-is into a markup string that AddMarkupContent renders as
        /// raw HTML. They therefore must already be valid HTML text, and every call in this
        /// component passes a fixed literal.
        /// </summary>
        static string FieldLabel(string text, string tooltip)
        {
            return "<label for=\"firstName3\">" + text +
                   " <a role=\"button\" data-toggle=\"tooltip\" data-placement=\"top\" title data-original-title=\"" + tooltip +
                   "\"><i class=\"bx bxs-info-circle\"></i></a></label>";
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so Blazor's diff can match frames between
        /// renders. The stylesheet link is emitted ahead of the form on every render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<link href=\"assets/css/wizard.css\" rel=\"stylesheet\">\n");
            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "EditContext", editContext);
            // The ChildContent fragment ignores the EditContext argument it receives and returns
            // BuildFormContent, which reads editContext and the model through the component's own
            // members.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            // The capture runs when the EditForm instance is attached, which is what makes
            // editForm available to later Validate calls.
            builder.AddComponentReferenceCapture(4, reference => editForm = (EditForm)reference);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sequence numbering restarts at 0 because this fragment has its own frame sequence. Each
        /// section starts at a higher round number (10, 50, 110, …) so fields can be added without
        /// renumbering the following sections. Every row is closed before the next one opens, and
        /// the fieldset opened first is closed on the last line.
        /// </summary>
        void BuildFormContent(RenderTreeBuilder builder)
        {
            // Hooks data-annotation validation onto the EditContext cascaded by the form. Without
            // it, Validate would find no rules to run.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "fieldset");
            builder.AddAttribute(2, "id", "steps-uid-0-p-0");
            builder.AddAttribute(3, "aria-labelledby", "steps-uid-0-h-0");
            builder.AddAttribute(4, "class", "body current");
            builder.AddAttribute(5, "aria-hidden", "false");
            builder.AddMarkupContent(6, "<div class=\"row\"><div class=\"col-12\"><h6 class=\"py-50\">Osnovni podaci (*sva polja su obavezna)</h6></div></div>\n");

            // Name and sticker
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-md-6");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "form-group");
            builder.AddMarkupContent(16, FieldLabel("Naziv", "Naziv popusta"));
            builder.OpenElement(17, "input");
            builder.AddAttribute(18, "type", "text");
            builder.AddAttribute(19, "class", "form-control required");
            builder.AddAttribute(20, "id", "firstName3");
            builder.AddAttribute(21, "name", "firstName");
            builder.AddAttribute(22, "placeholder", "Naziv popusta");
            // The value, onchange and SetUpdatesAttributeName calls together form a two-way
            // binding. The value is formatted for display, the binder parses the changed text,
            // assigns it to the model and rerenders, and the renderer is told that this event
            // updates "value" so the diff treats the DOM value as current.
            builder.AddAttribute(23, "value", BindConverter.FormatValue(WizardModel.DiscountName));
            builder.AddAttribute(24, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => WizardModel.DiscountName = value, WizardModel.DiscountName));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            // The For expression identifies DiscountName within the EditContext, so only messages
            // for that field show here.
            builder.OpenComponent<ValidationMessage<string>>(25);
            builder.AddAttribute(26, "For", (Expression<Func<string>>)(() => WizardModel.DiscountName));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "col-md-6");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "form-group");
            builder.AddMarkupContent(31, FieldLabel("Sticker", "Sticker koji će se pojaviti u listi i detaljima proizvoda"));
            builder.OpenElement(32, "input");
            builder.AddAttribute(33, "type", "text");
            builder.AddAttribute(34, "class", "form-control required");
            builder.AddAttribute(35, "id", "firstName3");
            builder.AddAttribute(36, "name", "firstName");
            builder.AddAttribute(37, "placeholder", "Naziv stickera");
            builder.AddAttribute(38, "value", BindConverter.FormatValue(WizardModel.StickerText));
            builder.AddAttribute(39, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => WizardModel.StickerText = value, WizardModel.StickerText));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.OpenComponent<ValidationMessage<string>>(40);
            builder.AddAttribute(41, "For", (Expression<Func<string>>)(() => WizardModel.StickerText));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Discount type, price type and price list
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "row");

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "col-md-4");
            builder.OpenElement(54, "div");
            builder.AddAttribute(55, "class", "form-group");
            builder.AddMarkupContent(56, FieldLabel("Tip popusta", "U odnosu na tip popusta otvaramo ostatak polja u nastavku."));
            builder.OpenElement(57, "select");
            builder.AddAttribute(58, "class", "form-control");
            builder.AddAttribute(59, "id", "basicSelect");
            // The select value and each option value come from the same enum, so the rendered
            // value matches one option, and the binder parses the chosen option back into
            // DiscountType.
            builder.AddAttribute(60, "value", BindConverter.FormatValue<DiscountType>(WizardModel.DiscountTypeId));
            builder.AddAttribute(61, "onchange", EventCallback.Factory.CreateBinder<DiscountType>(this, value => WizardModel.DiscountTypeId = value, WizardModel.DiscountTypeId));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(62, "option");
            builder.AddAttribute(63, "value", DiscountType.ListDiscount);
            builder.AddContent(64, "Popust na listu proizvoda");
            builder.CloseElement();
            builder.OpenElement(65, "option");
            builder.AddAttribute(66, "value", DiscountType.OrderTotalDiscount);
            builder.AddContent(67, "Popust na ukupnu vrednost porudžbine");
            builder.CloseElement();
            builder.OpenElement(68, "option");
            builder.AddAttribute(69, "value", DiscountType.AmountDiscount);
            builder.AddContent(70, "Popust na količinu");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(71, "div");
            builder.AddAttribute(72, "class", "col-md-4");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "form-group");
            builder.AddMarkupContent(75, FieldLabel("Cena na koju se primenjuje popust", "Na koju cenu u sistemu primenjete popust."));
            builder.OpenElement(76, "select");
            builder.AddAttribute(77, "class", "form-control");
            builder.AddAttribute(78, "id", "basicSelect");
            builder.AddAttribute(79, "value", BindConverter.FormatValue<DiscountPriceType>(WizardModel.DiscountPriceTypeId));
            builder.AddAttribute(80, "onchange", EventCallback.Factory.CreateBinder<DiscountPriceType>(this, value => WizardModel.DiscountPriceTypeId = value, WizardModel.DiscountPriceTypeId));
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(81, "option");
            builder.AddAttribute(82, "value", DiscountPriceType.FullPrice);
            builder.AddContent(83, "Puna cena");
            builder.CloseElement();
            builder.OpenElement(84, "option");
            builder.AddAttribute(85, "value", DiscountPriceType.SalesPrice);
            builder.AddContent(86, "Prodajna cena");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "col-md-4");
            builder.OpenElement(89, "div");
            builder.AddAttribute(90, "class", "form-group");
            builder.AddMarkupContent(91, FieldLabel("Cenovnik", "Na koji cenovnik primenjujemo cenu."));
            builder.OpenElement(92, "select");
            builder.AddAttribute(93, "class", "form-control");
            builder.AddAttribute(94, "id", "basicSelect");
            // Binds a Guid, so each option value must be a group's uid for the binder to parse the
            // selection back into PriceGroupId.
            builder.AddAttribute(95, "value", BindConverter.FormatValue<Guid>(WizardModel.PriceGroupId));
            builder.AddAttribute(96, "onchange", EventCallback.Factory.CreateBinder<Guid>(this, value => WizardModel.PriceGroupId = value, WizardModel.PriceGroupId));
            builder.SetUpdatesAttributeName("value");
            // While priceGroups is null, the select is emitted with no options, and the
            // ValidationMessage below still renders.
            if (priceGroups != null)
            {
                foreach (var priceGroup in priceGroups)
                {
                    // The matching group receives an extra selected attribute. For example, if
                    // PriceGroupId equals the second group's uid, only that option is marked. The
                    // two branches use different sequence numbers, so the diff treats a selected
                    // option and a plain one as different frames.
                    if (priceGroup.uid == WizardModel.PriceGroupId)
                    {
                        builder.OpenElement(97, "option");
                        // An attribute added with only a name is a boolean attribute that is set
                        // to present.
                        builder.AddAttribute(98, "selected");
                        builder.AddAttribute(99, "value", priceGroup.uid);
                        builder.AddContent(100, priceGroup.name);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenElement(101, "option");
                        builder.AddAttribute(102, "value", priceGroup.uid);
                        builder.AddContent(103, priceGroup.name);
                        builder.CloseElement();
                    }
                }
            }
            builder.CloseElement();
            builder.OpenComponent<ValidationMessage<Guid>>(104);
            builder.AddAttribute(105, "For", (Expression<Func<Guid>>)(() => WizardModel.PriceGroupId));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Combine with other discounts
            builder.OpenElement(110, "div");
            builder.AddAttribute(111, "class", "row");
            builder.OpenElement(112, "div");
            builder.AddAttribute(113, "class", "col-md-12");
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "form-group");
            // The appended line break puts the switch on its own line below the label.
            builder.AddMarkupContent(116, FieldLabel("Kombinovati sa ostalim popustima", "If checked, this discount can be used with other ones simultaneously. Please note that this feature works only for discounts with the same discount type. Right now, discounts with distinct types are already cumulative.") + "\n<br>\n");
            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "custom-control custom-switch custom-control-inline mt-50");
            builder.OpenElement(119, "input");
            builder.AddAttribute(120, "type", "checkbox");
            builder.AddAttribute(121, "class", "custom-control-input");
            builder.AddAttribute(122, "id", "customSwitch1");
            // Checkboxes bind through "checked" instead of "value", so both the formatted value
            // and SetUpdatesAttributeName use that attribute name.
            builder.AddAttribute(123, "checked", BindConverter.FormatValue(WizardModel.CombineWithOtherDiscounts));
            builder.AddAttribute(124, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => WizardModel.CombineWithOtherDiscounts = value, WizardModel.CombineWithOtherDiscounts));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(125, "<label class=\"custom-control-label mr-1\" for=\"customSwitch1\"></label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Needs coupon code
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "row");
            builder.OpenElement(132, "div");
            builder.AddAttribute(133, "class", "col-md-2");
            // Only the column is styled, so the whole coupon switch disappears for list discounts.
            builder.AddAttribute(134, "style", ShowHidePromoCode);
            builder.OpenElement(135, "div");
            builder.AddAttribute(136, "class", "form-group");
            builder.AddMarkupContent(137, FieldLabel("Zahteva kupon kod*", "Kupon kod radi samo uz popust na ukupnu vrednost, sakriti ovo polje i njegova pripadajuća polja ukoliko je odabran popust na listu proizvoda") + "\n<br>\n");
            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "custom-control custom-switch custom-control-inline mt-50");
            builder.OpenElement(140, "input");
            builder.AddAttribute(141, "type", "checkbox");
            builder.AddAttribute(142, "class", "custom-control-input");
            builder.AddAttribute(143, "id", "customSwitch2");
            builder.AddAttribute(144, "checked", BindConverter.FormatValue(WizardModel.NeedsCouponCode));
            builder.AddAttribute(145, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => WizardModel.NeedsCouponCode = value, WizardModel.NeedsCouponCode));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(146, "<label class=\"custom-control-label mr-1\" for=\"customSwitch2\"></label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Coupon value and code
            builder.OpenElement(150, "div");
            builder.AddAttribute(151, "class", "row");
            // The row carries ShowHidePromoCode while each column carries ShowHideCouponStyle, and
            // both must be visible for a coupon field to show. For example, OrderTotalDiscount
            // with NeedsCouponCode false leaves the row visible but hides both columns.
            builder.AddAttribute(152, "style", ShowHidePromoCode);

            builder.OpenElement(153, "div");
            builder.AddAttribute(154, "class", "col-md-6");
            builder.AddAttribute(155, "style", ShowHideCouponStyle);
            builder.OpenElement(156, "div");
            builder.AddAttribute(157, "class", "form-group");
            builder.AddMarkupContent(158, FieldLabel("Vrednost kupona", "Kupon umanjuje ukupnu vrednost porudžbenice za vrednost kupona"));
            builder.OpenElement(159, "input");
            builder.AddAttribute(160, "type", "number");
            builder.AddAttribute(161, "class", "form-control required");
            // The min and max limits are only browser input hints. The binder assigns any decimal
            // that parses.
            builder.AddAttribute(162, "min", "1");
            builder.AddAttribute(163, "max", "10000000");
            builder.AddAttribute(164, "placeholder", "Vrednost kupona");
            // Formatting and parsing both use the invariant culture, so 1500.5 renders as "1500.5"
            // whatever the UI culture is. This matches the dot-decimal text a number input
            // produces.
            builder.AddAttribute(165, "value", BindConverter.FormatValue(WizardModel.CouponValue, CultureInfo.InvariantCulture));
            builder.AddAttribute(166, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => WizardModel.CouponValue = value, WizardModel.CouponValue, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(167, "div");
            builder.AddAttribute(168, "class", "col-md-6");
            builder.AddAttribute(169, "style", ShowHideCouponStyle);
            builder.OpenElement(170, "div");
            builder.AddAttribute(171, "class", "form-group");
            builder.AddMarkupContent(172, FieldLabel("Kupon kod", "Kod kupona"));
            builder.OpenElement(173, "input");
            builder.AddAttribute(174, "type", "text");
            builder.AddAttribute(175, "class", "form-control required");
            builder.AddAttribute(176, "id", "firstName3");
            builder.AddAttribute(177, "name", "firstName");
            builder.AddAttribute(178, "placeholder", "Kupon kod");
            builder.AddAttribute(179, "value", BindConverter.FormatValue(WizardModel.CouponCode));
            builder.AddAttribute(180, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => WizardModel.CouponCode = value, WizardModel.CouponCode));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Product count range
            builder.OpenElement(190, "div");
            builder.AddAttribute(191, "class", "row");

            builder.OpenElement(192, "div");
            builder.AddAttribute(193, "class", "col-md-2");
            // Both product-count bounds share the promo style, so list discounts hide the whole
            // range.
            builder.AddAttribute(194, "style", ShowHidePromoCode);
            builder.OpenElement(195, "div");
            builder.AddAttribute(196, "class", "form-group");
            builder.AddMarkupContent(197, FieldLabel("Vrednost od", "Broj proizvoda od kog se primenjuje popust"));
            builder.OpenElement(198, "input");
            builder.AddAttribute(199, "type", "number");
            builder.AddAttribute(200, "class", "form-control required");
            builder.AddAttribute(201, "id", "firstName3");
            builder.AddAttribute(202, "name", "firstName");
            builder.AddAttribute(203, "placeholder", "Broj proizvoda od kog se primenjuje popust");
            builder.AddAttribute(204, "value", BindConverter.FormatValue(WizardModel.ValidFromProductCount, CultureInfo.InvariantCulture));
            // An int binder. If the text does not parse as an integer, the model keeps its
            // previous ValidFromProductCount.
            builder.AddAttribute(205, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => WizardModel.ValidFromProductCount = value, WizardModel.ValidFromProductCount, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(206, "div");
            builder.AddAttribute(207, "class", "col-md-2");
            builder.AddAttribute(208, "style", ShowHidePromoCode);
            builder.OpenElement(209, "div");
            builder.AddAttribute(210, "class", "form-group");
            builder.AddMarkupContent(211, FieldLabel("Vrednost do", "Broj proizvoda do kog se primenjuje popust"));
            builder.OpenElement(212, "input");
            builder.AddAttribute(213, "type", "number");
            builder.AddAttribute(214, "class", "form-control required");
            builder.AddAttribute(215, "id", "firstName3");
            builder.AddAttribute(216, "name", "firstName");
            builder.AddAttribute(217, "placeholder", "Broj proizvoda od kog se primenjuje popust");
            builder.AddAttribute(218, "value", BindConverter.FormatValue(WizardModel.ValidToProductCount, CultureInfo.InvariantCulture));
            builder.AddAttribute(219, "onchange", EventCallback.Factory.CreateBinder(this, (int value) => WizardModel.ValidToProductCount = value, WizardModel.ValidToProductCount, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Price and percentage when the value is in range
            builder.OpenElement(230, "div");
            builder.AddAttribute(231, "class", "row");

            builder.OpenElement(232, "div");
            builder.AddAttribute(233, "class", "col-md-4");
            // Both range fields use ShowHideAmountDiscount, so they appear only while
            // DiscountTypeId is AmountDiscount.
            builder.AddAttribute(234, "style", ShowHideAmountDiscount);
            builder.OpenElement(235, "div");
            builder.AddAttribute(236, "class", "form-group");
            builder.AddMarkupContent(237, FieldLabel("Ukupna cena koja se primenjuje kada je vrednost u range-u", "Ukupna cena kada je range ispunjen"));
            builder.OpenElement(238, "input");
            builder.AddAttribute(239, "type", "number");
            builder.AddAttribute(240, "class", "form-control required");
            builder.AddAttribute(241, "id", "firstName3");
            builder.AddAttribute(242, "name", "firstName");
            builder.AddAttribute(243, "placeholder", "Cena");
            builder.AddAttribute(244, "value", BindConverter.FormatValue(WizardModel.TotalPriceWhenValueInRange, CultureInfo.InvariantCulture));
            builder.AddAttribute(245, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => WizardModel.TotalPriceWhenValueInRange = value, WizardModel.TotalPriceWhenValueInRange, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(246, "div");
            builder.AddAttribute(247, "class", "col-md-4");
            builder.AddAttribute(248, "style", ShowHideAmountDiscount);
            builder.OpenElement(249, "div");
            builder.AddAttribute(250, "class", "form-group");
            builder.AddMarkupContent(251, FieldLabel("Procenat koji se primenjuje kada je vrednost u range-u", "Procenat koji se primenjuje kada je range ispunjen"));
            builder.OpenElement(252, "input");
            builder.AddAttribute(253, "type", "number");
            builder.AddAttribute(254, "class", "form-control required");
            builder.AddAttribute(255, "id", "firstName3");
            builder.AddAttribute(256, "name", "firstName");
            builder.AddAttribute(257, "placeholder", "Cena");
            builder.AddAttribute(258, "value", BindConverter.FormatValue(WizardModel.PercentageWhenValueInRange, CultureInfo.InvariantCulture));
            builder.AddAttribute(259, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => WizardModel.PercentageWhenValueInRange = value, WizardModel.PercentageWhenValueInRange, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Discount percentage
            builder.OpenElement(270, "div");
            builder.AddAttribute(271, "class", "row");
            builder.OpenElement(272, "div");
            builder.AddAttribute(273, "class", "col-md-6");
            // This column reads ShowHideDiscountPercentage, which Init sets visible and
            // ShowOrHideDiscountPercentage hides.
            builder.AddAttribute(274, "style", ShowHideDiscountPercentage);
            builder.OpenElement(275, "div");
            builder.AddAttribute(276, "class", "form-group");
            builder.AddMarkupContent(277, FieldLabel("Procenat popusta", "Za koji procenat će biti umanjena cena"));
            builder.OpenElement(278, "input");
            builder.AddAttribute(279, "type", "number");
            builder.AddAttribute(280, "class", "form-control required");
            builder.AddAttribute(281, "id", "firstName3");
            builder.AddAttribute(282, "name", "firstName");
            builder.AddAttribute(283, "placeholder", "Procenat popusta");
            builder.AddAttribute(284, "value", BindConverter.FormatValue(WizardModel.DiscountValue, CultureInfo.InvariantCulture));
            builder.AddAttribute(285, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => WizardModel.DiscountValue = value, WizardModel.DiscountValue, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Discount duration
            builder.OpenElement(290, "div");
            builder.AddAttribute(291, "class", "row");

            builder.OpenElement(292, "div");
            builder.AddAttribute(293, "class", "col-md-6");
            builder.OpenElement(294, "div");
            builder.AddAttribute(295, "class", "mb-3");
            builder.AddMarkupContent(296, "<h6>Trajanje popusta od</h6>\n");
            builder.OpenElement(297, "div");
            builder.AddAttribute(298, "class", "form-group position-relative has-icon-left");
            // Value, ValueChanged and ValueExpression are the three parameters a two-way
            // @bind-Value produces. ValueExpression lets the picker identify DiscountDurationFrom
            // within the cascaded EditContext.
            builder.OpenComponent<SfDatePicker<DateTime>>(299);
            builder.AddAttribute(300, "Placeholder", "Select a date and time");
            builder.AddAttribute(301, "Value", WizardModel.DiscountDurationFrom);
            // A callback created against this component rerenders it after the assignment, so the
            // picker receives the new Value on the next render.
            builder.AddAttribute(302, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => WizardModel.DiscountDurationFrom = value));
            builder.AddAttribute(303, "ValueExpression", (Expression<Func<DateTime>>)(() => WizardModel.DiscountDurationFrom));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(304, "div");
            builder.AddAttribute(305, "class", "col-md-6");
            builder.OpenElement(306, "div");
            builder.AddAttribute(307, "class", "mb-3");
            builder.AddMarkupContent(308, "<h6>Trajanje popusta do</h6>\n");
            builder.OpenElement(309, "div");
            builder.AddAttribute(310, "class", "form-group position-relative has-icon-left");
            builder.OpenComponent<SfDatePicker<DateTime>>(311);
            builder.AddAttribute(312, "Placeholder", "Select a date and time");
            builder.AddAttribute(313, "Value", WizardModel.DiscountDurationTo);
            // Same binding pattern as the start date, but for DiscountDurationTo.
            builder.AddAttribute(314, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => WizardModel.DiscountDurationTo = value));
            builder.AddAttribute(315, "ValueExpression", (Expression<Func<DateTime>>)(() => WizardModel.DiscountDurationTo));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // Closes the fieldset opened at the start of this fragment.
            builder.CloseElement();
        }

    }
}
