/*
 * Provides shared behaviour for Syncfusion grid pages over items of type TItem: it turns a search
 * term, selected filter strings and a selected sort string into a Syncfusion Query, and maps grid
 * events to localized info and error messages. SetSearch is the entry point for rebuilding
 * GridQuery; it calls CheckMultiSelect and sets ActiveFilters, and RemoveFilter edits
 * SelectedFilters before calling SetSearch again. Derived components supply the markup, bind the
 * Grid, dm and Dialog references, and route grid events to these handlers. After every render, an
 * OData adaptor on dm has its update method set to PUT.
 */
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Syncfusion.Blazor.Navigations;
using System.Threading.Tasks;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using B2BAdmin.ViewModels.Core;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Popups;
using System.Text.Json;

namespace B2BAdmin50.Components
{
    public class BaseGridComponent<TItem> : BaseComponent
    {
        [Inject] private IJSRuntime Js { get; set; }
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        [Parameter] public string ApiUrl { get; set; }
        public int DefaultPageSize { get; set; } = 15;
        /// <summary>
        /// Page size choices offered to the pager; DefaultPageSize is the first of them.
        /// </summary>
        public int[] DefaultPageSizes { get; set; } = new int[3] { 15, 25, 50 };
        public FilterType DefaultFilterMenu { get; set; } = FilterType.Menu;

        //Grid FilterMenu
        public List<FilterMenu> FilterMenuList { get; set; } = new List<FilterMenu>();
        //Grid SortMenu
        public List<SortMenu> SortMenuList { get; set; } = new List<SortMenu>();

        public string SearchTerm { get; set; }

        /// <summary>
        /// Each entry is an encoded filter of the form field|operator|type|value, and it also
        /// serves as the ID of the matching FilterMenu entry.
        /// </summary>
        public string[] SelectedFilters { get; set; }

        /// <summary>
        /// Encoded as field|direction; SetSearch splits on the pipe and needs both parts to be
        /// present.
        /// </summary>
        public string SelectedSort { get; set; }

        public bool EnableSelectionOrders { get; set; } = false;

        public Query GridQuery { get; set; } = new Query();

        /// <summary>
        /// Display names of the selected filters, rebuilt by SetSearch; it is null when no filter
        /// is selected.
        /// </summary>
        public List<string> ActiveFilters { get; set; }

        public object DialogParams = new { @params = new { header = "Custom Dialog header" } };

        public class FilterMenu
        {
            public string Name { get; set; }
            public string Category { get; set; }
            public string ID { get; set; }
        }

        public class SortMenu
        {
            public string Name { get; set; }
            public string Direction { get; set; }
            public string ID { get; set; }
        }

        protected SfGrid<TItem> Grid;
        protected List<BoolFilterValue> boolFilterValues = new List<BoolFilterValue>();

        private bool DeleteConfirm { get; set; }
        private SfDialog Dialog;

        /// <summary>
        /// Renders nothing; derived components override this to supply the grid markup.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }

        public void SetSearch(string field)
        {
            // Starts from an empty query so that an earlier search, filter or sort is not carried
            // into the new one.
            GridQuery = new Query();

            if (!string.IsNullOrEmpty(SearchTerm))

            {
                // Case-insensitive contains match on the single column named by field.
                GridQuery = GridQuery.Where(field, "contains", SearchTerm, true, false);
            }

            if (SelectedFilters != null && SelectedFilters.Any())
            {
                // Appends the filter conditions to the query, after the search condition.
                CheckMultiSelect();

                ActiveFilters = new List<string>();

                foreach (var item in SelectedFilters)
                {

                    // Looks up the display name by matching the encoded filter string against
                    // FilterMenu.ID.
                    ActiveFilters.Add(FilterMenuList.Where(ex => ex.ID == item).FirstOrDefault().Name);
                }
            }
            else
            {
                ActiveFilters = null;
            }

            if (!string.IsNullOrEmpty(SelectedSort))
            {
                var SelectedSortItems = SelectedSort.Split("|");
                var Field = SelectedSortItems[0];
                var Direction = SelectedSortItems[1];

                // The sort is applied last, after search and filters.
                GridQuery = GridQuery.Sort(Field, Direction);
            }
        }

        /// <summary>
        /// Builds one WhereFilter per SelectedFilters entry and adds them all to GridQuery in a
        /// single Where call; this extends the query as it stands rather than replacing it.
        /// </summary>
        public void CheckMultiSelect()
        {
            List<WhereFilter> whereFilters = new List<WhereFilter>();

            if (SelectedFilters != null && SelectedFilters.Any())
            {
                foreach (var item in SelectedFilters)
                {
                    var ObjectItems = item.Split("|");
                    var field = ObjectItems[0];
                    var operators = ObjectItems[1];
                    var type = ObjectItems[2];
                    object keyItem = null;

                    if (type == "boolean")
                    {
                        // Only the exact text "true" gives true; any other text gives false. For
                        // example, "IsActive|equal|boolean|true" becomes Field IsActive, Operator
                        // equal, value true.
                        keyItem = ObjectItems[3] == "true" ? true : false;
                    }

                    if (type == "decimal")
                    {
                        // For type names other than boolean and decimal, keyItem stays null.
                        keyItem = decimal.Parse(ObjectItems[3]);
                    }

                    whereFilters.Add(new WhereFilter() { Field = field, Operator = operators, value = keyItem });
                }

                GridQuery = GridQuery.Where(whereFilters);
            }
        }

