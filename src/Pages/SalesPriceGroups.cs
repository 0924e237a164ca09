/*
 * Shows the price-list settings page as a Syncfusion grid whose rows are loaded and saved through
 * a WebApiAdaptor at the "api/PriceGroup" endpoint under the configured BasePath. The render tree
 * is built by hand in three nested steps: BuildRenderTree lays out the card and grid,
 * BuildGridContent adds edit, event, paging, filter and data settings, and BuildColumns defines
 * the columns. Currency choices come from a separate bearer-authenticated request and are kept in
 * currencyShortList. The edit template's combo box reads that list. OnActionBegin reloads the list
 * and reveals the currency column whenever a row is opened for editing or adding.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Pages
{
    [Route("/Settings/PriceLists")]
    public class SalesPriceGroups : BaseGridComponent<SalesPriceGroupModel>
    {
        /// <summary>
        /// Bearer token that GetCurrencies sends with the currency list request.
        /// </summary>
        private string AccessToken => clv;
        private Syncfusion.Blazor.Popups.SfDialog Dialog;

        [Parameter] public int idType { get; set; }
        public SfDataManager dm { get; set; }
        private bool isVisible { get; set; }
        private bool DeleteConfirm { get; set; }
        /// <summary>
        /// Starts as an empty list so the edit template's combo box has a data source before the
        /// first currency request finishes; each completed request replaces it.
        /// </summary>
        private List<KeyValueModel> currencyShortList = new List<KeyValueModel>();

        [Inject] private HttpClient Http { get; set; }
        [Inject] private LocalState localState { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Sequence numbers in each builder method are fixed constants because Blazor diffs render
        /// trees by them, so they must not be computed or reused for different elements within one
        /// method.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-content");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "table-response");

            builder.OpenComponent<SfGrid<SalesPriceGroupModel>>(8);
            builder.AddAttribute(9, "ID", "Grid");
            builder.AddAttribute(10, "AllowPaging", true);
            builder.AddAttribute(11, "AllowFiltering", true);
            builder.AddAttribute(12, "AllowSorting", true);
            builder.AddAttribute(13, "Toolbar", new List<string>() { "Add", "Edit", "Delete", "Cancel", "Update" });
            builder.AddAttribute(14, "Width", "100%");
            // The grid's children are built by BuildGridContent, which keeps this method to the
            // outer card layout.
            builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildGridContent);
            // Stores the rendered grid in Grid so ToolbarClick and OnActionBegin can call methods
            // on it.
            builder.AddComponentReferenceCapture(16, value => Grid = (SfGrid<SalesPriceGroupModel>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // Four closes match the four nested divs opened above, in reverse order.
            builder.CloseElement();

            builder.AddMarkupContent(17, "\n");
            builder.AddMarkupContent(18, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(0);
            builder.AddAttribute(1, "AllowAdding", true);
            builder.AddAttribute(2, "AllowEditing", true);
            // Dialog mode opens each added or edited row in a popup form built from the editable
            // columns.
            builder.AddAttribute(3, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<SalesPriceGroupModel>>(4);
            // Both callbacks are created against this component, so Blazor re-renders it after
            // they run.
            builder.AddAttribute(5, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<SalesPriceGroupModel>>(this, OnActionBegin));
            builder.AddAttribute(6, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesPriceGroupModel>>(this, OnActionComplete));
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(7);
            builder.AddAttribute(8, "PageSizes", DefaultPageSizes);
            builder.AddAttribute(9, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(10);
            builder.AddAttribute(11, "Type", DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(12);
            // HeaderData and ApiUrl are read each time this fragment renders, so ApiUrl must
            // already be set by OnInitializedAsync for the adaptor to point at the price group
            // endpoint.
            builder.AddAttribute(13, "Headers", HeaderData);
            builder.AddAttribute(14, "Url", ApiUrl);
            builder.AddAttribute(15, "Adaptor", Syncfusion.Blazor.Adaptors.WebApiAdaptor);
            builder.AddComponentReferenceCapture(16, value => dm = (SfDataManager)value);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(17);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            // Uid is the hidden primary key the grid uses to match rows for update and delete
            // requests.
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "Uid");
            builder.AddAttribute(2, "HeaderText", "Uid");
            builder.AddAttribute(3, "IsPrimaryKey", true);
            builder.AddAttribute(4, "Visible", false);
            builder.AddAttribute(5, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(6, "TextAlign", TextAlign.Right);
            builder.CloseComponent();

            // The currency column stays hidden in the list view; its header text "CurrencyUid" is
            // the name OnActionBegin passes to ShowColumns to reveal it during add or edit.
            builder.OpenComponent<GridColumn>(7);
            builder.AddAttribute(8, "Field", "CurrencyUidString");
            builder.AddAttribute(9, "HeaderText", "CurrencyUid");
            builder.AddAttribute(10, "EditType", EditType.DropDownEdit);
            builder.AddAttribute(11, "Visible", false);
            builder.AddAttribute(12, "Width", "0");
            // The edit form uses a custom combo box instead of the default drop-down editor.
            builder.AddAttribute(13, "EditTemplate", (RenderFragment<object>)BuildCurrencyEditTemplate);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(14);
            builder.AddAttribute(15, "Field", "Name");
            builder.AddAttribute(16, "HeaderText", Local["SalesPriceGroups_Name"].Value);
            builder.AddAttribute(17, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(18, "Width", "40");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(19);
            builder.AddAttribute(20, "Field", "isActive");
            builder.AddAttribute(21, "HeaderText", "isActive");
            builder.AddAttribute(22, "DisplayAsCheckBox", true);
            builder.AddAttribute(23, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(24, "EditType", EditType.BooleanEdit);
            builder.AddAttribute(25, "Width", "15");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(26);
            builder.AddAttribute(27, "Field", "Type");
            builder.AddAttribute(28, "HeaderText", "Type");
            builder.AddAttribute(29, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(30, "EditType", EditType.NumericEdit);
            builder.AddAttribute(31, "Width", "15");
            builder.CloseComponent();

            // CurrencyName is shown but can't be edited; the chosen currency is stored through
            // CurrencyUidString instead.
            builder.OpenComponent<GridColumn>(32);
            builder.AddAttribute(33, "Field", "CurrencyName");
            builder.AddAttribute(34, "HeaderText", "CurrencyName");
            builder.AddAttribute(35, "AllowEditing", false);
            builder.AddAttribute(36, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(37);
            builder.AddAttribute(38, "Field", "ExternalUid");
            builder.AddAttribute(39, "HeaderText", "ExternalID");
            builder.AddAttribute(40, "Width", "25");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(41);
            builder.AddAttribute(42, "Field", "isDefault");
            builder.AddAttribute(43, "HeaderText", "isDefault");
            builder.AddAttribute(44, "DisplayAsCheckBox", true);
            builder.AddAttribute(45, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(46, "EditType", EditType.BooleanEdit);
            builder.AddAttribute(47, "Width", "15");
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders a combo box bound to the CurrencyUidString of the row being edited; context is
        /// the grid's edit model and is cast to SalesPriceGroupModel at each use.
        /// </summary>
        private RenderFragment BuildCurrencyEditTemplate(object context) => builder =>
        {
            builder.OpenComponent<SfComboBox<string, KeyValueModel>>(0);
            builder.AddAttribute(1, "DataSource", currencyShortList);
            builder.AddAttribute(2, "Value", (context as SalesPriceGroupModel).CurrencyUidString);
            // Writes the picked Id straight back onto the edited row so it is included when the
            // dialog is saved.
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
            {
                (context as SalesPriceGroupModel).CurrencyUidString = value;
            }));
            // ValueExpression tells the bound component which property it edits, which Blazor's
            // form validation needs to track the field.
            builder.AddAttribute(4, "ValueExpression", (Expression<Func<string>>)(() => (context as SalesPriceGroupModel).CurrencyUidString));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(fieldBuilder =>
            {
                fieldBuilder.OpenComponent<ComboBoxFieldSettings>(6);
                // Each KeyValueModel shows its Name and stores its Id as the selected value, so
                // CurrencyUidString holds the Id string.
                fieldBuilder.AddAttribute(7, "Text", "Name");
                fieldBuilder.AddAttribute(8, "Value", "Id");
                fieldBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Acts only on a toolbar item whose Id is "Grid_excelexport" and runs the grid's Excel
            // export.
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // This call is not awaited, so the breadcrumb and ApiUrl are set while the currency
            // request may still be running.
            GetCurrencies();
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages{Name = "SalesPriceGroup", Uri = "/Settings/PriceLists"},
            });

            this.ApiUrl = Configuration["BasePath"] + "api/PriceGroup";
        }

        private async Task GetCurrencies()
        {
            var listUrl = Configuration["BasePath"] + "api/GetCurrenciesForCbx";
            var listMessage = new HttpRequestMessage(HttpMethod.Get, listUrl);

            // The request carries the component's access token as a bearer Authorization header.
            listMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

            using var httpResponse = await Http.SendAsync(listMessage);

            // The deserialized list replaces currencyShortList only after the whole response has
            // been read.
            var content = await httpResponse.Content.ReadFromJsonAsync<List<KeyValueModel>>();
            currencyShortList = content;
        }

        public async void OnActionBegin(ActionEventArgs<SalesPriceGroupModel> Args)
        {
            // Only beginning an edit or an add reloads currencies, so the combo box shows a list
            // fetched at the moment the dialog opens.
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit || Args.RequestType == Syncfusion.Blazor.Grids.Action.Add)
            {
                await GetCurrencies();
                // Makes visible the column whose header text is "CurrencyUid", which is the hidden
                // CurrencyUidString column, so its combo box appears in the edit dialog.
                await this.Grid.ShowColumns("CurrencyUid", "HeaderText");
            }
        }

        public void OnActionComplete(ActionEventArgs<SalesPriceGroupModel> Args)
        {
        }
    }
}
