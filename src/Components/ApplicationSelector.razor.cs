/*
 * Loads the list of applications when the component initializes. The request URI is built from the
 * BasePath configuration value. The JSON response is deserialized into a list of
 * AspnetApplicationModel and stored on the component.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public partial class ApplicationSelector
    {


        [Inject] private HttpClient Http { get; set; }
        /// <summary>
        /// A new random Guid is created for each component instance.
        /// </summary>
        public Guid _boundID = Guid.NewGuid();
        [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        string uriGetApp;
        protected async override Task OnInitializedAsync()
        {
            uriGetApp = Configuration["BasePath"] + $"api/GetApplications";
            await GetApplications();
            await base.OnInitializedAsync();
        }


        private async Task GetApplications()
        {
            // The whole list is replaced. A non-success status makes GetFromJsonAsync throw, which
            // leaves aplicationGroups as it was.
            var response = await Http.GetFromJsonAsync<List<AspnetApplicationModel>>(uriGetApp);
            this.aplicationGroups = response;
        }
    }
}
