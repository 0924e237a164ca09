/*
 * Backs a route grid page whose toolbar has Add and Edit plus a remove-driver button that starts
 * out disabled. Selecting a row stores its uid and enables the button, and deselecting disables it
 * again. Clicking the button sends a PUT for the stored uid and then refreshes the grid.
 */
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages
{
    public partial class Routes
    {
        private SfGrid<B2BAdmin.Models.Route> cna;
        private string RemoveDriverUrl;
        private Guid RouteUid;

        private ItemModel removeDriverToolbarItem;
        private List<object> ToolbarItems;

        protected override async Task OnInitializedAsync()
        {
            ToolbarItems = new List<object>
            {
                "Add",
                "Edit",
                new ItemModel { Text = "Skloni vozača", TooltipText = "Skloni vozača", PrefixIcon = "bx bx-trash", Id = "RemoveDriver", Disabled = true }
            };
            // Strings in the list become null under the `as` cast, so only the ItemModel with this
            // Id matches. The row handlers rely on this reference being set here.
            removeDriverToolbarItem = ToolbarItems.FirstOrDefault(item => (item as ItemModel)?.Id == "RemoveDriver") as ItemModel;
            await base.OnInitializedAsync();

            BreadcrumbService.SetBreadcrumbPath(new List<Models.BreadcrumbPages>() 
            { 
                new Models.BreadcrumbPages() 
                { 
                    Name = Local["Breadcrumb_Routes"], 
                    Uri = "/Settings/Routes" 
                } 
            });

            // With BasePath "/", this gives "/api/Routes".
            ApiUrl = Configuration["BasePath"] + "api/Routes";
        }

        /// <summary>
        /// Kod koji se zove pri selektiranju reda
        /// </summary>
        public void RowSelectHandler(RowSelectEventArgs<B2BAdmin.Models.Route> args)
        {
            B2BAdmin.Models.Route newRoute = args.Data;
            // If Data is null, the stored uid and the button state stay as they were, but the page
            // still re-renders.
            if (newRoute != null)
            {
                RouteUid = newRoute.uid;
                removeDriverToolbarItem.Disabled = false;
            }

            StateHasChanged();
        }

        /// <summary>
        /// Kod koji se zove pri deselektiranju reda
        /// </summary>
        public void RowDeselectHandler(RowDeselectEventArgs<B2BAdmin.Models.Route> args)
        {
            // RouteUid is not cleared here, so it keeps the last selected row's uid.
            removeDriverToolbarItem.Disabled = true;
            StateHasChanged();
        }

        /// <summary>
        /// The Method will be triggered in OnToolbarClick event.
        /// </summary>
        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Id == "RemoveDriver")
            {
                RemoveDriverUrl = Configuration["BasePath"] + "api/RemoveDriverFromRoute/" + RouteUid.ToString();
                // The body is the button's current Disabled flag. The grid refresh below waits
                // until this request completes.
                await Http.PutAsJsonAsync<bool>(RemoveDriverUrl, removeDriverToolbarItem.Disabled, clv);
                cna.Refresh();
            }
        }
    }
}
