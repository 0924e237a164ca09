/*
 * Renders the sales item list page as a hand-built Blazor render tree: a search box, a grouped
 * filter multiselect and a sort list box sit above a Syncfusion grid whose rows are drawn as
 * cards. Initialization fills the filter and sort menus, sets the breadcrumb and points ApiUrl at
 * the salesitemmodels endpoint, which the grid's SfDataManager then queries. The search box, the
 * search button and changes in either menu all call the inherited SetSearch with the fixed
 * SearchField. The shared state they read and write comes from the base grid component:
 * SearchTerm, SelectedFilters, SelectedSort, ActiveFilters and GridQuery. Active filter badges
 * remove a filter through DeleteFilter, and each card's menu activates or deactivates its item
 * with a PATCH request before refreshing the grid through the captured DataGrid reference.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Web;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The component has no markup file of its own; the route is declared here and the whole page
    /// is produced by BuildRenderTree below.
    /// </summary>
    [Route("/SalesItems")]
    public class SalesItemsListView : BaseGridComponent<SalesItemModel>
    {
        /// <summary>
        /// Web defaults mean camelCase property names and case-insensitive reading. The PATCH
        /// bodies sent with these options are bare booleans, so the naming policy has no effect on
        /// them.
        /// </summary>
        private System.Text.Json.JsonSerializerOptions JsonOptions = new(System.Text.Json.JsonSerializerDefaults.Web);
        /// <summary>
        /// Filled by the component reference capture at the end of BuildRenderTree. It is null
        /// until the grid has rendered once, but the only readers are the activate and deactivate
        /// handlers, which can only be reached from rendered rows.
        /// </summary>
        private SfGrid<SalesItemModel> DataGrid;
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject] private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        private string SalesItemDetailsUrl { get; set; } = "";
        /// <summary>
        /// Order matters here. The menus are built first so the first render already has data for
        /// the dropdowns. ApiUrl is assigned only after the base initialization has finished, so a
        /// render that happens while that await is pending sees whatever ApiUrl held before.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // SetFilterMenu contains no await, so this call completes synchronously.
            await SetFilterMenu();
            await base.OnInitializedAsync();
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages> { new BreadcrumbPages() { Name = Local["SalesItems_Products"], Uri = "/SalesItems" } });
            ApiUrl = Configuration["BasePath"] + "api/salesitemmodels";
        }

        /// <summary>
        /// Every search entry point on this page passes this same field name to SetSearch, so the
        /// choice of property to search is fixed rather than chosen by the user.
        /// </summary>
        private string SearchField { get; set; } = "Subname";

        /// <summary>
        /// Bound to the input's onkeyup. Only the main Enter key and the keypad Enter key trigger a
        /// search. SearchTerm itself is updated by the input's onchange binder, not by this
        /// handler.
        /// </summary>
        public void Enter(KeyboardEventArgs e)
        {
            if (e.Code == "Enter" || e.Code == "NumpadEnter")
            {
                SetSearch(SearchField);
            }
        }

        /// <summary>
        /// Each filter ID is a pipe-separated string made of a model property name, a comparison
        /// word, a type word and a value. For example, "OnHand|equal|decimal|0" names OnHand,
        /// equal, decimal and 0. These IDs, not the localized names, are what the multiselect
        /// stores in SelectedFilters. The two entries in each category share a localized category
        /// label, which the multiselect uses for grouping.
        /// </summary>
        private async Task SetFilterMenu()
        {
            FilterMenuList = new List<FilterMenu>
            {
                new FilterMenu { Name = Local["SalesItemsListView_Filter_ActiveSalesItems"], Category= Local["SalesItemsListView_FilterCategory_SalesItemsState"], ID = "IsActive|equal|boolean|true"},
                new FilterMenu { Name = Local["SalesItemsListView_Filter_InctiveSalesItems"], Category= Local["SalesItemsListView_FilterCategory_SalesItemsState"], ID = "IsActive|equal|boolean|false"},
                new FilterMenu { Name = Local["SalesItemsListView_Filter_WithImage"], Category= Local["SalesItemsListView_FilterCategory_SalesItemsImage"], ID = "HaveImages|equal|boolean|true"},
                new FilterMenu { Name = Local["SalesItemsListView_Filter_WithoutImage"], Category= Local["SalesItemsListView_FilterCategory_SalesItemsImage"], ID = "HaveImages|equal|boolean|false"},
                new FilterMenu { Name = Local["SalesItemsListView_Filter_OnStock"], Category= Local["SalesItemsListView_FilterCategory_Stock"], ID = "OnHand|notequal|decimal|0"},
                new FilterMenu { Name = Local["SalesItemsListView_Filter_NotAvailable"], Category= Local["SalesItemsListView_FilterCategory_Stock"], ID = "OnHand|equal|decimal|0"}
            };

            // The sort IDs pair a property with a direction, such as "CreateDate|Descending". The
            // list box stores the chosen ID in SelectedSort.
            SortMenuList = new List<SortMenu> { new SortMenu { Name = Local["SortDesc"], Direction = "desc", ID = "CreateDate|Descending" }, new SortMenu { Name = Local["SortAsc"], Direction = "asc", ID = "CreateDate|Ascending" } };
            // Requests a re-render so the dropdowns pick up the newly assigned lists.
            StateHasChanged();
        }

        /// <summary>
        /// The argument is a badge's display text, not a filter ID, so the filter is looked up by
        /// its localized Name and then by ID in SelectedFilters. If no menu entry has that name,
        /// FirstOrDefault yields null and the next line throws. If the ID is not in
        /// SelectedFilters, IndexOf returns -1 and RemoveAt throws. When names repeat, only the
        /// first match is used.
        /// </summary>
        public void DeleteFilter(string ID)
        {
            var FiterMenuObject = FilterMenuList.Where(ex => ex.Name == ID).FirstOrDefault();
            var index = System.Array.IndexOf(SelectedFilters, FiterMenuObject.ID);
            // Arrays have a fixed size, so the selection is copied into a list to remove one
            // entry, then turned back into a new array. Only the first occurrence of the ID is
            // removed.
            List<string> list = new List<string>(SelectedFilters);
            list.RemoveAt(index);
            SelectedFilters = list.ToArray();
            // Runs the search again so the grid reflects the smaller filter set.
            SetSearch(SearchField);
        }


        /// <summary>
        /// Sends the value true as the JSON body to the item's activate endpoint. The response is
        /// not read, so the grid is refreshed whenever the request completes. A transport failure
        /// throws from PatchAsJsonAsync before Refresh is reached.
        /// </summary>
        private async Task ActivateSalesItem(SalesItemModel salesItem)
        {
            string patchUrl = Configuration["BasePath"] + "api/ActivateSalesItem/" + salesItem.Uid.ToString();
            await Http.PatchAsJsonAsync(patchUrl, true, JsonOptions);
            DataGrid.Refresh();
        }

        /// <summary>
        /// Mirrors ActivateSalesItem with the deactivate endpoint and a false body. Refresh makes
        /// the grid fetch the row again, so the card's badge and menu flip to the new state.
        /// </summary>
        private async Task DeactivateSalesItem(SalesItemModel salesItem)
        {
            string patchUrl = Configuration["BasePath"] + "api/DeactivateSalesItem/" + salesItem.Uid.ToString();
            await Http.PatchAsJsonAsync(patchUrl, false, JsonOptions);
            DataGrid.Refresh();
        }

        /// <summary>
        /// The sequence numbers passed to the builder must stay constant for each position in this
        /// code, because Blazor diffs renders by them. Elements emitted inside loops reuse the same
        /// numbers for every iteration and are matched by position, since no keys are set. Every
        /// OpenElement or OpenComponent needs its matching Close call in the same order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "todo-application");
            builder.OpenElement(2, "section");
            builder.AddAttribute(3, "class", "search-bar-wrapper");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "search-bar");
            builder.OpenElement(6, "fieldset");
            builder.AddAttribute(7, "class", "search-input form-group position-relative");

            builder.OpenElement(8, "input");
            builder.AddAttribute(9, "type", "search");
            builder.AddAttribute(10, "class", "form-control rounded-right form-control-lg shadow pl-2");
            builder.AddAttribute(11, "id", "searchbar");
            // The placeholder and the button text below use the same localized search string.
            builder.AddAttribute(12, "placeholder", Local["SalesItemsListView_Search"].Value);
            // Typing fires Enter on every key release, but only Enter keys go on to call
            // SetSearch.
            builder.AddAttribute(13, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Enter));
            // These three calls form the expansion of a value binding. The value is formatted from
            // SearchTerm, the change event writes the typed text back, and SetUpdatesAttributeName
            // tells the renderer that the browser itself changes "value". Because the binding uses
            // onchange rather than oninput, SearchTerm only changes when the browser commits the
            // edit.
            builder.AddAttribute(14, "value", BindConverter.FormatValue(SearchTerm));
            builder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => SearchTerm = value, SearchTerm));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n                ");

            builder.OpenElement(17, "ul");
            builder.AddAttribute(18, "class", "nav nav-tabs search-btn");
            builder.AddAttribute(19, "role", "tablist");

            builder.OpenElement(20, "li");
            builder.AddAttribute(21, "class", "nav-item");
            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "class", "btn btn-primary rounded");
            // The button searches with whatever SearchTerm currently holds.
            builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSearch(SearchField)));
            // The text span is hidden below the small breakpoint, and the icon added next is shown
            // only there, so small screens get an icon-only button.
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "class", "d-none d-sm-block");
            builder.AddContent(27, Local["SalesItemsListView_Search"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n                            <i class=\"bx bx-search d-block d-sm-none\"></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n                    ");

            builder.OpenElement(30, "li");
            builder.AddAttribute(31, "class", "nav-item dropdown");
            // The anchor relies on data-toggle="dropdown" to open the panel below, so the menu's
            // open and close behaviour comes from the page's dropdown script rather than from this
            // component.
            builder.AddMarkupContent(32, "<a class=\"nav-link dropdown-toggle\" data-toggle=\"dropdown\" href=\"#\" role=\"button\" aria-haspopup=\"true\" aria-expanded=\"false\"><i class=\"bx bxs-filter-alt\"></i>\n                            <span class=\"d-none d-sm-block\"></span></a>\n                        ");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "dropdown-menu dropdown-menu-right");
            builder.AddAttribute(35, "x-placement", "bottom-end");
            builder.AddAttribute(36, "style", "position: absolute; will-change: transform; top: 0px; left: -195px; transform: translate3d(100px, 40px, 0px); width: 350px");

            builder.OpenElement(37, "div");
            // The value type is string[] and the items are FilterMenu. The field settings inside
            // make each option show Name, group by Category and store ID, so SelectedFilters ends
            // up holding IDs such as "IsActive|equal|boolean|true".
            builder.OpenComponent<SfMultiSelect<string[], FilterMenu>>(38);
            builder.AddAttribute(39, "AllowFiltering", true);
            builder.AddAttribute(40, "Mode", VisualMode.Box);
            builder.AddAttribute(41, "Width", "100%");
            builder.AddAttribute(42, "Placeholder", Local["SalesItemsListView_SelectFilters"].Value);
            builder.AddAttribute(43, "DataSource", FilterMenuList);
            builder.AddAttribute(44, "ShowSelectAll", false);
            builder.AddAttribute(45, "EnableChangeOnBlur", false);
            builder.AddAttribute(46, "ShowDropDownIcon", true);
            // This flag comes from the base component.
            builder.AddAttribute(47, "EnableSelectionOrder", EnableSelectionOrders);
            builder.AddAttribute(48, "EnableGroupCheckBox", false);
            builder.AddAttribute(49, "Value", SelectedFilters);
            // This callback, together with Value and ValueExpression, makes up what a two-way
            // binding to SelectedFilters would generate.
            builder.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<string[]>(this, value => { SelectedFilters = value; }));
            builder.AddAttribute(51, "ValueExpression", (Expression<Func<string[]>>)(() => SelectedFilters));
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(filterBuilder =>
            {
                filterBuilder.OpenComponent<MultiSelectFieldSettings>(53);
                filterBuilder.AddAttribute(54, "Text", "Name");
                filterBuilder.AddAttribute(55, "GroupBy", "Category");
                filterBuilder.AddAttribute(56, "Value", "ID");
                filterBuilder.CloseComponent();
                filterBuilder.AddMarkupContent(57, "\n                                    ");
                filterBuilder.OpenComponent<MultiSelectEvents<string[], FilterMenu>>(58);
                // Separately from the binding above, every selection change triggers a new search
                // through the events component.
                filterBuilder.AddAttribute(59, "ValueChange", EventCallback.Factory.Create<MultiSelectChangeEventArgs<string[]>>(this, () => SetSearch(SearchField)));
                filterBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\n                            ");

            builder.OpenElement(61, "div");
            // This is a single-value list box: its value is one string, the ID of the chosen
            // SortMenu entry.
            builder.OpenComponent<SfListBox<string, SortMenu>>(62);
            builder.AddAttribute(63, "AllowFiltering", true);
            // The filter bar placeholder uses a separate localized key from the multiselect
            // placeholder.
            builder.AddAttribute(64, "FilterBarPlaceholder", Local["SalesItemsListView_Variety"].Value);
            builder.AddAttribute(65, "DataSource", SortMenuList);
            builder.AddAttribute(66, "Value", SelectedSort);
            builder.AddAttribute(67, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { SelectedSort = value; }));
            builder.AddAttribute(68, "ValueExpression", (Expression<Func<string>>)(() => SelectedSort));
            builder.AddAttribute(69, "ChildContent", (RenderFragment)(sortBuilder =>
            {
                sortBuilder.OpenComponent<ListBoxFieldSettings>(70);
                sortBuilder.AddAttribute(71, "Value", "ID");
                sortBuilder.AddAttribute(72, "Text", "Name");
                sortBuilder.CloseComponent();
                sortBuilder.AddMarkupContent(73, "\n                                    ");
                sortBuilder.OpenComponent<ListBoxEvents<string, SortMenu>>(74);
                // Choosing a sort option re-runs the search, the same way a filter change does.
                sortBuilder.AddAttribute(75, "ValueChange", EventCallback.Factory.Create<ListBoxChangeEventArgs<string, SortMenu>>(this, () => SetSearch(SearchField)));
                sortBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // These five calls close the dropdown panel, its list item, the button list, the
            // fieldset and the search bar div. The section and the outer div stay open, so the tab
            // row and the filter badges that follow are rendered inside the section.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(76, "\n\n        ");

            // Only the "All" tab is built with a localized label. The other tabs are static markup
            // carrying hide-nav-item, which the style block at the end sets to display none.
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "row search-menu");
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "col-12");
            builder.OpenElement(81, "ul");
            builder.AddAttribute(82, "class", "nav nav-pills py-1 mb-1");
            builder.AddAttribute(83, "role", "tablist");
            builder.OpenElement(84, "li");
            builder.AddAttribute(85, "class", "nav-item");
            builder.OpenElement(86, "a");
            builder.AddAttribute(87, "class", "nav-link active");
            builder.AddAttribute(88, "id", "all-tab");
            builder.AddAttribute(89, "data-toggle", "tab");
            builder.AddAttribute(90, "href", "#all");
            builder.AddAttribute(91, "role", "tab");
            builder.AddAttribute(92, "aria-selected", "true");
            builder.AddMarkupContent(93, "<i class=\"bx bx-search\"></i>\n                            ");
            builder.OpenElement(94, "span");
            builder.AddAttribute(95, "class", "d-none d-sm-block");
            builder.AddContent(96, Local["SalesItemsListView_All"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(97, "\n                    ");
            builder.AddMarkupContent(98, "<li class=\"nav-item hide-nav-item\"><a class=\"nav-link\" id=\"images-tab\" data-toggle=\"tab\" href=\"#images\" role=\"tab\" aria-selected=\"false\"><i class=\"bx bx-image\"></i>\n                            <span class=\"d-none d-sm-block\">Images</span></a></li>\n                    ");
            builder.AddMarkupContent(99, "<li class=\"nav-item hide-nav-item\"><a class=\"nav-link\" id=\"news-tab\" data-toggle=\"tab\" href=\"#news\" role=\"tab\" aria-selected=\"false\"><i class=\"bx bx-news\"></i>\n                            <span class=\"d-none d-sm-block\">News</span></a></li>\n                    ");
            builder.AddMarkupContent(100, "<li class=\"nav-item hide-nav-item\"><a class=\"nav-link\" id=\"video-tab\" data-toggle=\"tab\" href=\"#video\" role=\"tab\" aria-selected=\"false\"><i class=\"bx bx-video\"></i>\n                            <span class=\"d-none d-sm-block\">Videos</span></a></li>\n                    ");
            builder.AddMarkupContent(101, "<li class=\"nav-item hide-nav-item\"><a class=\"nav-link\" id=\"tool-tab\" data-toggle=\"tab\" href=\"#tool\" role=\"tab\" aria-selected=\"false\"><i class=\"bx bx-pen\"></i>\n                            <span class=\"d-sm-block d-none\">Tools</span></a></li>\n                    ");
            builder.AddMarkupContent(102, "<li class=\"nav-item dropdown hide-nav-item\"><a class=\"nav-link dropdown-toggle\" data-toggle=\"dropdown\" href=\"javascript:void(0);\" role=\"tab\" aria-haspopup=\"true\" aria-expanded=\"false\"><i class=\"bx bx-cog\"></i>\n                            <span class=\"d-sm-block d-none\">Settings </span></a>\n                        <div class=\"dropdown-menu dropdown-menu-right\"><a class=\"dropdown-item\" href=\"javascript:void(0);\" data-toggle=\"tab\" aria-expanded=\"true\">\n                                Privacy\n                            </a>\n                            <a class=\"dropdown-item\" href=\"javascript:void(0);\" data-toggle=\"tab\" aria-expanded=\"true\">\n                                Filter\n                            </a></div></li>\n                    ");
            builder.AddMarkupContent(103, "<li class=\"nav-item dropdown hide-nav-item\"><a class=\"nav-link dropdown-toggle\" data-toggle=\"dropdown\" href=\"javascript:void(0);\" role=\"button\" aria-haspopup=\"true\" aria-expanded=\"false\"><i class=\"bx bx-customize\"></i>\n                            <span class=\"d-none d-sm-block\">More</span></a>\n                        <div class=\"dropdown-menu dropdown-menu-right\"><a class=\"dropdown-item\" id=\"dropdown12-tab\" href=\"#dropdown12\" data-toggle=\"tab\" aria-expanded=\"true\"><span>Image Search</span></a>\n                            <a class=\"dropdown-item\" id=\"dropdown13-tab\" href=\"#dropdown13\" data-toggle=\"tab\" aria-expanded=\"true\"><span>Advance Search</span></a></div></li>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(104, "\n        ");
            builder.AddMarkupContent(105, "<div class=\"row\"><div class=\"col-2\"></div>\n            <div class=\"col-2\"></div></div>\n        ");

            // The minimum height keeps space reserved for the badge row even when no filters are
            // active.
            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "style", "min-height: 40px;");
            // ActiveFilters comes from the base component. Its entries are shown as text and
            // handed to DeleteFilter, which matches them against FilterMenu.Name, so they must be
            // the localized filter names.
            if (ActiveFilters != null)
            {
                foreach (var filter in ActiveFilters)
                {
                    builder.OpenElement(108, "span");
                    builder.AddAttribute(109, "class", "badge badge-light-primary mb-sm-0 mb-25 mr-50 mt-50");
                    // The foreach variable is scoped to each iteration, so each badge's lambda
                    // removes its own filter.
                    builder.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteFilter(filter)));
                    builder.AddContent(111, filter);
                    builder.AddMarkupContent(112, "\n                        <i class=\"bx bx-x\"></i>");
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            // Closes the search section that was opened near the start of the method.
            builder.CloseElement();
            builder.AddMarkupContent(113, "\n\n    ");

            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "todo-task-list list-group ps ps--active-y");
            builder.OpenElement(116, "div");
            builder.AddAttribute(117, "class", "todo-task-list-wrapper list-unstyled");
            builder.AddAttribute(118, "id", "todo-task-list-drag");

            // Persistence stores grid state under the ID "Grid", so the ID has to stay the same
            // for saved state to be found again. Paging, filtering and sorting requests go through
            // the data manager below, shaped by the inherited GridQuery.
            builder.OpenComponent<SfGrid<SalesItemModel>>(119);
            builder.AddAttribute(120, "ID", "Grid");
            builder.AddAttribute(121, "EnablePersistence", true);
            builder.AddAttribute(122, "AllowSelection", false);
            builder.AddAttribute(123, "AllowPaging", true);
            builder.AddAttribute(124, "AllowFiltering", true);
            builder.AddAttribute(125, "AllowExcelExport", true);
            builder.AddAttribute(126, "AllowSorting", true);
            builder.AddAttribute(127, "Width", "100%");
            builder.AddAttribute(128, "Query", GridQuery);
            builder.AddAttribute(129, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(130);
                // The cast selects the object overload of AddAttribute, so the page size list is
                // passed through unchanged.
                gridBuilder.AddAttribute(131, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(132, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(133, "\n                ");

                gridBuilder.OpenComponent<GridEvents<SalesItemModel>>(134);
                // Action completion and failure are both routed to handlers inherited from the
                // base component.
                gridBuilder.AddAttribute(135, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesItemModel>>(this, OnGridSuccess<SalesItemModel>));
                gridBuilder.AddAttribute(136, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, ActionFailure));
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(137, "\n\n                ");

                // With UrlAdaptor, the grid posts each data request to ApiUrl with the base
                // component's headers, and the endpoint answers with a result list and a total
                // count. ApiUrl is only set near the end of initialization.
                gridBuilder.OpenComponent<SfDataManager>(138);
                gridBuilder.AddAttribute(139, "Headers", HeaderData);
                gridBuilder.AddAttribute(140, "Url", ApiUrl);
                gridBuilder.AddAttribute(141, "Adaptor", Adaptors.UrlAdaptor);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(142, "\n\n                ");

                gridBuilder.OpenComponent<GridTemplates>(143);
                // The row template replaces the grid's normal cells, so each item is rendered as a
                // card. The row object arrives untyped and is cast with "as"; anything other than
                // a SalesItemModel would make the property reads below throw.
                gridBuilder.AddAttribute(144, "RowTemplate", (RenderFragment<object>)(product => rowBuilder =>
                {
                    var salesItem = product as SalesItemModel;
                    // The name is URL-encoded, so spaces become plus signs. For example, "Red Pen"
                    // with uid X gives "/SalesItemDetails/Red+Pen/X". The same link is used by
                    // both the title and the Edit menu entry.
                    string detailsHref = string.Format("/SalesItemDetails/{0}/{1}", HttpUtility.UrlEncode(salesItem.Name), salesItem.Uid);

                    rowBuilder.OpenElement(145, "div");
                    rowBuilder.AddAttribute(146, "class", "card mb-1");
                    rowBuilder.AddAttribute(147, "style", "box-shadow: none");

                    rowBuilder.OpenElement(148, "div");
                    rowBuilder.AddAttribute(149, "class", "card-header d-block");
                    rowBuilder.OpenElement(150, "h4");
                    rowBuilder.AddAttribute(151, "class", "card-title cursor-pointer");
                    rowBuilder.OpenComponent<NavLink>(152);
                    rowBuilder.AddAttribute(153, "href", detailsHref);
                    rowBuilder.AddAttribute(154, "ChildContent", (RenderFragment)(linkBuilder =>
                    {
                        linkBuilder.OpenElement(155, "span");
                        linkBuilder.AddContent(156, salesItem.Name);
                        linkBuilder.CloseElement();
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(157, "\n                                    ");
                    rowBuilder.OpenElement(158, "small");
                    // Identifier is shown under the title, outside the link.
                    rowBuilder.AddContent(159, salesItem.Identifier);
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(160, "\n                                ");

                    rowBuilder.OpenElement(161, "div");
                    rowBuilder.AddAttribute(162, "class", "card-content");
                    rowBuilder.OpenElement(163, "div");
                    rowBuilder.AddAttribute(164, "class", "card-body");
                    // The description paragraph is left out entirely when the text is null or
                    // empty, rather than being rendered empty.
                    if (!string.IsNullOrEmpty(salesItem.Description))
                    {
                        rowBuilder.OpenElement(165, "p");
                        rowBuilder.AddAttribute(166, "class", "card-text");
                        rowBuilder.AddContent(167, salesItem.Description);
                        rowBuilder.CloseElement();
                    }
                    rowBuilder.OpenElement(168, "div");
                    rowBuilder.AddAttribute(169, "class", "widget-earnings-swiper swiper-container");
                    // The producer slide appears only when AuthorName is set and no attribute
                    // already carries the same value, so the same name is not shown twice.
                    // Attributes must be non-null here and in the loop below.
                    if (!string.IsNullOrEmpty(salesItem.AuthorName) && !salesItem.Attributes.Any(ex => ex.AttributeValue == salesItem.AuthorName))
                    {
                        rowBuilder.OpenElement(170, "div");
                        rowBuilder.AddAttribute(171, "class", "swiper-slide rounded swiper-shadow py-50 px-2 d-flex align-items-center");
                        rowBuilder.AddMarkupContent(172, "<i class=\"bx bx-devices mr-50 font-large-1\"></i>\n                                                ");
                        rowBuilder.OpenElement(173, "div");
                        rowBuilder.AddAttribute(174, "class", "swiper-text");
                        rowBuilder.OpenElement(175, "div");
                        rowBuilder.AddAttribute(176, "class", "swiper-heading");
                        rowBuilder.AddContent(177, Local["SalesItemsListView_Producer"].Value);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(178, "\n                                                    ");
                        rowBuilder.OpenElement(179, "small");
                        rowBuilder.AddAttribute(180, "class", "d-block");
                        rowBuilder.AddContent(181, salesItem.AuthorName);
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();
                    }
                    // Each attribute becomes one slide, with its name as the heading and its value
                    // underneath, in the order the list holds them.
                    foreach (var attribute in salesItem.Attributes)
                    {
                        rowBuilder.OpenElement(182, "div");
                        rowBuilder.AddAttribute(183, "class", "swiper-slide rounded swiper-shadow py-50 px-2 d-flex align-items-center");
                        rowBuilder.AddMarkupContent(184, "<i class=\"bx bx-devices mr-50 font-large-1\"></i>\n                                                ");
                        rowBuilder.OpenElement(185, "div");
                        rowBuilder.AddAttribute(186, "class", "swiper-text");
                        rowBuilder.OpenElement(187, "div");
                        rowBuilder.AddAttribute(188, "class", "swiper-heading");
                        rowBuilder.AddContent(189, attribute.AttributeName);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(190, "\n                                                    ");
                        rowBuilder.OpenElement(191, "small");
                        rowBuilder.AddAttribute(192, "class", "d-block");
                        rowBuilder.AddContent(193, attribute.AttributeValue);
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();
                    }
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(194, "\n                                ");

                    rowBuilder.OpenElement(195, "div");
                    rowBuilder.AddAttribute(196, "class", "card-footer border-top d-flex justify-content-between");
                    rowBuilder.OpenElement(197, "small");
                    rowBuilder.AddAttribute(198, "class", "text-truncate");
                    // The activity badge and the menu entry further down both follow IsActive, so
                    // they always agree within one render.
                    if (salesItem.IsActive)
                    {
                        rowBuilder.OpenElement(199, "span");
                        rowBuilder.AddAttribute(200, "class", "badge badge-light-success mb-sm-0 mb-25 mr-50");
                        rowBuilder.AddContent(201, Local["SalesItemsListView_Active"].Value);
                        rowBuilder.CloseElement();
                    }
                    else
                    {
                        rowBuilder.OpenElement(202, "span");
                        rowBuilder.AddAttribute(203, "class", "badge badge-light-danger mb-sm-0 mb-25 mr-50");
                        rowBuilder.AddContent(204, Local["SalesItemsListView_Inactive"].Value);
                        rowBuilder.CloseElement();
                    }
                    // Only a positive OnHand counts as in stock. Zero, and any negative value,
                    // gets the warning badge.
                    if (salesItem.OnHand > 0)
                    {
                        rowBuilder.OpenElement(205, "span");
                        rowBuilder.AddAttribute(206, "class", "badge badge-light-success mb-sm-0 mb-25 mr-50");
                        rowBuilder.AddContent(207, Local["SalesItemsListView_Stock"].Value);
                        rowBuilder.CloseElement();
                    }
                    else
                    {
                        rowBuilder.OpenElement(208, "span");
                        rowBuilder.AddAttribute(209, "class", "badge badge-light-warning mb-sm-0 mb-25 mr-50");
                        rowBuilder.AddContent(210, Local["SalesItemsListView_OutOfStock"].Value);
                        rowBuilder.CloseElement();
                    }
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(211, "\n\n                                    ");

                    rowBuilder.OpenElement(212, "div");
                    rowBuilder.AddAttribute(213, "class", "dropdown");
                    // The three-dots toggle uses the same data-toggle mechanism as the filter
                    // dropdown to open the menu that follows.
                    rowBuilder.AddMarkupContent(214, "<div type=\"button\" id=\"dropdownMenuButton4\" data-toggle=\"dropdown\" aria-haspopup=\"true\" aria-expanded=\"false\"><i class=\"bx bx-dots-vertical-rounded font-medium-2 cursor-pointer\"></i></div>\n                                        ");
                    rowBuilder.OpenElement(215, "div");
                    rowBuilder.AddAttribute(216, "class", "dropdown-menu");
                    rowBuilder.AddAttribute(217, "aria-labelledby", "dropdownMenuButton4");
                    rowBuilder.AddAttribute(218, "x-placement", "top-start");
                    rowBuilder.AddAttribute(219, "style", "position: absolute; transform: translate3d(0px, 39px, 0px); top: 0px; left: 0px; will-change: transform;");
                    rowBuilder.OpenElement(220, "div");
                    rowBuilder.AddAttribute(221, "class", "dropdown-item");
                    rowBuilder.OpenComponent<NavLink>(222);
                    rowBuilder.AddAttribute(223, "href", detailsHref);
                    rowBuilder.AddAttribute(224, "ChildContent", (RenderFragment)(editBuilder =>
                    {
                        editBuilder.AddMarkupContent(225, "<i class=\"bx bxs-pencil mr-1\"></i> ");
                        editBuilder.AddContent(226, Local["SalesItemsListView_Edit"].Value);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.CloseElement();
                    // The menu offers the opposite of the current state: active items get
                    // Deactivate and inactive items get Activate. Each handler captures this row's
                    // item.
                    if (salesItem.IsActive)
                    {
                        rowBuilder.OpenElement(227, "div");
                        rowBuilder.AddAttribute(228, "class", "dropdown-item");
                        rowBuilder.AddAttribute(229, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeactivateSalesItem(salesItem)));
                        rowBuilder.AddMarkupContent(230, "<i class=\"bx bxs-x-square mr-1\"></i> ");
                        rowBuilder.AddContent(231, Local["SalesItemsListView_Deactivate"].Value);
                        rowBuilder.CloseElement();
                    }
                    else
                    {
                        rowBuilder.OpenElement(232, "div");
                        rowBuilder.AddAttribute(233, "class", "dropdown-item");
                        rowBuilder.AddAttribute(234, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ActivateSalesItem(salesItem)));
                        rowBuilder.AddMarkupContent(235, "<i class=\"bx bxs-checkbox-checked mr-1\"></i> ");
                        rowBuilder.AddContent(236, Local["SalesItemsListView_Activate"].Value);
                        rowBuilder.CloseElement();
                    }
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                }));
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(237, "\n                ");

                // A single Name column is still declared even though the row template draws the
                // rows. Its header is hidden by the .e-headercontent rule in the style block.
                gridBuilder.OpenComponent<GridColumns>(238);
                gridBuilder.AddAttribute(239, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    columnBuilder.OpenComponent<GridColumn>(240);
                    columnBuilder.AddAttribute(241, "Field", "Name");
                    columnBuilder.AddAttribute(242, "HeaderText", Local["SalesItemList_ProductName"].Value);
                    columnBuilder.AddAttribute(243, "Width", "50");
                    columnBuilder.AddAttribute(244, "Type", ColumnType.String);
                    columnBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Stores the grid instance after it renders, which gives the activate and deactivate
            // handlers something to call Refresh on.
            builder.AddComponentReferenceCapture(245, value => DataGrid = (SfGrid<SalesItemModel>)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(246, "\n\n");
            // The style block is emitted as part of the component's output on every render. It
            // tints the grid table, hides the grid header and the hide-nav-item tabs, removes the
            // grid border and gives dropdown items a pointer cursor.
            builder.AddMarkupContent(247, "<style>\n    .e-grid .e-table {\n        background-color: #f2f4f4;\n    }\n\n    .e-headercontent {\n        display: none !important;\n    }\n\n    /* search page css */\n    /*-----------------*/\n    .search-bar-wrapper .nav.nav-tabs {\n        border-bottom-color: transparent;\n    }\n\n        .search-bar-wrapper .nav.nav-tabs .dropdown-menu {\n            margin: .53rem;\n        }\n\n        .search-bar-wrapper .nav.nav-tabs .nav-item .nav-link {\n            display: flex;\n            align-items: center;\n        }\n\n            .search-bar-wrapper .nav.nav-tabs .nav-item .nav-link i {\n                font-size: 1.4rem;\n            }\n\n    .search-bar-wrapper .search-bar .search-input .search-btn {\n        /* search-bar button */\n        position: absolute;\n        top: 5px;\n        right: 5px;\n    }\n\n        .search-bar-wrapper .search-bar .search-input .search-btn i {\n            /* search-bar icon */\n            top: 0;\n            font-size: 1.6rem;\n        }\n\n    .search-bar-wrapper .search-results .swiper-container .swiper-slide {\n        /* Swiper slide for video section */\n        background-color: #FFFFFF;\n        height: auto;\n        max-width: 18.66rem;\n        padding: .7rem;\n        cursor: pointer;\n        display: flex;\n        flex-direction: column;\n        justify-content: space-between;\n    }\n\n        .search-bar-wrapper .search-results .swiper-container .swiper-slide .slide-content .card-img-overlay i {\n            color: rgba(255, 255, 255, 0.7);\n        }\n\n    .search-bar-wrapper .search-results .swiper-button-next:after,\n    .search-bar-wrapper .search-results .swiper-button-prev:after {\n        border-radius: 50%;\n        background-color: #5A8DEE;\n        box-shadow: 0 2px 4px 0 rgba(0, 0, 0, 0.5) !important;\n    }\n\n    .search-bar-wrapper .search-results .swiper-button-next.swiper-button-disabled,\n    .search-bar-wrapper .search-results .swiper-button-prev.swiper-button-disabled {\n        display: none;\n    }\n\n    .e-grid {\n        border: 0 !important;\n    }\n\n    .hide-nav-item {\n        display: none;\n    }\n\n    .dropdown-item:hover {\n        cursor: pointer;\n    }\n\n</style>");
        }
    }
}
