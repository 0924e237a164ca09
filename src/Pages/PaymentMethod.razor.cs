/*
 * Builds the payment-methods settings page as a hand-written render tree: a card that holds a
 * Syncfusion grid, whose rows are loaded, paged, filtered, sorted, added, edited and deleted
 * through an OData v4 endpoint. OnInitializedAsync runs the base grid setup, sets the breadcrumb
 * and fixes ApiUrl, which BuildGridContent later passes to the data manager. BuildRenderTree nests
 * BuildGridContent, which nests BuildGridColumns. Three per-row templates render the processor
 * code as text, offer a dropdown for editing it, and link each row to its details page. The
 * externalProcesors list feeds that dropdown, and its IDs mirror the codes the display template
 * switches on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Grids;

using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Helpers;
using System.Security.Claims;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// Page component reached at /Settings/PaymentMethod; the grid plumbing it uses (ApiUrl, Grid,
    /// dm, HeaderData and the paging and filter defaults) is inherited from BaseGridComponent.
    /// </summary>
    [Route("/Settings/PaymentMethod")]
    public class PaymentMethod : BaseGridComponent<PaymentMethodModel>
    {
        [Parameter]
        public int idType { get; set; }
        private bool IsVisible { get; set; }
        private PaymentMethodModel paymentMethodModel { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Base initialization runs first, before this page sets its own breadcrumb and
            // endpoint.
            await base.OnInitializedAsync();
            BreadcrumbService.SetBreadcrumbPath(new List<Models.BreadcrumbPages>
            {
              new Models.BreadcrumbPages()
              {
                  Name = Local["Breadcrumb_PaymentMethods"],
                  Uri = "/Settings/PaymentMethod"
              }
            });
            // Plain concatenation with no separator, so BasePath must end with a slash: a BasePath
            // of "/b2b/" gives "/b2b/api/PaymentMethod".
            ApiUrl = Configuration["BasePath"] + "api/PaymentMethod";
        }
        /// <summary>
        /// Only the toolbar item with Id "Add" has an effect here: it clears IsVisible, and the
        /// details column binds its Visible to !IsVisible, so that column is shown when the columns
        /// are next built.
        /// </summary>
        public void ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "Add")
            {
                IsVisible = false;
            }
        }

        /// <summary>
        /// Sequence numbers only need to be unique and stable within each builder, because Blazor's
        /// diffing matches frames by call site. Gaps such as 6 to 8 or 25 to 140 do no harm, but a
        /// number must not be reused for a different call site within the same builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, Local["PaymentMethod_PayMethods"].Value);
            builder.CloseElement();
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "card-text");
            builder.AddContent(10, Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-content");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card-body");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "table-response");

            // The toolbar's Add, Edit and Delete items act through the edit settings declared in
            // BuildGridContent.
            builder.OpenComponent<SfGrid<PaymentMethodModel>>(18);
            builder.AddAttribute(19, "ID", "Grid");
            builder.AddAttribute(20, "AllowPaging", true);
            builder.AddAttribute(21, "AllowFiltering", true);
            builder.AddAttribute(22, "AllowSorting", true);
            builder.AddAttribute(23, "Toolbar", new List<string>() { "Add", "Edit", "Delete" });
            builder.AddAttribute(24, "Width", "100%");
            builder.AddAttribute(25, "ChildContent", new RenderFragment(BuildGridContent));
            // Stores the rendered grid instance in the inherited Grid member; it is only assigned
            // once the grid has rendered.
            builder.AddComponentReferenceCapture(140, value => Grid = (SfGrid<PaymentMethodModel>)value);
            builder.CloseComponent();

            // Closes, innermost first, table-response, card-body, card-content and the outer card;
            // these four closes must match the four opens above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Page-level CSS for the ulstyle and list classes, emitted after the card as raw
            // markup.
            builder.AddMarkupContent(142, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
        }

        /// <summary>
        /// Configuration children of the grid: edit, filter and page settings, the data source and
        /// the column set, all passed as the grid's ChildContent instead of as attributes.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(26);
            builder.AddAttribute(27, "AllowAdding", true);
            builder.AddAttribute(28, "AllowEditing", true);
            builder.AddAttribute(29, "ShowDeleteConfirmDialog", true);
            builder.AddAttribute(30, "AllowDeleting", true);
            // Dialog mode makes Add and Edit open a popup form built from each column's edit type
            // or EditTemplate.
            builder.AddAttribute(31, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(33);
            // Filter type and page sizes come from inherited defaults, so every grid page built on
            // the same base shares them.
            builder.AddAttribute(34, "Type", DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(36);
            builder.AddAttribute(37, "PageSizes", DefaultPageSizes);
            builder.AddAttribute(38, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            // Binds the grid to ApiUrl through the OData v4 adaptor, so paging, filtering, sorting
            // and the add, edit and delete actions become OData requests that carry HeaderData as
            // request headers; the instance is stored in dm.
            builder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(40);
            builder.AddAttribute(41, "Headers", HeaderData);
            builder.AddAttribute(42, "Url", ApiUrl);
            builder.AddAttribute(43, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
            builder.AddComponentReferenceCapture(44, value => dm = (Syncfusion.Blazor.Data.SfDataManager)value);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(46);
            builder.AddAttribute(47, "ChildContent", new RenderFragment(BuildGridColumns));
            builder.CloseComponent();
        }

        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            // Uid is the primary key the grid uses to match rows for editing and deleting. It
            // stays hidden but required, and DetailsTemplate puts it into the details link.
            builder.OpenComponent<GridColumn>(48);
            builder.AddAttribute(49, "Field", "Uid");
            builder.AddAttribute(50, "HeaderText", "Uid");
            builder.AddAttribute(51, "IsPrimaryKey", true);
            builder.AddAttribute(52, "Visible", false);
            builder.AddAttribute(53, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(54, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(56);
            builder.AddAttribute(57, "Field", "Name");
            builder.AddAttribute(58, "HeaderText", Local["PaymentMethod_Name"].Value);
            builder.AddAttribute(59, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(60, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(62);
            builder.AddAttribute(63, "Field", "Description");
            builder.AddAttribute(64, "HeaderText", Local["PaymentMethod_Description"].Value);
            builder.AddAttribute(65, "Width", "30");
            builder.CloseComponent();

            // This column has no Field, so its cell comes only from ProcessorTemplate and its
            // dialog input only from ProcessorEditTemplate, which writes ExternalPaymentProcessor
            // directly.
            builder.OpenComponent<GridColumn>(67);
            builder.AddAttribute(68, "HeaderText", Local["PaymentMethod_ExternalPaymentProcessor"].Value);
            builder.AddAttribute(69, "Width", "30");
            builder.AddAttribute(70, "Template", new RenderFragment<object>(ProcessorTemplate));
            builder.AddAttribute(79, "EditTemplate", new RenderFragment<object>(ProcessorEditTemplate));
            builder.CloseComponent();

            // Numeric editor, so the dialog accepts only numbers for Order.
            builder.OpenComponent<GridColumn>(92);
            builder.AddAttribute(93, "Field", "Order");
            builder.AddAttribute(94, "HeaderText", Local["PaymentMethod_Order"].Value);
            builder.AddAttribute(95, "EditType", EditType.NumericEdit);
            builder.AddAttribute(96, "Width", "15");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(98);
            builder.AddAttribute(99, "Field", "isActive");
            builder.AddAttribute(100, "HeaderText", Local["PaymentMethod_IsActive"].Value);
            builder.AddAttribute(101, "DisplayAsCheckBox", true);
            builder.AddAttribute(102, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(103, "EditType", EditType.BooleanEdit);
            builder.AddAttribute(104, "Width", "15");
            builder.CloseComponent();

            // The details column is shown while IsVisible is false. AllowAdding and AllowEditing
            // are false, so it offers no input in the add or edit dialog.
            builder.OpenComponent<GridColumn>(106);
            builder.AddAttribute(107, "HeaderText", Local["PaymentMethod_PaymentDetails"].Value);
            builder.AddAttribute(108, "TextAlign", TextAlign.Right);
            builder.AddAttribute(109, "Width", "15");
            builder.AddAttribute(110, "AllowAdding", false);
            builder.AddAttribute(111, "AllowEditing", false);
            builder.AddAttribute(112, "Visible", !IsVisible);
            builder.AddAttribute(113, "Template", new RenderFragment<object>(DetailsTemplate));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(119);
            builder.AddAttribute(120, "Field", "DiscountValue");
            // N2 shows two decimals in the current culture, so 7.5 displays as 7.50.
            builder.AddAttribute(121, "Format", "N2");
            builder.AddAttribute(122, "HeaderText", Local["PaymentMethod_DiscountValue"].Value);
            builder.AddAttribute(123, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(125);
            builder.AddAttribute(126, "Field", "ShowForClient");
            builder.AddAttribute(127, "HeaderText", Local["PaymentMethod_ShowForClient"].Value);
            builder.AddAttribute(128, "DisplayAsCheckBox", true);
            builder.AddAttribute(129, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(130, "EditType", EditType.BooleanEdit);
            builder.AddAttribute(131, "Width", "15");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(133);
            builder.AddAttribute(134, "Field", "ShowForPerson");
            builder.AddAttribute(135, "HeaderText", Local["PaymentMethod_ShowForPerson"].Value);
            builder.AddAttribute(136, "DisplayAsCheckBox", true);
            builder.AddAttribute(137, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(138, "EditType", EditType.BooleanEdit);
            builder.AddAttribute(139, "Width", "15");
            builder.CloseComponent();
        }

        /// <summary>
        /// Maps the stored processor code to a localized label. "0", "8", "PAYPAL" and "BANKART"
        /// each render one span; any other value, including null, matches no case and leaves the
        /// cell empty. The comparison is an exact, case-sensitive string match.
        /// </summary>
        private RenderFragment ProcessorTemplate(object context) => builder =>
        {
            var item = context as PaymentMethodModel;
            switch (item.ExternalPaymentProcessor)
            {
                case "0":
                    builder.OpenElement(71, "span");
                    builder.AddContent(72, Local["PaymentMethod_NoProcessor"].Value);
                    builder.CloseElement();
                    break;
                case "8":
                    builder.OpenElement(73, "span");
                    builder.AddContent(74, Local["PaymentMethod_IntesaBank"].Value);
                    builder.CloseElement();
                    break;
                case "PAYPAL":
                    builder.OpenElement(75, "span");
                    builder.AddContent(76, Local["PaymentMethod_PayPalPayment"].Value);
                    builder.CloseElement();
                    break;
                case "BANKART":
                    builder.OpenElement(77, "span");
                    builder.AddContent(78, Local["PaymentMethod_BankArtSlovenia"].Value);
                    builder.CloseElement();
                    break;
            }
        };

        /// <summary>
        /// Dialog editor for the processor code: a dropdown over externalProcesors whose ID becomes
        /// the value. ValueChanged writes the chosen ID straight into the row being edited.
        /// ValueExpression names the bound property, and together with Value and ValueChanged it
        /// forms the component's two-way binding.
        /// </summary>
        private RenderFragment ProcessorEditTemplate(object context) => builder =>
        {
            var item = context as PaymentMethodModel;
            Expression<Func<string>> valueExpression = () => item.ExternalPaymentProcessor;
            builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<string, ExternalProcesor>>(80);
            builder.AddAttribute(81, "DataSource", externalProcesors);
            builder.AddAttribute(82, "Placeholder", "ExternalPaymentProcessor");
            builder.AddAttribute(83, "FloatLabelType", Syncfusion.Blazor.Inputs.FloatLabelType.Always);
            builder.AddAttribute(84, "Value", item.ExternalPaymentProcessor);
            builder.AddAttribute(85, "ValueChanged", EventCallback.Factory.Create<string>(this, value => item.ExternalPaymentProcessor = value));
            builder.AddAttribute(86, "ValueExpression", valueExpression);
            builder.AddAttribute(87, "ChildContent", new RenderFragment(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(88);
                // "ID" and "Text" name properties of ExternalProcesor, so renaming those
                // properties requires changing these strings too.
                fieldsBuilder.AddAttribute(89, "Value", "ID");
                fieldsBuilder.AddAttribute(90, "Text", "Text");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Renders a NavLink whose href appends the row's Uid, as a string, as the last path
        /// segment of /Settings/PaymentMethodDetails/.
        /// </summary>
        private RenderFragment DetailsTemplate(object context) => builder =>
        {
            var item = context as PaymentMethodModel;
            builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(114);
            builder.AddAttribute(115, "href", "/Settings/PaymentMethodDetails/" + item.Uid.ToString());
            builder.AddAttribute(116, "ChildContent", new RenderFragment(linkBuilder =>
            {
                // The link's only content is an icon element, with no text.
                linkBuilder.AddMarkupContent(117, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-show\" style=\"color: black;\"></i>");
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Resolves every PaymentMethod_* and Breadcrumb_* key used above; a key without a resource
        /// comes back from IStringLocalizer as the key itself.
        /// </summary>
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        /// <summary>
        /// Read only for BasePath, which prefixes ApiUrl.
        /// </summary>
        [Inject]
        private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Dropdown options. Each ID must stay identical to a case label in ProcessorTemplate, or a
        /// saved code renders as an empty cell. Text is what the dropdown lists for each option.
        /// </summary>
        private List<ExternalProcesor> externalProcesors = new List<ExternalProcesor>()
        {
            new ExternalProcesor(){ID="0",Text="PaymentMethod_NoProcessor"},
            new ExternalProcesor(){ID="8",Text="PaymentMethod_IntesaBank"},
            new ExternalProcesor(){ID="PAYPAL",Text="PaymentMethod_PayPalPayment"},
            new ExternalProcesor(){ID="BANKART",Text="PaymentMethod_BankArtSlovenia"}
        };

        /// <summary>
        /// Option shape for the processor dropdown: ID is the stored code and Text is the listed
        /// label.
        /// </summary>
        public class ExternalProcesor
        {
            public string ID { get; set; }
            public string Text { get; set; }
        }
    }
}
