/*
 * Shows a client's shipping methods in a grid and fills the list of choices offered when a row is
 * added. On initialization the base grid component is set up, the client's id is put into the
 * header data, and the grid's API address is built from the configured base path. When the
 * toolbar's add item is clicked, the selectable shipping methods are fetched with a bearer token
 * and stored in a public list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components.Authorization;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Components.Clients
{
    public partial class ClientShippingMethods : BaseGridComponent<ShippingMethodModel>
    {
        private string token => clv;
        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        public List<ShippingMethodModel> shippingMethodsList = new List<ShippingMethodModel>();

        [Parameter]
        public Guid ClientId { get; set; }
        
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            HeaderData.Add("ClientId", ClientId.ToString());
            ApiUrl = Configuration["BasePath"] + "api/ShippingMethodBySpecificClient";
        }

        protected async Task GetShippingMethods()
        {
            string endpointUrl = Configuration["BasePath"] + "api/ShippingMethodsCmb";
            var request = new HttpRequestMessage(HttpMethod.Get, endpointUrl);
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

            var httpResponse = await Http.SendAsync(request);
            using (httpResponse)
            {
                // The body is read as JSON whatever the status code, and the old list is replaced
                // rather than merged.
                var shippingMethodResponse = await httpResponse.Content.ReadFromJsonAsync<List<ShippingMethodModel>>();
                shippingMethodsList = shippingMethodResponse;
            }
        }

        public async Task ToolbarClickHandler(ClickEventArgs args)
        {
            // Only the add item triggers the fetch; this handler does nothing for other toolbar
            // items.
            if (args.Item.Id == "Grid_add")
            {
                await GetShippingMethods();
            }
        }
    }
}
