/*
 * Shows one client's API keys with their call counts, and the call history of a chosen key. On
 * start it reads the selected client uid from local storage, then GetApiKeys fetches that client's
 * keys, totals their calls and builds the pie chart points. GetCallHistory opens the modal and
 * loads one key's calls for a month. It also records that key, so ChangeMonth can reload the same
 * key for another month.
 */
using B2BAdmin50.Models;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages.SmartApi
{
    [Route("/SmartApi/Dashboard")]
    public partial class Dashboard : ComponentBase
    {
        bool Loading = true;
        bool LoadingReport { get; set; } = false;

        private List<ApiData> ApiKeys;
        private List<CallHistory> History;
        private Guid? SelectedApiKey = null;

        public double ExplodeIndex { get; set; } = 1;

        private string ClientUid = "";

        Components.Modal Modal { get; set; }

        [Inject]
        private Blazored.LocalStorage.ILocalStorageService localStorage { get; set; }

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }
        private List<PieData> PieChartPoints;
        public string OuterRadius = "75%";
        public string ExplodeRadius = "10%";
        public int StartAngle;
        public int EndAngle = 360;
        private int TotalCount;

        /// <summary>
        /// Parses the selected option's value as the month number. SelectedApiKey.Value throws if
        /// no key has been chosen, so this only works after GetCallHistory has run once.
        /// </summary>
        private async void ChangeMonth(ChangeEventArgs e)
        {
            int SelectedMonth = Convert.ToInt32(e.Value.ToString());

            Console.WriteLine($"Month: {SelectedMonth}");
            await GetCallHistory(SelectedApiKey.Value, SelectedMonth);
        }

        protected override async Task OnInitializedAsync()
        {
            // This uid is sent as the client_id header on every later request, so it must be read
            // before GetApiKeys runs.
            string OpenedClient = await localStorage.GetItemAsync<string>("selectedClientUid");
            ClientUid = OpenedClient;
            Console.WriteLine("LocalState.SelectedClientId " + ClientUid + " --");
            // LoadingReport stays true until GetApiKeys has filled ApiKeys and the chart data.
            LoadingReport = true;
            this.StateHasChanged();

            await GetApiKeys();
        }

        public async Task GetApiKeys()
        {
            // The configured base path is joined to the action name with no separator, so it must
            // end with one.
            HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, Configuration["SmartApiBasePath"] + "GetApiKeys");
            requestMessage.Headers.Add("client_id", ClientUid);
            using var httpResponse = await Http.SendAsync(requestMessage);
            var responseData = await httpResponse.Content.ReadFromJsonAsync<List<ApiData>>();
            ApiKeys = responseData;
            // For example, keys with 3 and 5 calls give TotalCount 8 and two pie points, each
            // named by its key's ClientName.
            TotalCount = ApiKeys.Sum(ex => ex.NumberOfCalls);
            PieChartPoints = ApiKeys.Select(ex => new PieData { Name = ex.ClientName, Count = ex.NumberOfCalls }).ToList();
            Console.WriteLine($"PieChartPoints: {PieChartPoints}");
            LoadingReport = false;
            this.StateHasChanged();
        }

        public async Task GetCallHistory(Guid ApiKeyUid, int Month)
        {
            // The modal opens before the request, so it shows the previous History until the new
            // response arrives.
            Modal.Open();
            // Remembered so a later ChangeMonth reloads this same key.
            SelectedApiKey = ApiKeyUid;
            // A Guid and an int format only as hex digits, hyphens and digits, so the query values
            // are appended without escaping.
            HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, Configuration["SmartApiBasePath"] + "GetCallHistory?apiKeyUid=" + ApiKeyUid + "&Month=" + Month);
            requestMessage.Headers.Add("client_id", ClientUid);
            using var httpResponse = await Http.SendAsync(requestMessage);
            var responseData = await httpResponse.Content.ReadFromJsonAsync<List<CallHistory>>();
            History = responseData;
            this.StateHasChanged();
        }

        /// <summary>
        /// One key row from GetApiKeys. NumberOfCalls feeds both TotalCount and the pie slice size.
        /// </summary>
        public class ApiData
        {
            public Guid Uid { get; set; }
            public Guid ClientUid { get; set; }
            public string ClientName { get; set; }
            public string Key { get; set; }
            public int NumberOfCalls { get; set; }
            public DateTime CreateDate { get; set; }
        }
        /// <summary>
        /// One recorded call from GetCallHistory.
        /// </summary>
        public class CallHistory
        {
            public Guid Uid { get; set; }
            public string ClientName { get; set; }
            public string Key { get; set; }
            public string Function { get; set; }
            public string Url { get; set; }
            public DateTime CallDate { get; set; }
        }

        /// <summary>
        /// One pie slice: the ClientName label and that key's call count.
        /// </summary>
        public class PieData
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }
    }
}
