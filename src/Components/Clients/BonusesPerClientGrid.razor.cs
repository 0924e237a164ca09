/*
 * Points the component's ApiUrl at the BonusesPerClient endpoint under the configured BasePath
 * once it initializes, using the injected HTTP client, localizer and configuration.
 */
using Microsoft.AspNetCore.Components;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin.Models;

namespace B2BAdmin50.Components.Clients
{
    public partial class BonusesPerClientGrid
    {
        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // BasePath is joined with no separator, so "/admin/" gives
            // "/admin/api/BonusesPerClient"; a missing key concatenates as an empty string.
            ApiUrl = Configuration["BasePath"] + "api/BonusesPerClient";
        }
    }
}
