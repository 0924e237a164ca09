/*
 * Third wizard step, where the user chooses which products a new discount covers. There are three
 * ways to choose: an expandable product selector panel, an Excel upload in a modal dialog, or a
 * switch that applies the discount to all products. Chosen items collect in Model.ProductList,
 * which is shown in a paged grid where each row has a remove button. After each change to the list
 * or the switch, RefreshCanWizardContinue recomputes the cascading wizard's CanContinue flag and
 * the warning text. This needs Model and wizard to be set before initialization runs.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components.Discounts.Wizard;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.Discounts.Wizard
{
    /// <summary>
    /// The render tree is built by hand, so markup and handlers are wired directly through
    /// RenderTreeBuilder calls.
    /// </summary>
    public class NewDiscountStepThree : ComponentBase
    {
        /// <summary>
        /// Captured during rendering. The selector is always in the tree, and only its style
        /// toggles, so the reference is set once the first render completes.
        /// </summary>
        private ProductSelectorExpandable productSelector;
        /// <summary>
        /// Refresh is called on it after removals and after the selector panel closes, so the grid
        /// redraws from Model.ProductList.
        /// </summary>
        private SfGrid<SalesItem> Grid;
        /// <summary>
        /// Set in OnInitializedAsync from the configured base path.
        /// </summary>
        private string ApiSalesItemUrl;

        /// <summary>
        /// Supplied by the enclosing wizard. This step writes CanContinue on it to gate moving to
        /// the next step.
        /// </summary>
        [CascadingParameter]
        protected internal B2BAdmin50.Components.Wizard wizard { get; set; }
        /// <summary>
        /// Captured inside the upload dialog content. It is only set after that dialog content has
        /// rendered.
        /// </summary>
        private ExcelDataUploader ExcelUploader { get; set; }


        /// <summary>
        /// Shared with the wizard. ProductList and SelectAllProducts are read and mutated here, and
        /// the same list instance is handed to the selector and the grid.
        /// </summary>
        [Parameter]
        public CreateDiscountWizardModel Model { get; set; }

        private bool IsDialogProductsVisible { get; set; }
        /// <summary>
        /// Bound two-way to the upload dialog through Visible and VisibleChanged.
        /// </summary>
        private bool IsDialogUploadVisible { get; set; }

        /// <summary>
        /// Built by joining the base path and a relative route.
        /// </summary>
        private string UploadUri { get; set; }
        private string DeleteUri { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals so the diff can match frames between renders.
        /// Renumbering or reusing them would make the renderer mismatch elements.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenProductsDialog));
            builder.AddAttribute(4, "class", "btn btn-primary btn-sm");
            builder.AddContent(5, "Odaberi proizvode");
            builder.CloseElement();
            builder.AddMarkupContent(6, "\n    ");

            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenUploadDialog));
            builder.AddAttribute(9, "class", "btn btn-primary btn-sm");
            builder.AddContent(10, "Upload datoteke");
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n\n    ");

            builder.AddMarkupContent(12, "<label for=\"firstName3\">\n        Primeni na svim proizvodima\n        <a role=\"button\" data-toggle=\"tooltip\" data-placement=\"top\" title data-original-title=\"If checked, this discount can be used with other ones simultaneously. Please note that this feature works only for discounts with the same discount type. Right now, discounts with distinct types are already cumulative.\"><i class=\"bx bxs-info-circle\"></i></a></label>\n\n    <br>\n\n    ");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "custom-control custom-switch custom-control-inline mt-50");
            builder.OpenElement(15, "input");
            builder.AddAttribute(16, "type", "checkbox");
            builder.AddAttribute(17, "class", "custom-control-input");
            builder.AddAttribute(18, "id", "customSwitch1");
            // FormatValue renders the bool for the checked attribute. CreateBinder writes the
            // browser value back into Model.SelectAllProducts. SetUpdatesAttributeName tells the
            // renderer that the browser changes "checked" itself.
            builder.AddAttribute(19, "checked", BindConverter.FormatValue(Model.SelectAllProducts));
            // If the model raises PropertyChanged for this assignment, ViewModelPropertyChanged
            // re-evaluates whether the wizard may continue.
            builder.AddAttribute(20, "onchange", EventCallback.Factory.CreateBinder(this, new Action<bool>(value => Model.SelectAllProducts = value), Model.SelectAllProducts));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n        <label class=\"custom-control-label mr-1\" for=\"customSwitch1\"></label>\n\n        ");
            builder.OpenElement(22, "span");
            // Empty while the step is valid, otherwise it holds the warning set by
            // RefreshCanWizardContinue.
            builder.AddContent(23, NoProductsMessage);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(24, "\n\n<div class=\"row\"></div>\n\n");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "row");

            builder.OpenComponent<SfDialog>(27);
            builder.AddAttribute(28, "Width", "900px");
            builder.AddAttribute(29, "IsModal", true);
            builder.AddAttribute(30, "Visible", IsDialogUploadVisible);
            // Keeps IsDialogUploadVisible in sync when the dialog closes itself, so the next
            // OpenUploadDialog call actually changes the value.
            builder.AddAttribute(31, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsDialogUploadVisible = value));
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(33);
                dialogBuilder.AddAttribute(34, "Content", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenElement(35, "div");
                    contentBuilder.AddAttribute(36, "class", "card");

                    contentBuilder.OpenElement(37, "div");
                    contentBuilder.AddAttribute(38, "class", "card-header");
                    contentBuilder.AddMarkupContent(39, "<h4 class=\"card-title\">Upload excel datoteke</h4>\n                        ");
                    contentBuilder.OpenElement(40, "button");
                    contentBuilder.AddAttribute(41, "type", "button");
                    contentBuilder.AddAttribute(42, "class", "close");
                    // The header close button hides the panel and dialog and calls Reset on the
                    // uploader.
                    contentBuilder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOverlayclick));
                    contentBuilder.AddMarkupContent(44, "<span>×</span>");
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                    contentBuilder.AddMarkupContent(45, "\n\n                    ");

                    contentBuilder.OpenElement(46, "div");
                    contentBuilder.AddAttribute(47, "class", "card-content");
                    contentBuilder.OpenElement(48, "div");
                    contentBuilder.AddAttribute(49, "class", "card-body");
                    contentBuilder.OpenElement(50, "div");
                    contentBuilder.AddAttribute(51, "class", "table-response");
                    contentBuilder.OpenComponent<ExcelDataUploader>(52);
                    contentBuilder.AddAttribute(53, "UploadUri", UploadUri);
                    contentBuilder.AddAttribute(54, "DeleteUri", DeleteUri);
                    // Matched items returned by the upload are merged into the product list in
                    // OnFileUploaded.
                    contentBuilder.AddAttribute(55, "UploadFinished", EventCallback.Factory.Create<FileUploadResult>(this, OnFileUploaded));
                    contentBuilder.AddComponentReferenceCapture(56, value => ExcelUploader = (ExcelDataUploader)value);
                    contentBuilder.CloseComponent();
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();
                    contentBuilder.CloseElement();

                    contentBuilder.CloseElement();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(57, "\n\n    ");

            builder.OpenElement(58, "div");
            // The selector panel is hidden by style instead of being removed from the tree, so the
            // component and its captured reference survive between openings.
            builder.AddAttribute(59, "style", ShowHideProductSelectorStyle);
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "card");
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "card-content");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "card-body");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "table-response");
            builder.OpenComponent<ProductSelectorExpandable>(68);
            // Passes the same list instance the grid shows, so additions made through the selector
            // land in Model.ProductList.
            builder.AddAttribute(69, "salesItems", Model.ProductList);
            builder.AddAttribute(70, "ItemAdded", EventCallback.Factory.Create<SalesItem>(this, OnItemAdded));
            builder.AddAttribute(71, "ItemRemoved", EventCallback.Factory.Create<SalesItem>(this, OnItemRemoved));
            builder.AddComponentReferenceCapture(72, value => productSelector = (ProductSelectorExpandable)value);
            builder.CloseComponent();
            builder.AddMarkupContent(73, "\n\n                        ");
            builder.OpenElement(74, "button");
            builder.AddAttribute(75, "class", "btn btn-primary btn-sm");
            builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddItemsClick));
            builder.AddContent(77, "Dodaj proizvode");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(78, "\n\n\n    ");

            builder.OpenComponent<SfGrid<SalesItem>>(79);
            builder.AddAttribute(80, "ID", "gridSelectedItems");
            // The grid reads Model.ProductList directly, and the list itself is mutated elsewhere
            // in this step.
            builder.AddAttribute(81, "DataSource", (IEnumerable<SalesItem>)Model.ProductList);
            builder.AddAttribute(82, "AllowPaging", true);
            builder.AddAttribute(83, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridColumns>(84);
                gridBuilder.AddAttribute(85, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(86);
                    // uid is the hidden primary key, the same key used for duplicate checks when
                    // adding items.
                    columnsBuilder.AddAttribute(87, "Field", "uid");
                    columnsBuilder.AddAttribute(88, "HeaderText", "SalesItemId");
                    columnsBuilder.AddAttribute(89, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(90, "Visible", false);
                    columnsBuilder.AddAttribute(91, "Width", "10");
                    columnsBuilder.AddAttribute(92, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(93, "TextAlign", TextAlign.Right);
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(94, "\n            ");

                    columnsBuilder.OpenComponent<GridColumn>(95);
                    columnsBuilder.AddAttribute(96, "Field", "name");
                    columnsBuilder.AddAttribute(97, "HeaderText", "Artikl");
                    columnsBuilder.AddAttribute(98, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(99, "Width", "50");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(100, "\n            ");

                    columnsBuilder.OpenComponent<GridColumn>(101);
                    columnsBuilder.AddAttribute(102, "Field", "identifier");
                    columnsBuilder.AddAttribute(103, "HeaderText", "Šifra");
                    columnsBuilder.AddAttribute(104, "ValidationRules", new ValidationRules { Required = false });
                    columnsBuilder.AddAttribute(105, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(106, "\n            ");

                    columnsBuilder.OpenComponent<GridColumn>(107);
                    columnsBuilder.AddAttribute(108, "Field", "default_group_name");
                    columnsBuilder.AddAttribute(109, "HeaderText", "Grupa");
                    columnsBuilder.AddAttribute(110, "ValidationRules", new ValidationRules { Required = false });
                    columnsBuilder.AddAttribute(111, "Width", "20");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(112, "\n\n            ");

                    columnsBuilder.OpenComponent<GridColumn>(113);
                    columnsBuilder.AddAttribute(114, "HeaderText", "Produzi");
                    columnsBuilder.AddAttribute(115, "Width", "10");
                    // Row template. The context object is cast to SalesItem, and the lambda
                    // captures that row's item, so each button removes only its own row.
                    columnsBuilder.AddAttribute(116, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        SalesItem salesItem = context as SalesItem;
                        templateBuilder.OpenElement(117, "div");
                        templateBuilder.AddAttribute(118, "class", "btn btn-primary btn-sm");
                        templateBuilder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnRemoveSalesItem(salesItem)));
                        templateBuilder.AddContent(120, "Obrisi");
                        templateBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(121, value => Grid = (SfGrid<SalesItem>)value);
            builder.CloseComponent();

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // The parts are joined with no separator added, so BasePath must already end with one.
            ApiSalesItemUrl = Configuration["BasePath"] + "api/salesitem";
            UploadUri = Configuration["BasePath"] + "api/UploadData";

            // Evaluated once at start, so a list or flag already filled from earlier visits
            // enables Continue straight away. This call dereferences Model and wizard before the
            // null check below.
            RefreshCanWizardContinue();
            // Subscribed so that toggling the switch re-runs the continue check. List changes
            // instead call RefreshCanWizardContinue explicitly.
            if (Model != null)
            {
                ((INotifyPropertyChanged)Model).PropertyChanged += ViewModelPropertyChanged;
            }
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this property matters here, and other property changes are ignored.
            if (e.PropertyName == "SelectAllProducts")
            {
                RefreshCanWizardContinue();
            }
        }

        private void RefreshCanWizardContinue()
        {
            // For example, switch off with 0 items gives false and sets the warning, while switch
            // off with 1 item or switch on with 0 items gives true and clears it.
            bool canContinue = Model.SelectAllProducts || Model.ProductList.Count > 0;
            wizard.CanContinue = canContinue;
            if (canContinue)
                NoProductsMessage = "";
            else        
                NoProductsMessage = "Potrebno je unijeti proizvode";
        }

        /// <summary>
        /// Makes the selector panel visible by switching its visibility style.
        /// </summary>
        private void ShowProductSelector()
        {
            ShowHideProductSelectorStyle = "display:table;visibility:visible;";
            IsDialogProductsVisible = true;

        }
        /// <summary>
        /// Collapses the selector panel and also closes the upload dialog.
        /// </summary>
        private void HideProductSelector()
        {
            ShowHideProductSelectorStyle = "display:table;visibility:collapse;";
            IsDialogUploadVisible = false;
        }
        private string ShowHideProductSelectorStyle = "display:table;visibility:collapse;";

        private void OpenProductsDialog()
        {
            
            // With "all products" switched on, the button does nothing, since no individual choice
            // is needed.
            if(!Model.SelectAllProducts)
            {
                ShowProductSelector();
                // Safe to dereference here because a click can only happen after a render, which
                // has captured the selector.
                productSelector.Refresh();
            }
        }

        private void OpenUploadDialog()
        {
            IsDialogUploadVisible = true;
        }

        /// <summary>
        /// Called from the upload dialog's close button.
        /// </summary>
        private void OnOverlayclick(MouseEventArgs arg)
        {
            HideProductSelector();
            ExcelUploader.Reset();
        }

        private void OnItemAdded(SalesItem item)
        {
            // Deduplicates by uid. Adding an item whose uid is already listed leaves the list
            // unchanged but still re-evaluates.
            if(!Model.ProductList.Any(x => x.uid == item.uid))
                Model.ProductList.Add(item);

            RefreshCanWizardContinue();
        }

        private void OnItemRemoved(SalesItem item)
        {
            // When no listed item shares the uid, nothing is removed. Otherwise Remove is called
            // with the given instance.
            if (Model.ProductList.Any(x => x.uid == item.uid))
                Model.ProductList.Remove(item);

            RefreshCanWizardContinue();
        }

        [Inject]
        private Blazored.LocalStorage.ILocalStorageService localStore { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }

        public List<SalesItem> selectedItems = new List<SalesItem>();

        /// <summary>
        /// Starts empty, and RefreshCanWizardContinue fills it when the step is not yet valid.
        /// </summary>
        private string? NoProductsMessage { get; set; } = "";

        /// <summary>
        /// Hides the panel with display:none, which differs from the collapse style used by
        /// HideProductSelector. The grid is then refreshed to show items added through the
        /// selector.
        /// </summary>
        private void OnAddItemsClick()
        {
            IsDialogProductsVisible = false;
            ShowHideProductSelectorStyle = "display:none";
            Grid.Refresh();
        }

        /// <summary>
        /// Removing the last item while the switch is off turns CanContinue back off and shows the
        /// warning.
        /// </summary>
        private void OnRemoveSalesItem(SalesItem item)
        {
            Model.ProductList.Remove(item);
            Grid.Refresh();
            RefreshCanWizardContinue();
        }

        private void OnFileUploaded(FileUploadResult result)
        {
            // ToList runs the uid filter over all found items before any are added. Two uploaded
            // items with the same new uid both pass and both get added. For example, if the list
            // holds uid 5 and the upload returns 5, 7 and 7, then both 7s are appended.
            result.foundItems
                .Where(x => Model.ProductList.Any(pl => pl.uid == x.uid) == false)
                .ToList()
                .ForEach(x => Model.ProductList.Add(x));

            // Re-evaluated so a successful upload can enable Continue without touching the switch.
            RefreshCanWizardContinue();
        }
    }
}
