using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Timers;
using System.Web;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// Placeholder page: it renders nothing yet. Its injected services are left unused.
    /// </summary>
    public class Discounts : ComponentBase
    {
        /// <summary>
        /// The empty override makes the component produce no markup at all.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }

        /// <summary>
        /// Injected for when the page is filled in; nothing reads it yet.
        /// </summary>
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

    }
}
