/*
 * Code-behind for a Blazor component that shows sales items in a Syncfusion grid and reports
 * checkbox selection changes to its parent through the ItemAdded and ItemRemoved callbacks. The
 * parent's salesItems collection is the shared state: after each data bind, the grid re-selects
 * the rows whose uid appears there. This keeps the visible checkboxes in line with what the parent
 * already holds when the grid reloads or changes view. The endpoint address is built from
 * configuration during initialization.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using B2BAdmin.Models;
using Syncfusion.Blazor.Grids;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;
using System.Collections.ObjectModel;
using System.Linq;



namespace B2BAdmin50.Components
{
    public partial class ProductSelector :BaseGridComponent<SalesItem>
    {
        [Inject] private LocalState localState { get; set; }
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private HttpClient Http { get; set; }

        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        private SfGrid<SalesItem> Grid;
        public string SelectedValue;

        IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        public string ApiSalesItemUrl { get; set; }
        private string tokenString = "";

        [Parameter] public EventCallback<SalesItem> ItemAdded { get; set; }
        [Parameter] public EventCallback<SalesItem> ItemRemoved { get; set; }

        [Parameter] public ObservableCollection<SalesItem> salesItems { get; set; }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            ApiSalesItemUrl = Configuration["BasePath"] + "api/salesitem";
        }

        public void ToolbarClick(ClickEventArgs args)
        {
        }

        public List<double> SelectedRowIndexes { get; set; }
        public double[] TotalValue { get; set; }
        public List<SalesItem> SelectedItems => Grid.GetSelectedRecords().Result;
        /// <summary>
        /// When the header checkbox selects all rows, ItemAdded is raised once for each record the
        /// grid reports as selected. A single row click raises it only for that row.
        /// </summary>
        public async Task OnRowSelected(RowSelectEventArgs<SalesItem> args)
        {
            if (args.IsHeaderCheckboxClicked)
            {
                foreach (SalesItem item in SelectedItems)
                {
                    await ItemAdded.InvokeAsync(item);
                }
            }
            else
            {
                await ItemAdded.InvokeAsync(args.Data);
            }
            StateHasChanged();
        }

        public async Task OnRowDeselected(RowDeselectEventArgs<SalesItem> args)
        {
            // Header-checkbox deselection is handled in OnRowDeselecting, so it is skipped here.
            if (!args.IsHeaderCheckboxClicked)
                await ItemRemoved.InvokeAsync(args.Data);
            StateHasChanged();
        }
        public async Task OnRowDeselecting(RowDeselectEventArgs<SalesItem> args)
        {
            // This handler runs before the rows are cleared, so SelectedItems still lists every
            // row to report as removed.
            if (args.IsHeaderCheckboxClicked)
            {
                foreach (SalesItem item in SelectedItems)
                {
                    await ItemRemoved.InvokeAsync(item);
                }
            }
            StateHasChanged();
        }

        public async Task OnDataBound()
        {
            var dataEnum = await Grid.GetCurrentViewRecords();
            // i counts positions within the current view, not the whole data set. For example,
            // with view uids A, B, C and C in salesItems, index 2 is selected.
            int i = 0;
            var l = new List<double>();
            foreach (var si in dataEnum)
            {
                if (salesItems.Any(x => x.uid == si.uid))
                {
                    l.Add(i);
                }
                i++;
            }
            await Grid.SelectRows(l.ToArray());
        }
        public async Task OnCommandClick(CommandClickEventArgs<SalesItem> args)
        {
           
        }



        public void Refresh()
            => Grid.Refresh();
    }
}
