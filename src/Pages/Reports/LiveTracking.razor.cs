/*
 * Loads the seller list for a live tracking report page, lets the user pick one seller, and
 * refreshes the data every minute. On init it sets the breadcrumb, fetches the list, then starts a
 * repeating timer; each tick reloads the list and asks the Map and Notifications child components
 * to refresh. Selecting a seller toggles SelectedUserUid and passes it to both children. The map
 * only receives a non-null id when that seller has nonzero coordinates; otherwise a warning toast
 * is shown.
 */
using B2BAdmin50.Components;
using B2BAdmin50.Components.Reports.LiveTracking;
using B2BAdmin50.Models;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor.Notifications;
using System.Net.Http;
using System.Net.Http.Json;

namespace B2BAdmin50.Pages.Reports
{
    public partial class LiveTracking : BaseComponent
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        public string FilterComercialName { get; set; } = "";

        public List<SellermanReportList> Users { get; set; }
        /// <summary>
        /// Null means no seller is selected; SelectUser toggles this value.
        /// </summary>
        public Guid? SelectedUserUid { get; set; }

        SfToast ToastObj;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages()
                {
                    Name = Local["LiveTracking"],
                    Uri = "/analytic/live"
                }
            });

            // The list is loaded before the timer starts, so Users is filled before the first
            // tick.
            await Show();
            StasrtTimer();
        }

        private async Task Show()
        {
            // The URL is the configured BasePath plus a fixed report route, and the response
            // replaces Users entirely.
            Users = await Http.GetFromJsonAsync<List<SellermanReportList>>(Configuration["BasePath"] + $"api/report/GetSellermansWithAddtional(true,true)", clv);
            StateHasChanged();
        }

        Notifications Notifications;
        Map Map;

        private void SelectUser(Guid Uid)
        {
            // Clicking the already selected seller clears the selection, and the map is told here
            // because the branch below only handles non-null ids.
            if (SelectedUserUid != Uid)
                SelectedUserUid = Uid;
            else
            {
                Console.WriteLine("SelectedUserUid = null");
                SelectedUserUid = null;
                Map.SetUserUid(SelectedUserUid);
            }

            if (SelectedUserUid != null)
            {
                var user = Users.Where(ex => ex.Uid == SelectedUserUid).FirstOrDefault();
                if(user != null)
                {
                    // Null or zero in either coordinate counts as no GPS data, and the map keeps
                    // its previous seller id in that case.
                    if (user.last_latitude == 0 || user.last_longitude == 0 || user.last_latitude == null || user.last_longitude == null)
                    {
                        ToastObj.Title = Local["NOTIFY_GeneralTitle"];
                        ToastObj.Content = "Za komercijalistu " + user.Name + " ne postoje podaci o GPS lokaciji.";
                        ToastObj.CssClass = "e-toast-warning";
                        ToastObj.Icon = "bx bx-x";
                        ToastObj.Timeout = 2500;

                        ToastObj.Show();
                    }
                    else
                    {
                        Map.SetUserUid(SelectedUserUid);
                    }
                }
            }    

            // Notifications always receive the current id, including null after a deselect.
            Notifications.SetUserUid(SelectedUserUid);

            StateHasChanged();
        }

        //timer
        public async Task StasrtTimer()
        {
            System.Timers.Timer aTimer = new System.Timers.Timer();
            // The interval is in milliseconds, so 60000 is one minute, and the timer repeats
            // because AutoReset defaults to true.
            aTimer.Interval = 60000;

            aTimer.Elapsed += TimerOnElapsed;

            aTimer.Start();
        }

        /// <summary>
        /// Without a SynchronizingObject, System.Timers.Timer raises Elapsed on a thread-pool
        /// thread rather than in the component's render context.
        /// </summary>
        private void TimerOnElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Console.WriteLine("timer");

            Show();
            Map.RenderUsers();
            Notifications.Get();
        }
    }
}
