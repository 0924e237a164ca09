/*
 * Routable page at /SmartApi/InitConfiguration. Its code-behind only receives the localizer and
 * configuration through injection and holds no logic or state of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.VisualBasic;
using System.Net.Http;
using System.Security.Claims;

namespace B2BAdmin50.Pages.SmartApi
{
    [Route("/SmartApi/InitConfiguration")]
    public partial class InitConfiguration : ComponentBase
    {
        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }
        
    }
}
