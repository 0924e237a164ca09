/*
 * Renders the currency settings page as a card that holds a Syncfusion grid, which pages, filters,
 * sorts and edits currency records through an OData v4 endpoint built from the BasePath setting.
 * BuildRenderTree lays out the card and passes BuildGridContent to the grid as its child content;
 * that method adds the edit, paging and filter settings, the data manager and the columns from
 * BuildColumns. Deletion is coordinated through the DeleteConfirm flag. OnActionBegin cancels a
 * delete while the flag is false and shows Dialog, OkClick sets the flag and calls the delete
 * again, and OnActionComplete clears it and posts a separate delete request with a bearer token.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;

namespace B2BAdmin50.Pages
{
    [Route("/Settings/Currency")]
    public class Currency : BaseGridComponent<CurrencyModel>
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree once the grid has rendered, and null
        /// before that, so OkClick and ToolbarClick rely on a finished first render.
        /// </summary>
        private SfGrid<CurrencyModel> cna;
        private SfDialog Dialog;

        /// <summary>
        /// Sequence numbers are fixed literals for each source position so the renderer can diff
        /// one render against the next. The skipped values belong to the nested fragments, and each
        /// position must keep its own number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            // The title and the breadcrumb in OnInitializedAsync use the same
            // Breadcrumb_Currencies resource key, so changing that entry changes both.
            builder.AddContent(6, Local["Breadcrumb_Currencies"].Value);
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

            builder.OpenComponent<SfGrid<CurrencyModel>>(18);
            builder.AddAttribute(19, "ID", "Grid");
            builder.AddAttribute(20, "AllowPaging", true);
            builder.AddAttribute(21, "AllowFiltering", true);
            builder.AddAttribute(22, "AllowSorting", true);
            // These are built-in toolbar item names, which the grid maps to its own add, edit and
            // delete actions under the edit settings in BuildGridContent.
            builder.AddAttribute(23, "Toolbar", new List<string>() { "Add", "Edit", "Delete" });
            builder.AddAttribute(24, "Width", "100%");
            // The method group is converted to a RenderFragment, so the grid calls
            // BuildGridContent with its own builder when it renders its children.
            builder.AddAttribute(25, "ChildContent", (RenderFragment)BuildGridContent);
            // The capture runs only after the grid component exists, so cna is assigned once this
            // render has been applied.
            builder.AddComponentReferenceCapture(95, grid => cna = (SfGrid<CurrencyModel>)grid);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(97, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
        }

        /// <summary>
        /// Runs inside the grid's child content. The settings components register with the parent
        /// grid rather than producing visible markup.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(26);
            builder.AddAttribute(27, "AllowAdding", true);
            builder.AddAttribute(28, "AllowEditing", true);
            builder.AddAttribute(29, "ShowDeleteConfirmDialog", true);
            builder.AddAttribute(30, "AllowDeleting", true);
            // Adding and editing open a dialog form whose fields follow each column's EditType and
            // ValidationRules.
            builder.AddAttribute(31, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(33);
            // Page sizes, page size and filter type come from BaseGridComponent rather than being
            // set on this page.
            builder.AddAttribute(34, "PageSizes", DefaultPageSizes);
            builder.AddAttribute(35, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(37);
            builder.AddAttribute(38, "Type", DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(40);
            // HeaderData and ApiUrl are read each time this fragment renders. ApiUrl is assigned
            // in OnInitializedAsync.
            builder.AddAttribute(41, "Headers", HeaderData);
            builder.AddAttribute(42, "Url", ApiUrl);
            // The OData v4 adaptor turns the grid's paging, filtering, sorting and edits into
            // OData requests against ApiUrl.
            builder.AddAttribute(43, "Adaptor", Adaptors.ODataV4Adaptor);
            // Keeps the data manager instance in the public dm property.
            builder.AddComponentReferenceCapture(44, manager => dm = (SfDataManager)manager);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(46);
            builder.AddAttribute(47, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(48);
            // Uid is the hidden primary key. Grid edits and deletes find rows by it, and
            // OnActionComplete puts it into the delete URL.
            builder.AddAttribute(49, "Field", "Uid");
            builder.AddAttribute(50, "HeaderText", "Uid");
            builder.AddAttribute(51, "IsPrimaryKey", true);
            builder.AddAttribute(52, "Visible", false);
            builder.AddAttribute(53, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(54, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(56);
            builder.AddAttribute(57, "Field", "Name");
            builder.AddAttribute(58, "HeaderText", Local["Currency_Name"].Value);
            builder.AddAttribute(59, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(60, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(62);
            builder.AddAttribute(63, "Field", "Iso");
            builder.AddAttribute(64, "HeaderText", Local["Currency_Iso"].Value);
            builder.AddAttribute(65, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(66, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(68);
            builder.AddAttribute(69, "Field", "Format");
            builder.AddAttribute(70, "HeaderText", Local["Currency_Format"].Value);
            builder.AddAttribute(71, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(72, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(74);
            builder.AddAttribute(75, "Field", "Decimals");
            builder.AddAttribute(76, "HeaderText", Local["Currency_Decimals"].Value);
            builder.AddAttribute(77, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(78, "EditType", EditType.NumericEdit);
            builder.AddAttribute(79, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(81);
            // The field name must match the model member exactly, including its lowercase first
            // letter.
            builder.AddAttribute(82, "Field", "isDefault");
            builder.AddAttribute(83, "HeaderText", Local["Currency_Default"].Value);
            // Shown as a checkbox in the grid and edited with a boolean editor in the dialog.
            builder.AddAttribute(84, "DisplayAsCheckBox", true);
            builder.AddAttribute(85, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(86, "EditType", EditType.BooleanEdit);
            builder.AddAttribute(87, "Width", "15");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(89);
            builder.AddAttribute(90, "Field", "Order");
            // The header reuses the DOCUMENT_TYPE_ORDER resource key instead of a
            // currency-specific one.
            builder.AddAttribute(91, "HeaderText", Local["DOCUMENT_TYPE_ORDER"].Value);
            builder.AddAttribute(92, "ValidationRules", new ValidationRules() { Required = true });
            builder.AddAttribute(93, "EditType", EditType.NumericEdit);
            builder.AddAttribute(94, "Width", "30");
            builder.CloseComponent();
        }

        [Parameter]
        public int idType { get; set; }
        public SfDataManager dm { get; set; }

        private bool isVisible { get; set; }

        /// <summary>
        /// True only between OkClick and the next delete completion in OnActionComplete. While it
        /// is false, OnActionBegin cancels deletes.
        /// </summary>
        private bool DeleteConfirm { get; set; }

        public void ToolbarClick(ClickEventArgs args) {
            if (args.Item.Id == "Grid_excelexport")
            {
                this.cna.ExcelExport();
            }
        }

        /// <summary>
        /// Awaits the base initialisation first, then sets the breadcrumb and the grid endpoint.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages() { Name = Local["Breadcrumb_Currencies"], Uri = $"/Settings/Currency"},

            });
            // No separator is inserted, so BasePath must end with a slash: a BasePath of "/b2b/"
            // gives "/b2b/api/currency".
            ApiUrl = Configuration["BasePath"] + "api/currency";
        }
        
        /// <summary>
        /// Confirms a pending delete. With DeleteConfirm set, OnActionBegin no longer cancels the
        /// repeated DeleteRecord call, and afterwards the dialog is hidden.
        /// </summary>
        private void OkClick()
        {
            DeleteConfirm = true;
            // Called without arguments, the grid deletes its currently selected row.
            cna.DeleteRecord();
            isVisible = false;
        }
        private void CancelClick()
        {
            isVisible = false;
        }
        /// <summary>
        /// Compares the request type by its name, and every other action passes through unchanged.
        /// A first delete attempt is cancelled and Dialog is shown so that OkClick can repeat it.
        /// </summary>
        public void OnActionBegin(ActionEventArgs<CurrencyModel> Args) {
            //caso della cancellazione, se non ha premuto su ok nella conferma, annullo l'operazione
            if(Args.RequestType.ToString() == "Delete" && DeleteConfirm == false)
            {
                Args.Cancel = true;
                Dialog.Show();
            }
        }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private LocalState localState { get; set; }
        [Inject]

        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Acts only on a delete that went through OkClick. DeleteConfirm is reset first so the
        /// next delete has to pass the dialog again.
        /// </summary>
        public async void OnActionComplete(ActionEventArgs<CurrencyModel> Args) {
            if (Args.RequestType.ToString() == "Delete" && DeleteConfirm == true)
            {
                DeleteConfirm = false;
                // Builds an OData-style key segment: a record with Uid 7 is posted to BasePath
                // plus "api/DeleteCurrency(7)".
                string FinalApiUrl = Configuration["BasePath"] + "api/DeleteCurrency(" + Args.Data.Uid.ToString() + ")";
                var request = new HttpRequestMessage(HttpMethod.Post, FinalApiUrl);
                // The bearer token is set on this single request rather than on the injected
                // HttpClient.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);
                // The using declaration disposes the response when the method returns.
                using var response = await Http.SendAsync(request);
                // Requests a re-render once the delete request has finished.
                StateHasChanged();
            }
        }

    }
}
