/*
 * Grid component for sales list items that opens a confirmation dialog from the toolbar and lets
 * outside callers trigger a rerender or a grid data refresh. The toolbar handler opens the dialog
 * only when the clicked item's Id is "Click", and both dialog buttons just close it again by
 * clearing the same visibility flag.
 */
using System;
using Microsoft.AspNetCore.Components;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin.ViewModels;
using Syncfusion.Blazor.Navigations;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public partial class ImportSalesItems : BaseGridComponent<SalesListItemModel>
    {
        private Syncfusion.Blazor.Grids.SfGrid<SalesListItemModel> cna;
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        private bool IsDialogDeleteVisible { get; set; }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Rerenders this component only, without reloading the grid's data as Refresh does.
        /// </summary>
        public void RefreshMe()
        {
            StateHasChanged();
        }

        public void Refresh()
        {
            Console.WriteLine("refresh");
            // cna is used directly, so Refresh must only be called once the grid reference has
            // been assigned.
            this.cna.Refresh();
        }


        private async Task OnEmptyListOK()
        {
            IsDialogDeleteVisible = false;
        }

        public void ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "Click")
            {
                IsDialogDeleteVisible = true;
            }
        }

        private async Task OnEmptyListCancel()
        {
            IsDialogDeleteVisible = false;
        }
    }
}
