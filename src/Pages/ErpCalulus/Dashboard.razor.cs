/*
 * Page at /ERP/Calculus/Dashboard whose code-behind only receives the localizer and configuration
 * and holds no logic of its own.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Pages.ErpCalulus
{
    [Route("/ERP/Calculus/Dashboard")]
    public partial class Dashboard : ComponentBase
    {
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
  

    }
}
