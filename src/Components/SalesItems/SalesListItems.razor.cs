/*
 * Shows the items of one sales list in a paged, filterable, sortable grid that loads over OData
 * from an endpoint keyed by SalesListUid. It lets the user empty the list, delete one item, add
 * items picked from another grid, or import items. The render tree is built by hand: the grid
 * first, then four modal dialogs whose references are captured into fields. A toolbar click opens
 * a modal, and each confirm button sends an HTTP call and then reloads the grid. DeleteContent
 * carries the uid chosen at toolbar time to the confirm handler, and selectedSalesItems carries
 * the picker's selection to the add call.
 */
using B2BAdmin.ViewModels;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.SalesItems
{
    public class SalesListItems : BaseGridComponent<SalesListItemModel>
    {
        /// <summary>
        /// Passed as the extra argument on each of the three HTTP calls made by the confirm
        /// handlers below.
        /// </summary>
        private string DefaultRequestHeaders => clv;
        /// <summary>
        /// Built once in OnInitializedAsync and bound to the grid's Toolbar. The handlers find
        /// entries in it by Id and change their Disabled flag in place.
        /// </summary>
        private static List<object> Toolbaritems;

        /// <summary>
        /// Mirrors the picker grid's current selection. HandleCheckProduct replaces it,
        /// OnAddListItemsOK posts it, and both the add and cancel paths clear it.
        /// </summary>
        public List<SalesItemModel> selectedSalesItems = new List<SalesItemModel>();
        /// <summary>
        /// Reused request body for the add call. OnAddListItemsOK fills in its item list and list
        /// uid just before posting.
        /// </summary>
        public CommandAddSalesItemsToList selectedSalesItemsWithListUid = new CommandAddSalesItemsToList();

        [Parameter]
        public Guid SalesListUid { get; set; }

        bool IsDialogDeleteVisible { get; set; }
        public string DeleteContentUrl { get; set; }
        public string DeleteItemUrl { get; set; }
        public string AddItemsUrl { get; set; }
        /// <summary>
        /// Uid that the open confirm dialog acts on. It holds the list's uid when emptying the list
        /// and the selected row's Uid when deleting one item, so it must be set by
        /// ToolbarClickHandler before either OK handler reads .Value.
        /// </summary>
        public Guid? DeleteContent { get; set; }

        [Inject]
        NavigationManager NavigationManager { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Each of the four modal fields is filled by a reference capture in BuildRenderTree, so
        /// they stay null until the first render has run.
        /// </summary>
        private Modal ModalConfirmEmptyList { get; set; }

        private Modal ModalUploadSalesItems { get; set; }

        private Modal ModalDeleteSalesListItem { get; set; }

        private Modal ModalAddSalesListItems { get; set; }

        /// <summary>
        /// The integer passed to each builder call is a sequence number that Blazor's diffing uses
        /// to match frames across renders. Each one must stay unique and fixed, so new frames need
        /// new numbers rather than renumbering the existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<SalesListItemModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            // Toolbaritems is read at render time, so its entries and their Disabled flags show up
            // on the next render.
            builder.AddAttribute(4, "Toolbar", Toolbaritems);
            builder.AddAttribute(5, "AllowSorting", true);
            builder.AddAttribute(6, "Width", "100%");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridFilterSettings>(8);
                gridContent.AddAttribute(9, "Type", FilterType.Menu);
                gridContent.AddAttribute(10, "ShowFilterBarStatus", true);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(11, "\n    ");

                gridContent.OpenComponent<GridPageSettings>(12);
                gridContent.AddAttribute(13, "PageSizes", DefaultPageSizes);
                gridContent.AddAttribute(14, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(15, "\n    ");

                gridContent.OpenComponent<GridEvents<SalesListItemModel>>(16);
                // All four grid callbacks are created with this component as receiver, so Blazor
                // re-renders this component after each handler finishes.
                gridContent.AddAttribute(17, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolbarClickHandler));
                gridContent.AddAttribute(18, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<SalesListItemModel>>(this, RowSelectHandler));
                gridContent.AddAttribute(19, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<SalesListItemModel>));
                gridContent.AddAttribute(20, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesListItemModel>>(this, OnGridSuccess<SalesListItemModel>));
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(21, "\n    ");

                gridContent.OpenComponent<SfDataManager>(22);
                // The data manager asks ApiUrl for rows with the OData v4 protocol. Paging,
                // filtering and sorting are therefore sent to the server as query options, and
                // HeaderData goes along on each request.
                gridContent.AddAttribute(23, "Headers", HeaderData);
                gridContent.AddAttribute(24, "Url", ApiUrl);
                gridContent.AddAttribute(25, "Adaptor", Adaptors.ODataV4Adaptor);
                gridContent.CloseComponent();
                gridContent.AddMarkupContent(26, "\n    ");

                gridContent.OpenComponent<GridColumns>(27);
                gridContent.AddAttribute(28, "ChildContent", (RenderFragment)(columns =>
                {
                    // The hidden Uid column is the primary key, which is what makes
                    // Grid.SelectedRecords yield items whose Uid ToolbarClickHandler can read.
                    columns.OpenComponent<GridColumn>(29);
                    columns.AddAttribute(30, "Field", "Uid");
                    columns.AddAttribute(31, "HeaderText", "Uid");
                    columns.AddAttribute(32, "IsPrimaryKey", true);
                    columns.AddAttribute(33, "Visible", false);
                    columns.CloseComponent();
                    columns.AddMarkupContent(34, "\n        ");

                    columns.OpenComponent<GridColumn>(35);
                    columns.AddAttribute(36, "Field", "SalesItemIdentifier");
                    columns.AddAttribute(37, "HeaderText", Local["SALESLISTITEM_LOCAL_GRID_SalesItemIdentifier"].Value);
                    columns.CloseComponent();
                    columns.AddMarkupContent(38, "\n        ");

                    columns.OpenComponent<GridColumn>(39);
                    columns.AddAttribute(40, "Field", "SalesItemName");
                    columns.AddAttribute(41, "HeaderText", Local["SALESLISTITEM_LOCAL_GRID_SalesItemName"].Value);
                    columns.CloseComponent();
                    columns.AddMarkupContent(42, "\n        ");

                    columns.OpenComponent<GridColumn>(43);
                    columns.AddAttribute(44, "Field", "Order");
                    columns.AddAttribute(45, "HeaderText", Local["SALESLISTITEM_LOCAL_GRID_Order"].Value);
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Fills Grid, which Refresh, the OK handlers and the DeleteItem toolbar branch call
            // into.
            builder.AddComponentReferenceCapture(46, value => Grid = (SfGrid<SalesListItemModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(47, "\n\n");

            // Confirmation dialog for emptying the whole list. OK runs OnEmptyListOK and cancel
            // only closes it.
            builder.OpenComponent<Modal>(48);
            builder.AddAttribute(49, "Width", 320);
            builder.AddAttribute(50, "Title", (RenderFragment)(title =>
            {
                title.AddContent(51, Local["POWEREDITOR_SALESLISTITEMS_enAction_Empty_Title"].Value);
            }));
            builder.AddAttribute(52, "Body", (RenderFragment)(body =>
            {
                body.AddContent(53, Local["POWEREDITOR_SALESLISTITEMS_enAction_Empty_Text"].Value);
            }));
            builder.AddAttribute(54, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(55, "button");
                footer.AddAttribute(56, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(57, "type", "button");
                footer.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEmptyListOK));
                footer.AddContent(59, Local["POWEREDITOR_SALESLISTITEMS_enAction_Empty"].Value);
                footer.CloseElement();
                footer.AddMarkupContent(60, "\n\n        ");
                footer.OpenElement(61, "button");
                footer.AddAttribute(62, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(63, "type", "button");
                footer.AddAttribute(64, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEmptyListCancel));
                footer.AddContent(65, Local["POWEREDITOR_SALESLISTITEMS_enAction_btnCancel"].Value);
                footer.CloseElement();
            }));
            builder.AddComponentReferenceCapture(66, value => ModalConfirmEmptyList = (Modal)value);
            builder.CloseComponent();
            builder.AddMarkupContent(67, "\n\n");

            // Import dialog. Its body hosts ImportSalesListItems for the same SalesListUid, and
            // its only button closes the dialog without any call from this component.
            builder.OpenComponent<Modal>(68);
            builder.AddAttribute(69, "Width", 800);
            builder.AddAttribute(70, "Title", (RenderFragment)(title =>
            {
                title.AddContent(71, Local["POWEREDITOR_SALESLISTITEMS_enAction_Add_Title"].Value);
            }));
            builder.AddAttribute(72, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<ImportSalesListItems>(73);
                body.AddAttribute(74, "SalesListUid", SalesListUid);
                body.CloseComponent();
            }));
            builder.AddAttribute(75, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(76, "button");
                footer.AddAttribute(77, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(78, "type", "button");
                footer.AddAttribute(79, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ModalUploadSalesItems.Close(); }));
                footer.AddContent(80, Local["POWEREDITOR_SALESLISTITEMS_enAction_btnCancel"].Value);
                footer.CloseElement();
            }));
            builder.AddComponentReferenceCapture(81, value => ModalUploadSalesItems = (Modal)value);
            builder.CloseComponent();
            builder.AddMarkupContent(82, "\n\n");

            // Confirmation dialog for deleting the row chosen when DeleteItem was clicked.
            builder.OpenComponent<Modal>(83);
            builder.AddAttribute(84, "Width", 320);
            builder.AddAttribute(85, "Title", (RenderFragment)(title =>
            {
                title.AddContent(86, Local["POWEREDITOR_SALESLISTITEMS_enAction_Delete_Title"].Value);
            }));
            builder.AddAttribute(87, "Body", (RenderFragment)(body =>
            {
                body.AddContent(88, Local["POWEREDITOR_SALESLISTITEMS_enAction_Delete_Text"].Value);
            }));
            builder.AddAttribute(89, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(90, "button");
                footer.AddAttribute(91, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(92, "type", "button");
                footer.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDeleteListItemOK));
                footer.AddContent(94, Local["POWEREDITOR_SALESLISTITEMS_enAction_Delete"].Value);
                footer.CloseElement();
                footer.AddMarkupContent(95, "\n\n        ");
                footer.OpenElement(96, "button");
                footer.AddAttribute(97, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(98, "type", "button");
                footer.AddAttribute(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDeleteListItemCancel));
                footer.AddContent(100, Local["POWEREDITOR_SALESLISTITEMS_enAction_btnCancel"].Value);
                footer.CloseElement();
            }));
            builder.AddComponentReferenceCapture(101, value => ModalDeleteSalesListItem = (Modal)value);
            builder.CloseComponent();
            builder.AddMarkupContent(102, "\n\n");

            // Add dialog. Each check or uncheck in the picker raises SelectDeselectProduct, which
            // runs HandleCheckProduct.
            builder.OpenComponent<Modal>(103);
            builder.AddAttribute(104, "Width", 720);
            builder.AddAttribute(105, "Title", (RenderFragment)(title =>
            {
                title.AddContent(106, Local["POWEREDITOR_SALESLISTITEMS_enAction_Add_Title"].Value);
            }));
            builder.AddAttribute(107, "Body", (RenderFragment)(body =>
            {
                body.OpenComponent<SalesItemsPickerGrid>(108);
                body.AddAttribute(109, "SelectDeselectProduct", EventCallback.Factory.Create<SalesItemModel>(this, HandleCheckProduct));
                // The captured picker reference lets this component read its selection and clear
                // it after an add or a cancel.
                body.AddComponentReferenceCapture(110, value => salesItemsPickerGridRef = (SalesItemsPickerGrid)value);
                body.CloseComponent();
            }));
            builder.AddAttribute(111, "Footer", (RenderFragment)(footer =>
            {
                footer.OpenElement(112, "button");
                footer.AddAttribute(113, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(114, "type", "button");
                // Bound to IsButtonAddDisabled, which HandleCheckProduct sets to true whenever the
                // picker has nothing selected.
                footer.AddAttribute(115, "disabled", IsButtonAddDisabled);
                footer.AddAttribute(116, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddListItemsOK));
                footer.AddContent(117, Local["POWEREDITOR_SALESLISTITEMS_enAction_Add"].Value);
                footer.CloseElement();
                footer.AddMarkupContent(118, "\n\n        ");
                footer.OpenElement(119, "button");
                footer.AddAttribute(120, "class", "btn btn-primary btn-sm");
                footer.AddAttribute(121, "type", "button");
                footer.AddAttribute(122, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnAddListItemsCancel));
                footer.AddContent(123, Local["POWEREDITOR_SALESLISTITEMS_enAction_btnCancel"].Value);
                footer.CloseElement();
            }));
            builder.AddComponentReferenceCapture(124, value => ModalAddSalesListItems = (Modal)value);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // The Id strings given here are the keys that ToolbarClickHandler and RowSelectHandler
            // match on, so renaming one means changing the matching checks as well.
            var btnfacetkeys = new List<object>();
            btnfacetkeys.Add(new ItemModel { Text = Local["EmptyTheList"], TooltipText = Local["BTN_EMPTY"], PrefixIcon = "e-delete", Id = "EmptyList" });
            btnfacetkeys.Add(new ItemModel { Text = Local["SalesItemList_ImportProducts"], TooltipText = Local["BTN_IMPORT"], PrefixIcon = "e-add", Id = "UploadItems" });
            btnfacetkeys.Add(new ItemModel { Text = Local["SalesItemList_AddProducts"], TooltipText = Local["BTN_ADD"], PrefixIcon = "e-add", Id = "AddItems" });
            // Delete starts disabled, because deleting needs a selected row. RowSelectHandler
            // enables it.
            btnfacetkeys.Add(new ItemModel { Text = Local["SalesItemList_Delete"], TooltipText = Local["BTN_DELETE"], PrefixIcon = "e-delete", Id = "DeleteItem", Disabled = true });
            Toolbaritems = btnfacetkeys;
            await base.OnInitializedAsync();

            // Each URL is the configured BasePath with a route appended. For example, with
            // BasePath "/" this gives "/api/EmptySalesListCRUD(", which OnEmptyListOK completes as
            // "/api/EmptySalesListCRUD(<uid>)" in OData key form.
            DeleteContentUrl = Configuration["BasePath"] + "api/EmptySalesListCRUD(";
            DeleteItemUrl = Configuration["BasePath"] + "api/DeleteSalesListItem/";
            AddItemsUrl = Configuration["BasePath"] + "api/salesitems";
            // SalesListUid is a parameter, so it is already set at this point and becomes the last
            // path segment of the grid's data URL.
            ApiUrl = Configuration["BasePath"] + "api/GetSalesListItems/" + SalesListUid.ToString();
        }

        /// <summary>
        /// Enables the Delete toolbar item once a row with data is selected. It never disables the
        /// item, which only happens again after a delete completes.
        /// </summary>
        public void RowSelectHandler(RowSelectEventArgs<SalesListItemModel> args)
        {
            var selectedRow = args.Data;
            var item = Toolbaritems.FirstOrDefault(item => (item as ItemModel)?.Id == "DeleteItem") as ItemModel;

            if (selectedRow != null)
            {
                item.Disabled = false;
            }
            // Re-renders so the toolbar picks up the changed Disabled flag.
            StateHasChanged();
        }

        /// <summary>
        /// Re-renders this component without reloading grid data, whereas Refresh below asks the
        /// grid to fetch its data again.
        /// </summary>
        public void RefreshMe()
        {
            StateHasChanged();
        }

        public bool IsButtonAddDisabled { get; set; } = true;

        public void Refresh()
        {
            Console.WriteLine("refresh");
            this.Grid.Refresh();
        }

        /// <summary>
        /// Closes the dialog, sends the empty-list request for DeleteContent and reloads the grid
        /// once the request has returned, so the grid shows the state after the call.
        /// </summary>
        private async Task OnEmptyListOK()
        {
            IsDialogDeleteVisible = false;
            ModalConfirmEmptyList.Close();
            var endpoint = this.DeleteContentUrl + DeleteContent.Value.ToString() + ")";
            await Http.GetAsync(endpoint, DefaultRequestHeaders);

            this.Grid.Refresh();
        }

        /// <summary>
        /// Deletes the item whose Uid DeleteContent holds, turns the Delete toolbar item off again
        /// until another row is selected, and then reloads the grid.
        /// </summary>
        private async Task OnDeleteListItemOK()
        {
            IsDialogDeleteVisible = true;
            ModalDeleteSalesListItem.Close();
            var endpoint = DeleteItemUrl + DeleteContent.Value.ToString();

            await Http.DeleteAsync(endpoint, DefaultRequestHeaders);
            (Toolbaritems.FirstOrDefault(item => (item as ItemModel)?.Id == "DeleteItem") as ItemModel).Disabled = true;
            this.Grid.Refresh();
        }

        /// <summary>
        /// Closes the dialog, posts the picked items together with this list's uid, then clears
        /// both the local list and the picker's selection so the next opening starts with nothing
        /// picked.
        /// </summary>
        private async Task OnAddListItemsOK()
        {
            IsDialogDeleteVisible = false;
            ModalAddSalesListItems.Close();
            var endpoint = AddItemsUrl;
            // The command holds this same list instance, so the call to Clear below runs only
            // after the post has been awaited.
            selectedSalesItemsWithListUid.SelectedSalesItems = selectedSalesItems;
            selectedSalesItemsWithListUid.SalesListUid = SalesListUid;
            await Http.PostAsJsonAsync(endpoint, selectedSalesItemsWithListUid, DefaultRequestHeaders);
            selectedSalesItems.Clear();
            salesItemsPickerGridRef.ClearSelectedItems();

            this.Grid.Refresh();
        }

        /// <summary>
        /// Each branch checks one toolbar Id. The dialog handlers then do the work, so a click by
        /// itself only records DeleteContent and opens a modal.
        /// </summary>
        public void ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "EmptyList")
            {
                // Emptying acts on the whole list, so the target is the list's own uid.
                DeleteContent = SalesListUid;
                ModalConfirmEmptyList.Open();
            }

            if (args.Item.Id == "AddItems")
            {
                ModalAddSalesListItems.Open();
            }

            if (args.Item.Id == "UploadItems")
            {
                ModalUploadSalesItems.Open();
            }

            if (args.Item.Id == "DeleteItem")
            {
                // Takes the first selected record. Delete is only enabled after a row selection,
                // and that record's Uid becomes the target of OnDeleteListItemOK.
                var salentry = this.Grid.SelectedRecords.FirstOrDefault();
                DeleteContent = salentry.Uid;
                ModalDeleteSalesListItem.Open();
            }
        }

        private async Task OnEmptyListCancel()
        {
            ModalConfirmEmptyList.Close();
        }

        private async Task OnDeleteListItemCancel()
        {
            ModalDeleteSalesListItem.Close();
        }

        /// <summary>
        /// Cancelling the add dialog throws away what was picked, both here and in the picker grid,
        /// so a later add cannot post a stale selection.
        /// </summary>
        private async Task OnAddListItemsCancel()
        {
            selectedSalesItems.Clear();
            salesItemsPickerGridRef.ClearSelectedItems();
            ModalAddSalesListItems.Close();
        }

        private SalesItemsPickerGrid salesItemsPickerGridRef;

        /// <summary>
        /// Copies the picker's full current selection rather than adding or removing the single
        /// toggled item, so the list always matches the picker. For example, three checks give
        /// three items and the Add button is enabled; unchecking all three gives zero and it is
        /// disabled again.
        /// </summary>
        public async Task HandleCheckProduct()
        {
            selectedSalesItems = await salesItemsPickerGridRef.GetSelectedItems();
            this.IsButtonAddDisabled = selectedSalesItems.Count == 0;
        }
    }
}
