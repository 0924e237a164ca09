/*
 * Settings page component that, when initialized, builds its two API endpoint addresses by
 * appending fixed paths to the configured BasePath value.
 */
#pragma warning disable BL0005

using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Components.ConfigSettings
{
    [Route("/Settings/BSConfig")]
    public partial class BSConfigGrid
    {
        private Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.BSConfigModel> cna;
        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        string ApiUrlAspnetApplications;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // BasePath is joined without a separator, so it needs a trailing slash for these
            // addresses to form valid paths.
            ApiUrl = Configuration["BasePath"] + "api/BSConfig";
            ApiUrlAspnetApplications = Configuration["BasePath"] + "api/GetAspnetApplications";
        }
    }
}
#pragma warning restore BL0005
