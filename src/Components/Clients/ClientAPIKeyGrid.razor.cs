/*
 * Manages one client's API key over HTTP, with the shared ApiKey field as the working copy. On
 * initialization the key is fetched before ApiUrl is pointed at the key-call endpoint. Creation
 * posts the current copy and then refetches it. Activation and deactivation set the active flag
 * locally and PUT the whole object without refetching.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Primitives;
using B2BAdmin.Models;
using System.Net.Http.Json;

namespace B2BAdmin50.Components.Clients
{
    public partial class ClientAPIKeyGrid
    {
        /// <summary>
        /// Web defaults read and write camelCase property names and match names case-insensitively.
        /// </summary>
        private System.Text.Json.JsonSerializerOptions JsonOptions = new(System.Text.Json.JsonSerializerDefaults.Web);
        [Parameter]
        public Guid ClientId { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Starts as an empty instance so the view has an object before the first fetch replaces
        /// it.
        /// </summary>
        private ApiKey ApiKey = new();

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetClientApiKey();
            ApiUrl = Configuration["BasePath"] + "api/ClientApiKeyCalls";

        }

        private async Task CreateClientApiKey()
        {
            var requestUri = Configuration["BasePath"] + "api/CreateClientApiKey/" + ClientId.ToString();

            // The response is not inspected; the refetch below decides what is shown.
            await Http.PostAsJsonAsync(requestUri, ApiKey, JsonOptions);
            await GetClientApiKey();
            StateHasChanged();
        }

        private async Task DeactivateClientApiKey()
        {
            var requestUri = Configuration["BasePath"] + "api/ActivationClientApiKey/" + ClientId.ToString();
            // The flag changes in memory before the request and is not reloaded, so the view shows
            // the local value.
            ApiKey.active = false;

            await Http.PutAsJsonAsync(requestUri, ApiKey, JsonOptions);
            StateHasChanged();
        }

        private async Task ActivateClientApiKey()
        {
            var requestUri = Configuration["BasePath"] + "api/ActivationClientApiKey/" + ClientId.ToString();
            ApiKey.active = true;

            await Http.PutAsJsonAsync(requestUri, ApiKey, JsonOptions);
            StateHasChanged();
        }

        private async Task GetClientApiKey()
        {
            var requestUri = Configuration["BasePath"] + "api/ClientApiKey/" + ClientId.ToString();

            // Replaces the whole field; a JSON null body would leave it null.
            ApiKey = await Http.GetFromJsonAsync<ApiKey>(requestUri, JsonOptions);
        }

    }
}
