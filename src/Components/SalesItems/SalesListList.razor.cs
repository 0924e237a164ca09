/*
 * Shows sales lists in a Syncfusion grid that loads rows through an OData V4 data manager, and
 * lets users add, edit and delete them in a dialog. The render tree is built in code:
 * BuildRenderTree wraps the grid, BuildGridContent adds its settings, events and data manager, and
 * BuildColumns adds the columns. OnInitializedAsync first fetches the list types, which the type
 * column's display template and combo box editor both read from one shared list, and then sets the
 * data URLs. Selecting a row passes its Uid to the parent through OnSelectSalesList, and a link
 * column navigates to that list's items. BL0005 is suppressed because the code sets properties on
 * component instances outside those components.
 */
#pragma warning disable BL0005

using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;


using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.SalesItems
{
    [Route("/SalesLists")]
    public class SalesListList : BaseGridComponent<SalesListModel>
    {
        /// <summary>
        /// Grid instance captured by reference during rendering; it stays null until the first
        /// render has run.
        /// </summary>
        private SfGrid<SalesListModel> cna;
        [Inject]
		private NavigationManager NavigationManager { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private LocalState localState { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public EventCallback<Guid> OnSelectSalesList { get; set; }

        SfDialog Dialog;

        /// <summary>
        /// Id/Name pairs of list types from the API, shared by the type column's display template
        /// and its edit combo box; replaced whole on each fetch.
        /// </summary>
        List<KeyValueModel> listTypeShortList = new List<KeyValueModel>();

        public SfDataManager dm { get; set; }

        private bool IsDialogDeleteVisible { get; set; }

        StructuredContentHeaderModel deleteContent;

        /// <summary>
        /// Uid of the first selected record, taken when the toolbar item with id "Click" is
        /// pressed.
        /// </summary>
        public Guid? DeleteContent { get; set; }
        /// <summary>
        /// URL prefix ending in an opening parenthesis, built from BasePath in OnInitializedAsync.
        /// </summary>
        public string DeleteContentUrl { get; set; }

        public Guid SelectedSalesListUid = Guid.Empty;
        private List<object> Toolbaritems = new List<object>() { "Add", "Edit", "Delete" };

        /// <summary>
        /// Sequence numbers are fixed per call site so Blazor's diff can match frames between
        /// renders; each builder method numbers its own frames from zero.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<SalesListModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            builder.AddAttribute(5, "Toolbar", (object)Toolbaritems);
            builder.AddAttribute(6, "Width", "100%");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildGridContent);
            // Keeps the grid instance so Refresh, ExcelExport, ShowColumns and SelectedRecords can
            // be called on it later.
            builder.AddComponentReferenceCapture(8, value => cna = (SfGrid<SalesListModel>)value);
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEditSettings>(0);
            builder.AddAttribute(1, "AllowAdding", true);
            builder.AddAttribute(2, "AllowEditing", true);
            builder.AddAttribute(3, "ShowDeleteConfirmDialog", true);
            builder.AddAttribute(4, "AllowDeleting", true);
            builder.AddAttribute(5, "Mode", (object)Syncfusion.Blazor.Grids.EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<SalesListModel>>(6);
            builder.AddAttribute(7, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<SalesListModel>>(this, OnActionBegin));
            builder.AddAttribute(8, "OnToolbarClick", EventCallback.Factory.Create<Syncfusion.Blazor.Navigations.ClickEventArgs>(this, ToolbarClickHandler));
            // Action-complete events go to the inherited generic OnGridSuccess, closed over
            // SalesListModel.
            builder.AddAttribute(9, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesListModel>>(this, new Action<ActionEventArgs<SalesListModel>>(OnGridSuccess<SalesListModel>)));
            // Each row selection forwards the row's Uid through the write-only SalesListUid setter
            // to the parent callback.
            builder.AddAttribute(9, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<SalesListModel>>(this, a => SalesListUid = a.Data.Uid));
            builder.CloseComponent();

            builder.OpenComponent<GridFilterSettings>(10);
            builder.AddAttribute(11, "Type", (object)Syncfusion.Blazor.Grids.FilterType.Menu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(12);
            builder.AddAttribute(13, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(14, "PageSize", (object)DefaultPageSize);
            builder.CloseComponent();

            // Rows are read through the OData V4 adaptor from ApiUrl with HeaderData as request
            // headers; paging, filtering and sorting go into the OData query.
            builder.OpenComponent<SfDataManager>(15);
            builder.AddAttribute(16, "Headers", (object)HeaderData);
            builder.AddAttribute(17, "Url", ApiUrl);
            builder.AddAttribute(18, "Adaptor", (object)Adaptors.ODataV4Adaptor);
            builder.AddComponentReferenceCapture(19, value => dm = (SfDataManager)value);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(20);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "Uid");
            builder.AddAttribute(2, "HeaderText", "Uid");
            builder.AddAttribute(3, "IsPrimaryKey", true);
            builder.AddAttribute(4, "Visible", false);
            // Uid is the hidden primary key that the grid uses to identify rows for editing and
            // deleting.
            builder.AddAttribute(5, "ValidationRules", (object)new ValidationRules { Required = true });
            builder.AddAttribute(6, "TextAlign", (object)Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(7);
            builder.AddAttribute(8, "Field", "Name");
            builder.AddAttribute(9, "HeaderText", Local["SALESLIST_LOCAL_GRID_Name"].Value);
            builder.AddAttribute(10, "ValidationRules", (object)new ValidationRules { Required = true });
            builder.AddAttribute(11, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(12);
            builder.AddAttribute(13, "Field", "SalesItemCount");
            builder.AddAttribute(14, "HeaderText", Local["SALESLIST_LOCAL_GRID_SalesItemCount"].Value);
            builder.AddAttribute(15, "Width", "30");
            // An empty edit template leaves the count out of the edit dialog, so users cannot
            // enter it.
            builder.AddAttribute(16, "EditTemplate", (RenderFragment<object>)(context => empty => { }));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(17);
            builder.AddAttribute(18, "Field", "TypeName");
            builder.AddAttribute(19, "HeaderText", Local["SALESLIST_LOCAL_GRID_TypeName"].Value);
            builder.AddAttribute(20, "ValidationRules", (object)new ValidationRules { Required = true });
            builder.AddAttribute(21, "Width", "15");
            // Resolves the row's TypeUidString against listTypeShortList. For example, with an
            // entry {Id "a1", Name "Retail"}, a row whose TypeUidString is "a1" shows "Retail".
            // When no Id matches, the name is null and the cell is empty.
            builder.AddAttribute(22, "Template", (RenderFragment<object>)(context => typeBuilder =>
            {
                string typeId = (context as SalesListModel).TypeUidString;
                string typeName = listTypeShortList.FirstOrDefault(item => item.Id == typeId)?.Name;
                typeBuilder.AddContent(0, typeName);
            }));
            builder.AddAttribute(23, "EditTemplate", (RenderFragment<object>)BuildTypeEditTemplate);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(24);
            builder.AddAttribute(25, "Field", "Active");
            builder.AddAttribute(26, "HeaderText", Local["SALESLIST_LOCAL_GRID_Active"].Value);
            builder.AddAttribute(27, "DisplayAsCheckBox", true);
            builder.AddAttribute(28, "ValidationRules", (object)new ValidationRules { Required = true });
            builder.AddAttribute(29, "EditType", (object)Syncfusion.Blazor.Grids.EditType.BooleanEdit);
            builder.AddAttribute(30, "Width", "15");
            builder.CloseComponent();

            // An unbound column that holds a link to the list's items page and has no edit input
            // of its own.
            builder.OpenComponent<GridColumn>(31);
            builder.AddAttribute(32, "HeaderText", "");
            builder.AddAttribute(33, "TextAlign", (object)Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(34, "Width", "20");
            builder.AddAttribute(35, "AllowAdding", false);
            builder.AddAttribute(36, "AllowEditing", false);
            builder.AddAttribute(37, "EditTemplate", (RenderFragment<object>)(context => empty => { }));
            builder.AddAttribute(38, "Template", (RenderFragment<object>)(context => linkBuilder =>
            {
                var salesList = context as SalesListModel;
                linkBuilder.OpenComponent<NavLink>(0);
                // The route is built from Uid and Name. A list with Uid 3f2a… and Name "Spring"
                // links to "/SalesListItems/3f2a…/Spring".
                linkBuilder.AddAttribute(1, "href", "/SalesListItems/" + salesList.Uid.ToString() + "/" + salesList.Name);
                linkBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(iconBuilder =>
                {
                    iconBuilder.AddMarkupContent(0, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-show\" style=\"color: black;\"></i>");
                }));
                linkBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the type editor for the edit dialog: a label above a combo box over
        /// listTypeShortList, bound to the edited row's TypeUidString.
        /// </summary>
        private RenderFragment BuildTypeEditTemplate(object context)
        {
            return builder =>
            {
                var salesList = context as SalesListModel;

                builder.OpenElement(0, "label");
                builder.AddAttribute(1, "class", "e-label-top");
                builder.AddContent(2, Local["SALESLIST_LOCAL_GRID_TypeName"].Value);
                builder.CloseElement();

                builder.OpenComponent<SfComboBox<string, KeyValueModel>>(3);
                builder.AddAttribute(4, "DataSource", (object)(IEnumerable<KeyValueModel>)listTypeShortList);
                builder.AddAttribute(5, "Value", salesList.TypeUidString);
                // Writes each chosen value straight back into the row model, so the grid saves the
                // new type when the dialog is submitted.
                builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { salesList.TypeUidString = value; }));
                // Together with Value and ValueChanged, this completes the binding triple that the
                // combo box expects.
                builder.AddAttribute(7, "ValueExpression", (object)(System.Linq.Expressions.Expression<Func<string>>)(() => (context as SalesListModel).TypeUidString));
                builder.AddAttribute(8, "ChildContent", (RenderFragment)(fieldsBuilder =>
                {
                    // Maps KeyValueModel.Name to the shown text and Id to the stored value, so
                    // TypeUidString holds the Id.
                    fieldsBuilder.OpenComponent<ComboBoxFieldSettings>(0);
                    fieldsBuilder.AddAttribute(1, "Text", "Name");
                    fieldsBuilder.AddAttribute(2, "Value", "Id");
                    fieldsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Starts an Excel export of the grid when the toolbar item id is "Grid_excelexport".
        /// </summary>
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();            
            }
        }

        /// <summary>
        /// Write-only property whose setter forwards the value to OnSelectSalesList and blocks
        /// until the callback's task finishes.
        /// </summary>
        public Guid SalesListUid
        {
            set
            {
                OnSelectSalesList.InvokeAsync(value).Wait();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // List types are loaded before the URLs are set, so type names can be resolved when
            // the rows are rendered.
            await GetListTypes();

            

            // Both URLs are built by appending to the BasePath configuration value, which
            // therefore needs to end with a slash.
            ApiUrl = Configuration["BasePath"] + "api/GetSalesList";
            DeleteContentUrl = Configuration["BasePath"] + "api/EmptySalesListCRUD(";
           
            cna.Refresh();

        }

        private async Task GetListTypes()
        {
            // Sends a GET request with a bearer Authorization header built from clv, then replaces
            // listTypeShortList with the JSON list in the response. The response is disposed after
            // it is read.
            var apiTypes = Configuration["BasePath"] + "api/GetListTypeForCbx";

            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, apiTypes)
            {
                Headers = { Authorization = new AuthenticationHeaderValue("Bearer", clv) }
            };

            using (var httpResponse = await Http.SendAsync(httpRequestMessage))
            {  
                listTypeShortList = await httpResponse.Content.ReadFromJsonAsync<List<KeyValueModel>>();              
            }
        }

        /// <summary>
        /// Wired to the grid's OnToolbarClick. For the item with id "Click", it records the first
        /// selected row's Uid and shows the delete dialog, so a row must be selected first.
        /// </summary>
        public void ToolbarClickHandler(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Click")
            {
                DeleteContent = cna.SelectedRecords.FirstOrDefault().Uid;
                IsDialogDeleteVisible = true;
            }
        }

        /// <summary>
        /// Declared async void so it can serve as the OnActionBegin handler. When the edit or add
        /// dialog opens, it asks the grid to show the named columns.
        /// </summary>
        public async void OnActionBegin(ActionEventArgs<SalesListModel> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit || Args.RequestType == Syncfusion.Blazor.Grids.Action.Add)
            {
                await cna.ShowColumns(new string[] { "TypeUidString", "HeaderText" });
            }
        }

        /// <summary>
        /// Makes the grid reload its data through the data manager. Callers outside this component
        /// can use it after they change data.
        /// </summary>
        public void Refresh()
        {
            cna.Refresh();
        }
    }
}
#pragma warning restore BL0005
