/*
 * Shows the structured content headers of one content type, as news or banner cards, in a
 * Syncfusion grid that loads pages from an OData v4 endpoint. The route values choose the type,
 * and OnInitializedAsync uses them to set the breadcrumb trail and the grid's API URL before the
 * first render. The search box, the filter multiselect and the sort list box write base-class
 * search state and then call SetSearch. Active filters appear as badges that can be clicked to
 * remove them. Each row's menu links to the edit page or sends an authenticated DELETE that
 * refreshes the grid while a spinner is shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Data;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using B2BAdmin.Models;
using System.Net.Http;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using B2BAdmin50.Components;
using Syncfusion.Blazor.Spinner;

namespace B2BAdmin50.Pages.CMS
{
    /// <summary>
    /// The guid and int constraints keep URLs with a malformed TypeUid or Type from matching this
    /// page. Name is a free segment. The breadcrumb, add and edit links rebuild this same segment
    /// pattern from the three parameters.
    /// </summary>
    [Route("/CMS/Headers/{TypeUid:guid}/{Type:int}/{Name}")]
    public class StructureContentList : BaseGridComponent<StructuredContentHeader>
    {
        /// <summary>
        /// Bearer token for the delete request, read from clv on every access rather than stored.
        /// </summary>
        private string JwtToken => clv;
        /// <summary>
        /// Assigned only by the reference capture at the end of BuildRenderTree, so it is null
        /// until the grid has rendered once.
        /// </summary>
        private SfGrid<StructuredContentHeader> GridObject;
        [Parameter] public Guid TypeUid { get; set; }
        [Parameter] public int Type { get; set; }
        [Parameter] public string Name { get; set; }

        /// <summary>
        /// Bound two-way to the SfSpinner at the top of the render tree, so setting it here shows
        /// or hides the overlay on the next render.
        /// </summary>
        private bool SpinnerVisible { get; set; }

        private void StartSpinner()
        {
            SpinnerVisible = true;
        }

        private void StopSpinner()
        {
            SpinnerVisible = false;
        }
        /// <summary>
        /// The filter and sort menus are filled before the base initialization runs, and ApiUrl is
        /// set before the first render so the data manager starts with the right endpoint.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await SetFilterMenu();

            await base.OnInitializedAsync();

            // Only types 0 and 1 set a breadcrumb trail; other values set none here.
            if (Type == 0)
            {
                // The first crumb leads to the types list for this type number, and the second
                // points back at this page with its own route values.
                BreadcrumbService.SetBreadcrumbPath(
                    new List<BreadcrumbPages>()
                    {
                        new() { Name = Local["Breadcrumb_News"], Uri = "/CMS/Types/" + Type },
                        new() { Name = Name, Uri = "/CMS/Headers/" + TypeUid + "/" + Type + "/" + Name },
                    });
            }

            else if (Type == 1)
            {
                BreadcrumbService.SetBreadcrumbPath(
                    new List<BreadcrumbPages>()
                    {
                        new() { Name = Local["Breadcrumb_Baners"], Uri = "/CMS/Types/" + Type },
                        new() { Name = Name, Uri = "/CMS/Headers/" + TypeUid + "/" + Type + "/" + Name },
                    });
            }

            // Configuration BasePath must end with "/", because "api/" is appended directly. For
            // example, type 1 with some guid G gives BasePath +
            // "api/structuredcontentheadernew(G,1)".
            ApiUrl =  $"{Configuration["BasePath"]}api/structuredcontentheadernew({TypeUid},{Type})";
            // GridObject stays null unless a render has already happened during the awaits above.
            // In that case the live grid's data manager is pointed at the new URL and the grid is
            // reloaded.
            if (GridObject == null) return;
            GridObject.DataManager.Url = ApiUrl;
            GridObject.Refresh();
        }

        /// <summary>
        /// Bound to onkeyup, so it runs for every key released in the search box. Only the main
        /// Enter key and the keypad Enter key start a search.
        /// </summary>
        public void Enter(KeyboardEventArgs e)
        {
            // e.Code names the physical key, so "Enter" and "NumpadEnter" are both needed to cover
            // both keys.
            if (e.Code == "Enter" || e.Code == "NumpadEnter") 
            {
                SetSearch(SearchField);
            }
        }

        /// <summary>
        /// Contains no await, so it finishes synchronously inside OnInitializedAsync.
        /// </summary>
        private async Task SetFilterMenu()
        {
            // Both options share one Category, so the multiselect groups them under a single
            // header. The ID string, not the Name, is what the control reports as the selected
            // value.
            List<FilterMenu> menuItems = new List<FilterMenu>()
            {
                 new FilterMenu(){ Name = "Aktivni", Category = "Status proizvoda" , ID="is_active|equal|boolean|true"},
                 new FilterMenu(){ Name = "Ne aktivni", Category = "Status proizvoda" , ID="is_active|equal|boolean|false"}
            };
            FilterMenuList = menuItems;
            // Each ID pairs a field with a direction, for example "content_date|Descending". The
            // list box reports that ID as SelectedSort.
            List<SortMenu> SortMenuItems = new List<SortMenu>()
            {
                 new SortMenu(){ Name = "Prvo najnoviji",  Direction="desc", ID="content_date|Descending"},
                 new SortMenu(){ Name = "Prvo najstariji", Direction="asc" , ID="content_date|Ascending"}
            };
            SortMenuList = SortMenuItems;

            // Queues a render so the controls pick up the new lists.
            StateHasChanged();
        }
        [Inject] HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        /// <summary>
        /// Field name passed to SetSearch and RemoveFilter by the search button, Enter key, filter
        /// changes and badge clicks.
        /// </summary>
        private string SearchField { get; set; } = "title";

        [Inject] IConfiguration Configuration { get; set; }

        /// <summary>
        /// StartSpinner runs before the first await, so Blazor renders the spinner while the
        /// request is in flight.
        /// </summary>
        private async Task OnDeleteHeader(Guid ContentHeaderUid)
        {
            StartSpinner();
            try
            {
                // The Guid is written in its default hyphenated form inside the parentheses of the
                // URL path.
                string url = $"{Configuration["BasePath"]}api/DeleteStructuredContent({ContentHeaderUid.ToString()})";
                // The Authorization header is set on this single request, not on the shared
                // HttpClient, so other requests through Http are not affected.
                HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Delete, url)
                {
                    Headers =
                        {
                            Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", JwtToken)
                        }
                };

                using HttpResponseMessage response = await Http.SendAsync(httpRequestMessage);
                // Reloads the current page of the grid from the server so the deleted header drops
                // out of the list.
                GridObject.Refresh();
                StopSpinner();
            }
            catch (Exception)
            {
                // Any exception, whether from the request or from the refresh, ends here. It shows
                // the localized error text and hides the spinner, so the overlay is never left on.
                ErrorMessage = Local["ErrorOccurred"];
                StopSpinner();
            }
        }

        /// <summary>
        /// Builds the markup by hand. Every sequence number must be a literal constant that rises
        /// in source order, because the renderer diffs by these numbers. Every Open call must also
        /// be paired with its Close. Computed or reused sequence numbers outside a loop would break
        /// diffing between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfSpinner>(0);
            builder.AddAttribute(1, "Visible", SpinnerVisible);
            // Writes changes the spinner makes to its own visibility back into SpinnerVisible, so
            // both sides agree.
            builder.AddAttribute(2, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => SpinnerVisible = value));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n");

            // The search section holds the text box, the search button, the filter and sort
            // dropdown, and the active-filter badges. It is closed only after the badge strip.
            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "search-bar-wrapper");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "search-bar");
            builder.OpenElement(8, "fieldset");
            builder.AddAttribute(9, "class", "search-input form-group position-relative");

            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "search");
            builder.AddAttribute(12, "class", "form-control rounded-right form-control-lg shadow pl-2");
            builder.AddAttribute(13, "id", "searchbar");
            builder.AddAttribute(14, "placeholder", Local["StructureContentList_Search"].Value);
            builder.AddAttribute(15, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, Enter));
            // These three calls form a value binding. The value is formatted from SearchTerm, the
            // change binder writes the typed text back, and SetUpdatesAttributeName lets the
            // renderer know the browser changes "value" itself.
            builder.AddAttribute(16, "value", BindConverter.FormatValue(SearchTerm));
            builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => SearchTerm = value, SearchTerm));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n            ");

            builder.OpenElement(19, "ul");
            builder.AddAttribute(20, "class", "nav nav-tabs search-btn");
            builder.AddAttribute(21, "role", "tablist");

            builder.OpenElement(22, "li");
            builder.AddAttribute(23, "class", "nav-item");
            builder.OpenElement(24, "button");
            builder.AddAttribute(25, "class", "btn btn-primary rounded");
            // Clicking the button runs the same search as pressing Enter, using the current
            // SearchTerm that the change binder keeps up to date.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSearch(SearchField)));
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "d-none d-sm-block");
            builder.AddContent(29, Local["StructureContentList_Search"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n                        <i class=\"bx bx-search d-block d-sm-none\"></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n                ");

            builder.OpenElement(32, "li");
            builder.AddAttribute(33, "class", "nav-item dropdown");
            builder.AddMarkupContent(34, "<a class=\"nav-link dropdown-toggle\" data-toggle=\"dropdown\" href=\"#\" role=\"button\" aria-haspopup=\"true\" aria-expanded=\"false\"><i class=\"bx bxs-filter-alt\"></i>\n                        <span class=\"d-none d-sm-block\"></span></a>\n                    ");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "dropdown-menu dropdown-menu-right");
            builder.AddAttribute(37, "x-placement", "bottom-end");
            builder.AddAttribute(38, "style", "position: absolute; will-change: transform; top: 0px; left: -195px; transform: translate3d(100px, 40px, 0px); width: 350px");

            builder.OpenElement(39, "div");
            // SelectedFilters holds the ID strings of the chosen FilterMenu items. For example,
            // picking both items gives the two "is_active|equal|boolean|..." strings.
            builder.OpenComponent<SfMultiSelect<string[], FilterMenu>>(40);
            builder.AddAttribute(41, "AllowFiltering", true);
            builder.AddAttribute(42, "Mode", VisualMode.Box);
            builder.AddAttribute(43, "Width", "100%");
            builder.AddAttribute(44, "Placeholder", Local["StructureContentList_SelectFilters"].Value);
            builder.AddAttribute(45, "DataSource", FilterMenuList);
            builder.AddAttribute(46, "ShowSelectAll", false);
            // With change on blur turned off, ValueChange fires on each pick instead of waiting
            // for the popup to lose focus.
            builder.AddAttribute(47, "EnableChangeOnBlur", false);
            builder.AddAttribute(48, "ShowDropDownIcon", true);
            builder.AddAttribute(49, "EnableSelectionOrder", EnableSelectionOrders);
            builder.AddAttribute(50, "FilterBarPlaceholder", Local["StructureContentList_SearchProducts"].Value);
            builder.AddAttribute(51, "EnableGroupCheckBox", false);
            builder.AddAttribute(52, "PopupHeight", "350px");
            builder.AddAttribute(53, "Value", SelectedFilters);
            builder.AddAttribute(54, "ValueChanged", EventCallback.Factory.Create<string[]>(this, value => SelectedFilters = value));
            // ValueExpression goes with Value and ValueChanged so the component has a full two-way
            // binding to SelectedFilters.
            builder.AddAttribute(55, "ValueExpression", (Expression<Func<string[]>>)(() => SelectedFilters));
            builder.AddAttribute(56, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<MultiSelectFieldSettings>(57);
                childBuilder.AddAttribute(58, "Text", "Name");
                childBuilder.AddAttribute(59, "GroupBy", "Category");
                childBuilder.AddAttribute(60, "Value", "ID");
                childBuilder.CloseComponent();
                childBuilder.AddMarkupContent(61, "\n                                ");
                childBuilder.OpenComponent<MultiSelectEvents<string[], FilterMenu>>(62);
                // Every change in the selected filters reruns SetSearch with SearchField.
                // SelectedFilters is already updated through ValueChanged by that point.
                childBuilder.AddAttribute(63, "ValueChange", EventCallback.Factory.Create<MultiSelectChangeEventArgs<string[]>>(this, () => SetSearch(SearchField)));
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(64, "\n                        ");

            builder.OpenElement(65, "div");
            // Single-selection list whose string value is the chosen SortMenu ID.
            builder.OpenComponent<SfListBox<string, SortMenu>>(66);
            builder.AddAttribute(67, "AllowFiltering", true);
            builder.AddAttribute(68, "FilterBarPlaceholder", Local["StructureContentList_SelectSort"].Value);
            builder.AddAttribute(69, "DataSource", SortMenuList);
            builder.AddAttribute(70, "Value", SelectedSort);
            builder.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SelectedSort = value));
            builder.AddAttribute(72, "ValueExpression", (Expression<Func<string>>)(() => SelectedSort));
            builder.AddAttribute(73, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<ListBoxFieldSettings>(74);
                childBuilder.AddAttribute(75, "Value", "ID");
                childBuilder.AddAttribute(76, "Text", "Name");
                childBuilder.CloseComponent();
                childBuilder.AddMarkupContent(77, "\n                                ");
                childBuilder.OpenComponent<ListBoxEvents<string, SortMenu>>(78);
                // A sort change reruns SetSearch, passing SearchTerm as the argument.
                childBuilder.AddAttribute(79, "ValueChange", EventCallback.Factory.Create<ListBoxChangeEventArgs<string, SortMenu>>(this, () => SetSearch(SearchTerm)));
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // These five closes end, in order, the dropdown menu div, the filter list item, the
            // ul, the fieldset and the search-bar div opened above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(80, "\n\n    ");
            builder.AddMarkupContent(81, "<div class=\"row\"><div class=\"col-2\"></div>\n        <div class=\"col-2\"></div></div>\n    ");

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "style", "min-height: 40px;");
            // ActiveFilters may be null, in which case no badges are drawn and only the empty 40px
            // strip remains.
            if (ActiveFilters != null)
            {
                foreach (string filter in ActiveFilters)
                {
                    // The same sequence numbers repeat on every pass of the loop, which is allowed
                    // because they name a source position, not an element instance.
                    builder.OpenElement(84, "span");
                    builder.AddAttribute(85, "class", "badge badge-light-primary mb-sm-0 mb-25 mr-50 mt-50");
                    // The foreach variable is a fresh variable on each pass, so each badge's
                    // lambda removes its own filter text.
                    builder.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveFilter(filter, SearchField)));
                    builder.AddContent(87, filter);
                    builder.AddMarkupContent(88, "\n                    <i class=\"bx bx-x\"></i>");
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            // Closes the section opened at the start of the search bar, so the badge strip sits
            // inside that wrapper.
            builder.CloseElement();
            builder.AddMarkupContent(89, "\n\n");

            builder.OpenElement(90, "a");
            builder.AddAttribute(91, "class", "btn btn-primary mb-1");
            // The add link carries the same TypeUid, Type and Name route values as this page.
            builder.AddAttribute(92, "href", "/CMS/Header/New/" + TypeUid + "/" + Type + "/" + Name);
            builder.AddAttribute(93, "data-i18n");
            builder.AddContent(94, Local["BTN_ADD"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(95, "\n\n");

            // Grid with paging, filtering and sorting. The visible rows come from RowTemplate,
            // while the single column below only supplies the key.
            builder.OpenComponent<SfGrid<StructuredContentHeader>>(96);
            builder.AddAttribute(97, "ID", "Grid");
            builder.AddAttribute(98, "AllowPaging", true);
            builder.AddAttribute(99, "AllowFiltering", true);
            builder.AddAttribute(100, "AllowSorting", true);
            builder.AddAttribute(101, "Width", "100%");
            // GridQuery is a base-class value handed to the grid as its query, alongside the
            // search state the base class keeps.
            builder.AddAttribute(102, "Query", GridQuery);
            builder.AddAttribute(103, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridFilterSettings>(104);
                gridBuilder.AddAttribute(105, "Type", DefaultFilterMenu);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(106, "\n    ");

                gridBuilder.OpenComponent<GridPageSettings>(107);
                // The cast to object keeps the page-size array as one attribute value.
                gridBuilder.AddAttribute(108, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(109, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(110, "\n    ");

                gridBuilder.OpenComponent<GridEvents<StructuredContentHeader>>(111);
                gridBuilder.AddAttribute(112, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, ActionFailure));
                // The success and failure handlers are base-class methods shared with the other
                // grids built on BaseGridComponent.
                gridBuilder.AddAttribute(113, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<StructuredContentHeader>>(this, this.OnGridSuccess<StructuredContentHeader>));
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(114, "\n    ");

                gridBuilder.OpenComponent<SfDataManager>(115);
                // HeaderData is handed to the data manager as request headers for its data calls.
                gridBuilder.AddAttribute(116, "Headers", HeaderData);
                gridBuilder.AddAttribute(117, "Url", ApiUrl);
                // The OData v4 adaptor turns the grid's paging, sorting and filtering into OData
                // query options appended to ApiUrl.
                gridBuilder.AddAttribute(118, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(119, "\n\n    ");

                gridBuilder.OpenComponent<GridTemplates>(120);
                // Draws each record as a card in place of a table row. The grid's column header is
                // hidden by the style block at the end.
                gridBuilder.AddAttribute(121, "RowTemplate", (RenderFragment<object>)(header => rowBuilder =>
                {
                    // structured_content_type chooses the layout. Type 0 puts title and
                    // description in the card body, type 1 puts the title in the footer, and any
                    // other value shows neither, only the badges and the menu.
                    StructuredContentHeader item = header as StructuredContentHeader;
                    bool isNews = item.Type.structured_content_type == 0;
                    bool isBanner = item.Type.structured_content_type == 1;

                    rowBuilder.OpenElement(122, "div");
                    rowBuilder.AddAttribute(123, "class", "card mb-1");
                    rowBuilder.AddAttribute(124, "style", "box-shadow: none;");
                    rowBuilder.OpenElement(125, "div");
                    rowBuilder.AddAttribute(126, "class", "card-content");
                    rowBuilder.OpenElement(127, "div");
                    // The flex class is applied only to news cards, which have a body; banner
                    // cards keep an empty wrapper.
                    rowBuilder.AddAttribute(128, "class", isNews ? "no-gutters d-flex" : "");
                    rowBuilder.AddMarkupContent(129, "<div class=\"p-50\"></div>");
                    if (isNews)
                    {
                        rowBuilder.OpenElement(130, "div");
                        rowBuilder.OpenElement(131, "div");
                        rowBuilder.AddAttribute(132, "class", "card-body");
                        rowBuilder.OpenElement(133, "h4");
                        rowBuilder.AddAttribute(134, "class", "card-title");
                        rowBuilder.AddContent(135, item.title);
                        rowBuilder.CloseElement();
                        rowBuilder.AddMarkupContent(136, "\n                                        ");
                        rowBuilder.OpenElement(137, "p");
                        rowBuilder.AddAttribute(138, "class", "card-text");
                        // The description is inserted as HTML markup rather than encoded text, so
                        // tags stored in it render as formatting.
                        rowBuilder.AddContent(139, (MarkupString)item.description);
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();
                        rowBuilder.CloseElement();
                    }
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(140, "\n                    ");

                    rowBuilder.OpenElement(141, "div");
                    rowBuilder.AddAttribute(142, "class", "card-footer border-top d-flex justify-content-between");
                    rowBuilder.OpenElement(143, "div");
                    if (isBanner)
                    {
                        rowBuilder.OpenElement(144, "h4");
                        rowBuilder.AddAttribute(145, "class", "mr-1");
                        rowBuilder.AddAttribute(146, "style", "display:inline;");
                        rowBuilder.AddContent(147, item.title);
                        rowBuilder.CloseElement();
                    }

                    // Worked case with now on the 10th. If active from the 1st with no expiry or
                    // expiry on the 20th, the row shows Active. If active from the 1st with expiry
                    // on the 5th, it shows Expired. If active but starting on the 15th, it shows
                    // no status badge. If not active, it shows Inactive whatever the dates.
                    if (item.is_active)
                    {
                        // A missing expire_date counts as never expiring, and both bounds include
                        // the current moment.
                        if (item.content_date <= DateTime.Now && (!item.expire_date.HasValue || item.expire_date.Value >= DateTime.Now))
                        {
                            rowBuilder.OpenElement(148, "span");
                            rowBuilder.AddAttribute(149, "class", "badge badge-light-success mb-sm-0 mb-25 mr-50");
                            rowBuilder.AddContent(150, Local["StructureContentList_Active"].Value);
                            rowBuilder.CloseElement();
                        }
                        else if (item.expire_date.HasValue && item.expire_date.Value < DateTime.Now)
                        {
                            rowBuilder.OpenElement(151, "span");
                            rowBuilder.AddAttribute(152, "class", "badge badge-light-danger mb-sm-0 mb-25 mr-50");
                            rowBuilder.AddContent(153, Local["StructureContentList_Expired"].Value);
                            rowBuilder.CloseElement();
                        }
                    }
                    else
                    {
                        rowBuilder.OpenElement(154, "span");
                        rowBuilder.AddAttribute(155, "class", "badge badge-light-danger mb-sm-0 mb-25 mr-50");
                        rowBuilder.AddContent(156, Local["StructureContentList_Inactive"].Value);
                        rowBuilder.CloseElement();
                    }

                    // The content date is always shown. The second badge appears only when an
                    // expire date exists.
                    rowBuilder.OpenElement(157, "span");
                    rowBuilder.AddAttribute(158, "class", "badge badge-light-primary mb-sm-0 mb-25 mr-50");
                    rowBuilder.AddContent(159, "OD: ");
                    // The "d" format uses the current culture's short date pattern.
                    rowBuilder.AddContent(160, item.content_date.ToString("d"));
                    rowBuilder.CloseElement();
                    if (item.expire_date.HasValue)
                    {
                        rowBuilder.OpenElement(161, "span");
                        rowBuilder.AddAttribute(162, "class", "badge badge-light-primary mb-sm-0 mb-25 mr-50");
                        rowBuilder.AddContent(163, "DO: ");
                        rowBuilder.AddContent(164, item.expire_date.Value.ToString("d"));
                        rowBuilder.CloseElement();
                    }
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(165, "\n                        ");

                    // Per-row actions menu holding the edit link and the delete entry.
                    rowBuilder.OpenElement(166, "div");
                    rowBuilder.AddAttribute(167, "class", "dropdown");
                    rowBuilder.AddMarkupContent(168, "<div type=\"button\" id=\"dropdownMenuButton4\" data-toggle=\"dropdown\" aria-haspopup=\"true\" aria-expanded=\"false\"><i class=\"bx bx-dots-vertical-rounded font-medium-2 cursor-pointer\"></i></div>\n                            ");
                    rowBuilder.OpenElement(169, "div");
                    rowBuilder.AddAttribute(170, "class", "dropdown-menu");
                    rowBuilder.AddAttribute(171, "aria-labelledby", "dropdownMenuButton4");
                    rowBuilder.AddAttribute(172, "x-placement", "top-start");
                    rowBuilder.AddAttribute(173, "style", "position: absolute; transform: translate3d(0px, 39px, 0px); top: 0px; left: 0px; will-change: transform;");

                    rowBuilder.OpenElement(174, "div");
                    rowBuilder.AddAttribute(175, "class", "dropdown-item");
                    rowBuilder.OpenComponent<NavLink>(176);
                    // The edit route carries the type uid, the item uid, the type number, the page
                    // name and the item title as path segments.
                    rowBuilder.AddAttribute(177, "href", $"/CMS/Header/Edit/{TypeUid}/{item.uid}/{Type}/{Name}/{item.title}");
                    rowBuilder.AddAttribute(178, "ChildContent", (RenderFragment)(linkBuilder =>
                    {
                        linkBuilder.AddMarkupContent(179, "<i class=\"bx bxs-pencil mr-1\"></i> ");
                        linkBuilder.AddContent(180, Local["StructureContentList_Edit"].Value);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.CloseElement();
                    rowBuilder.AddMarkupContent(181, "\n\n                                ");

                    rowBuilder.OpenElement(182, "div");
                    rowBuilder.AddAttribute(183, "class", "dropdown-item");
                    // The lambda captures this row's item, so each menu deletes its own uid. It
                    // returns the Task so the EventCallback awaits the delete and re-renders
                    // afterwards.
                    rowBuilder.AddAttribute(184, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDeleteHeader(item.uid)));
                    rowBuilder.AddMarkupContent(185, "<i class=\"bx bxs-trash mr-1\"></i>");
                    rowBuilder.AddContent(186, Local["StructureContentList_Delete"].Value);
                    rowBuilder.CloseElement();

                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                    rowBuilder.CloseElement();
                }));
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(187, "\n    ");

                gridBuilder.OpenComponent<GridColumns>(188);
                gridBuilder.AddAttribute(189, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(190);
                    columnsBuilder.AddAttribute(191, "Field", "uid");
                    columnsBuilder.AddAttribute(192, "HeaderText", "Uid");
                    // The grid needs a primary key to identify rows. uid serves as that key, and
                    // the column is hidden because RowTemplate draws the visible content.
                    columnsBuilder.AddAttribute(193, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(194, "Visible", false);
                    columnsBuilder.AddAttribute(195, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddAttribute(196, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Stores the created grid in GridObject after each render. OnDeleteHeader and
            // OnInitializedAsync use this reference to refresh the grid or point it at a new URL.
            builder.AddComponentReferenceCapture(197, value => GridObject = (SfGrid<StructuredContentHeader>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(198, "\n\n\n");
            // Page styles that set the grid background, hide the grid header and border, place the
            // search button inside the input, and give dropdown items a pointer cursor.
            builder.AddMarkupContent(199, "<style>\n    .e-grid .e-table {\n        background-color: #f2f4f4;\n    }\n\n    .e-headercontent {\n        display: none !important;\n    }\n\n    /* search page css */\n    /*-----------------*/\n    .search-bar-wrapper .nav.nav-tabs {\n        border-bottom-color: transparent;\n    }\n\n        .search-bar-wrapper .nav.nav-tabs .dropdown-menu {\n            margin: .53rem;\n        }\n\n        .search-bar-wrapper .nav.nav-tabs .nav-item .nav-link {\n            display: flex;\n            align-items: center;\n        }\n\n            .search-bar-wrapper .nav.nav-tabs .nav-item .nav-link i {\n                font-size: 1.4rem;\n            }\n\n    .search-bar-wrapper .search-bar .search-input .search-btn {\n        /* search-bar button */\n        position: absolute;\n        top: 5px;\n        right: 5px;\n    }\n\n        .search-bar-wrapper .search-bar .search-input .search-btn i {\n            /* search-bar icon */\n            top: 0;\n            font-size: 1.6rem;\n        }\n\n    .search-bar-wrapper .search-results .swiper-container .swiper-slide {\n        /* Swiper slide for video section */\n        background-color: #FFFFFF;\n        height: auto;\n        max-width: 18.66rem;\n        padding: .7rem;\n        cursor: pointer;\n        display: flex;\n        flex-direction: column;\n        justify-content: space-between;\n    }\n\n        .search-bar-wrapper .search-results .swiper-container .swiper-slide .slide-content .card-img-overlay i {\n            color: rgba(255, 255, 255, 0.7);\n        }\n\n    .search-bar-wrapper .search-results .swiper-button-next:after,\n    .search-bar-wrapper .search-results .swiper-button-prev:after {\n        border-radius: 50%;\n        background-color: #5A8DEE;\n        box-shadow: 0 2px 4px 0 rgba(0, 0, 0, 0.5) !important;\n    }\n\n    .search-bar-wrapper .search-results .swiper-button-next.swiper-button-disabled,\n    .search-bar-wrapper .search-results .swiper-button-prev.swiper-button-disabled {\n        display: none;\n    }\n\n\n    .dropdown-item:hover {\n        cursor: pointer;\n    }\n\n\n    .e-grid {\n        border: 0 !important;\n    }\n\n</style>");
        }
    }
}
