/*
 * Page at /SiteSettings that shows a Syncfusion grid of site settings and builds its data endpoint
 * from the configured base path when it initializes.
 */
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Components.ConfigSettings
{
    [Route("/SiteSettings")]
    public partial class SiteSettingsGrid : BaseGridComponent<SiteSettingsModel>
    {
        private Syncfusion.Blazor.Grids.SfGrid<SiteSettingsModel> cna;
        private string ApiUrlAspnetApplications;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Plain concatenation adds no separator, so BasePath must end with a slash. The
            // injected Configuration is already set by the time this runs.
            ApiUrl = Configuration["BasePath"] + "api/SiteSettings";
            ApiUrlAspnetApplications = Configuration["BasePath"] + "api/GetAspnetApplications/";
        }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        IConfiguration Configuration { get; set; }
    }
}