        /// <summary>
        /// The ID argument is matched against a FilterMenu Name, the same text that ActiveFilters
        /// shows; that entry's encoded ID is then removed from SelectedFilters and the query is
        /// rebuilt for field.
        /// </summary>
        public void RemoveFilter(string ID, string field)
        {
            var filter = FilterMenuList.Where(ex => ex.Name == ID).FirstOrDefault();
            int index = Array.IndexOf(SelectedFilters, filter.ID);
            List<string> list = new List<string>(SelectedFilters);
            list.RemoveAt(index);
            SelectedFilters = list.ToArray();

            SetSearch(field);
        }

        public void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        /// <summary>
        /// Awaits the export, unlike ToolbarClick, which starts the same export without awaiting
        /// it.
        /// </summary>
        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                await this.Grid.ExcelExport();
            }
        }

        /// <summary>
        /// Cancels a grid delete request and opens the confirmation dialog while DeleteConfirm is
        /// false; other request types pass through unchanged.
        /// </summary>
        public void OnActionBegin<T>(ActionEventArgs<T> Args)
        {
            if (Args.RequestType.ToString() == "Delete")
            {
                if (!DeleteConfirm)
                {
                    Args.Cancel = true;
                    this.Dialog.Show();
                }
            }
        }

        public SfDataManager dm { get; set; }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Options for yes/no filter dropdowns: Id 0 is a blank choice, 1 is the localized yes
            // and 2 is the localized no.
            this.boolFilterValues = new List<BoolFilterValue>()
            {
                new BoolFilterValue() { Id = 0, Text = "" },
                new BoolFilterValue() { Id = 1, Text = Local["DROPDOWN_YES"] },
                new BoolFilterValue() { Id = 2, Text = Local["DROPDOWN_NO"] }
            };
        }

        public class BoolFilterValue
        {
            public int Id { get; set; }
            public string Text { get; set; }
        }

        public void ActionFailure(FailureEventArgs args)
        {
            ErrorMessage = "Error " + args.Error.Message;
            StateHasChanged();
        }

        /// <summary>
        /// Expects the inner exception message to be a JSON ApiError, and chooses the error text by
        /// its errorType.
        /// </summary>
        protected void OnGridFail<T>(FailureEventArgs args)
        {
            ApiError Error = null;
            try
            {
                Error = JsonSerializer.Deserialize<ApiError>(args.Error.InnerException.Message);

                switch (Error.errorType)
                {
                    case ApiErrorType.General:
                        ErrorMessage = Local["ErrorOccurred"];
                        InfoMessage = "";
                        break;

                    case ApiErrorType.AreaNoExists:
                        // For a missing area, the message sent by the server is used as the
                        // localization key.
                        ErrorMessage = Local[Error.message];
                        InfoMessage = "";
                        break;

                    default:
                        ErrorMessage = Local["ServerError"];
                        InfoMessage = "";
                        break;
                }
            }
            catch (Exception)
            {
                // Any failure while reading the error, such as a missing inner exception or
                // non-JSON text, falls back to the generic server error; InfoMessage is left
                // unchanged on this path.
                ErrorMessage = Local["ServerError"];
            }

            // Runs whether or not the error could be read, so the grid always leaves edit mode
            // after a failure.
            this.Grid.CloseEdit();
        }

        /// <summary>
        /// Scrolls the page to the top so the message is visible, then sets a saved message for
        /// Edit or Add and a deleted message for Delete, clearing any earlier error.
        /// </summary>
        protected void OnGridSuccess<T>(ActionEventArgs<T> args)
        {
            Js.InvokeVoidAsync("window.scrollToTopSmooth");

            if (args.Action == "Edit" || args.Action == "Add")
            {
                InfoMessage = Local["MSG_INFO_DATA_SAVED"];
                ErrorMessage = "";
            }

            if (args.Action == "Delete")
            {
                InfoMessage = Local["MSG_INFO_DATA_DELETED"];
                ErrorMessage = "";
            }
        }

        /// <summary>
        /// Runs after every render, so an OData adaptor attached to dm at any time is switched to
        /// PUT for updates once dm is set.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (this.dm != null)
            {
                if (this.dm.DataAdaptor is ODataAdaptor oda)
                {

                    RemoteOptions opt = oda.Options;
                    opt.UpdateType = HttpMethod.Put;
                    // The changed options are assigned back to the adaptor.
                    oda.Options = opt;
                }
            }
        }





    }
}
