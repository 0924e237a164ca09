/*
 * Renders the shipping-method settings page as a card holding a Syncfusion grid whose rows are
 * read from and written to an OData v4 endpoint. OnInitializedAsync runs first: it lets the base
 * grid component initialize, sets the breadcrumb, and builds ApiUrl from the BasePath
 * configuration value. BuildRenderTree then passes that URL to the grid's data manager, together
 * with the headers and the filter and paging defaults inherited from BaseGridComponent. Rows are
 * added, edited and deleted in a dialog opened from the grid toolbar, and each row links to its
 * details page by Uid.
 */
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using B2BAdmin50.Models;
using B2BAdmin50.Components;
using B2BAdmin.ViewModels;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;
using B2BAdmin50.Helpers;
using Microsoft.Extensions.Configuration;


namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The same path is also used as the breadcrumb Uri in OnInitializedAsync, so changing the
    /// route means changing both.
    /// </summary>
    [Route("/Settings/ShippingMethod")]
    public class ShippingMethod : BaseGridComponent<ShippingMethodModel>
    {
        /// <summary>
        /// Receives the rendered grid instance through the reference capture at the end of
        /// BuildRenderTree; it stays null until the first render has completed.
        /// </summary>
        private SfGrid<ShippingMethodModel> cna;

        [Parameter]
        public int idType { get; set; }
        [Inject] IStringLocalizer<Localization.Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// The base initialization is awaited before ApiUrl is set, so anything the base class
        /// prepares during initialization is already in place when the URL is assigned.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Replaces the breadcrumb trail with a single entry for this page, whose label comes
            // from the localizer.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() { new BreadcrumbPages() { Name = Local["Breadcrumb_ShippingMethods"], Uri = "/Settings/ShippingMethod" } });
            // Plain string concatenation adds no separator, so BasePath must end with a slash; a
            // base ending in "/" gives that base followed by api/ShippingMethod, while a base
            // without one runs the two segments together.
            ApiUrl = Configuration["BasePath"] + "api/ShippingMethod";
        }

        /// <summary>
        /// The integer passed to each builder call is a sequence number that Blazor uses to match
        /// frames between renders; each number is tied to its source position, and each nested
        /// RenderFragment lambda writes through its own builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outer card element; it is closed by the last of the four CloseElement calls after
            // the grid.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, (string)Local["ShippingMethod_ShippMethod"]);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n        ");
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "card-text");
            builder.AddContent(10, (string)Local[""]);
            builder.CloseElement();
            // This call closes the card-header div; the preceding one closes the paragraph.
            builder.CloseElement();

            builder.AddMarkupContent(11, "\n    ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-content");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card-body");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "table-response");

            // The grid's settings, data source and columns are all supplied as child components
            // inside the ChildContent fragment below.
            builder.OpenComponent<SfGrid<ShippingMethodModel>>(18);
            builder.AddAttribute(19, "ID", "Grid");
            builder.AddAttribute(20, "AllowPaging", true);
            builder.AddAttribute(21, "AllowFiltering", true);
            builder.AddAttribute(22, "AllowSorting", true);
            // Toolbar items named Add, Edit and Delete map to the grid's built-in actions, and
            // those actions only work because the edit settings below allow adding, editing and
            // deleting.
            builder.AddAttribute(23, "Toolbar", (object)new List<string> { "Add", "Edit", "Delete" });
            builder.AddAttribute(24, "Width", "100%");
            builder.AddAttribute(25, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridEditSettings>(26);
                gridBuilder.AddAttribute(27, "AllowAdding", true);
                gridBuilder.AddAttribute(28, "AllowEditing", true);
                gridBuilder.AddAttribute(29, "ShowDeleteConfirmDialog", true);
                gridBuilder.AddAttribute(30, "AllowDeleting", true);
                // Dialog mode edits a row in a popup form rather than inline, and
                // ShowDeleteConfirmDialog makes deletions ask for confirmation first.
                gridBuilder.AddAttribute(31, "Mode", (object)EditMode.Dialog);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(32, "\n                    ");

                gridBuilder.OpenComponent<GridFilterSettings>(33);
                gridBuilder.AddAttribute(34, "Type", (object)DefaultFilterMenu);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(35, "\n                    ");

                gridBuilder.OpenComponent<GridPageSettings>(36);
                gridBuilder.AddAttribute(37, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(38, "PageSize", (object)DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(39, "\n                    ");

                // With the ODataV4Adaptor, paging, filtering, sorting and CRUD operations are sent
                // as OData v4 requests to ApiUrl, and HeaderData is attached to each request.
                gridBuilder.OpenComponent<SfDataManager>(40);
                gridBuilder.AddAttribute(41, "Headers", (object)HeaderData);
                gridBuilder.AddAttribute(42, "Url", ApiUrl);
                gridBuilder.AddAttribute(43, "Adaptor", (object)Adaptors.ODataV4Adaptor);
                // Stores the data manager instance in the inherited dm field when it renders.
                gridBuilder.AddComponentReferenceCapture(44, value => dm = (SfDataManager)value);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(45, "\n                    ");

                gridBuilder.OpenComponent<GridColumns>(46);
                gridBuilder.AddAttribute(47, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // Uid is the primary key that the grid uses to identify rows for edit and
                    // delete requests; it is hidden, yet still marked required.
                    columnsBuilder.OpenComponent<GridColumn>(48);
                    columnsBuilder.AddAttribute(49, "Field", "Uid");
                    columnsBuilder.AddAttribute(50, "HeaderText", "Uid");
                    columnsBuilder.AddAttribute(51, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(52, "Visible", false);
                    columnsBuilder.AddAttribute(53, "ValidationRules", (object)new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(54, "TextAlign", (object)TextAlign.Right);
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(55, "\n                        ");

                    // Field names must match ShippingMethodModel property names, because the grid
                    // binds each column by name.
                    columnsBuilder.OpenComponent<GridColumn>(56);
                    columnsBuilder.AddAttribute(57, "Field", "Name");
                    columnsBuilder.AddAttribute(58, "HeaderText", (string)Local["ShippingMethod_Name"]);
                    columnsBuilder.AddAttribute(59, "ValidationRules", (object)new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(60, "Width", "30");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(61, "\n                        ");

                    columnsBuilder.OpenComponent<GridColumn>(62);
                    columnsBuilder.AddAttribute(63, "Field", "Description");
                    columnsBuilder.AddAttribute(64, "HeaderText", (string)Local["ShippingMethod_Description"]);
                    columnsBuilder.AddAttribute(65, "Width", "30");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(66, "\n                        ");

                    // Shown as a checkbox in the grid and edited with a boolean editor in the
                    // dialog.
                    columnsBuilder.OpenComponent<GridColumn>(67);
                    columnsBuilder.AddAttribute(68, "Field", "NeedsPayment");
                    columnsBuilder.AddAttribute(69, "HeaderText", (string)Local["ShippingMethod_NeedsPayment"]);
                    columnsBuilder.AddAttribute(70, "DisplayAsCheckBox", true);
                    columnsBuilder.AddAttribute(71, "ValidationRules", (object)new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(72, "EditType", (object)EditType.BooleanEdit);
                    columnsBuilder.AddAttribute(73, "Width", "15");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(74, "\n                        ");

                    // NumericEdit limits this column to numeric input in the edit dialog.
                    columnsBuilder.OpenComponent<GridColumn>(75);
                    columnsBuilder.AddAttribute(76, "Field", "Order");
                    columnsBuilder.AddAttribute(77, "HeaderText", (string)Local["ShippingMethod_Order"]);
                    columnsBuilder.AddAttribute(78, "ValidationRules", (object)new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(79, "EditType", (object)EditType.NumericEdit);
                    columnsBuilder.AddAttribute(80, "Width", "15");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(81, "\n                        ");

                    columnsBuilder.OpenComponent<GridColumn>(82);
                    // The field is bound by this exact lowercase spelling, so it must match the
                    // model property as written.
                    columnsBuilder.AddAttribute(83, "Field", "isActive");
                    columnsBuilder.AddAttribute(84, "HeaderText", (string)Local["ShippingMethod_IsActive"]);
                    columnsBuilder.AddAttribute(85, "DisplayAsCheckBox", true);
                    columnsBuilder.AddAttribute(86, "ValidationRules", (object)new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(87, "EditType", (object)EditType.BooleanEdit);
                    columnsBuilder.AddAttribute(88, "Width", "15");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(89, "\n                        ");

                    // This column has no Field and shows only a per-row link; because adding and
                    // editing are disabled and the edit template is empty, it contributes nothing
                    // to the dialog form.
                    columnsBuilder.OpenComponent<GridColumn>(90);
                    columnsBuilder.AddAttribute(91, "HeaderText", "");
                    columnsBuilder.AddAttribute(92, "TextAlign", (object)TextAlign.Right);
                    columnsBuilder.AddAttribute(93, "Width", "20");
                    columnsBuilder.AddAttribute(94, "AllowAdding", false);
                    columnsBuilder.AddAttribute(95, "AllowEditing", false);
                    columnsBuilder.AddAttribute(96, "EditTemplate", (RenderFragment<object>)(context => editBuilder => { }));
                    // The template receives each row as an object and casts it with as; it relies
                    // on every row being a ShippingMethodModel, since the Uid is read without a
                    // null check.
                    columnsBuilder.AddAttribute(97, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        var shippingMethod = context as ShippingMethodModel;
                        templateBuilder.OpenComponent<NavLink>(98);
                        // The details URL is built from the row's key, so for a row whose Uid is
                        // 42 the link points to /Settings/ShippingMethodDetails/42.
                        templateBuilder.AddAttribute(99, "href", "/Settings/ShippingMethodDetails/" + shippingMethod.Uid.ToString());
                        templateBuilder.AddAttribute(100, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            linkBuilder.AddMarkupContent(101, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-show\" style=\"color: black;\"></i>");
                        }));
                        templateBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Captures the grid instance into cna each time the grid component is rendered.
            builder.AddComponentReferenceCapture(102, value => cna = (SfGrid<ShippingMethodModel>)value);
            builder.CloseComponent();

            // These four calls close, from innermost outward, the table-response, card-body,
            // card-content and card divs.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(103, "\n");
            // Emitted as raw markup after the card, so these rules apply to any element on the
            // page that uses the ulstyle or list classes.
            builder.AddMarkupContent(104, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
        }
    }
}
