/*
 * Sends the user to the sign-in page as soon as the component initializes. It passes the full
 * current address, escaped, as the return URL, so sign-in brings the user back to the page they
 * asked for.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;

namespace B2BAdmin50.Shared
{
    public class RedirectToLogin : ComponentBase
    {
        [Inject]
        private NavigationManager Navigation { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Paths already under "authentication/" are skipped, which also keeps the sign-in pages
        /// from redirecting to themselves.
        /// </summary>
        protected override void OnInitialized()
         {
             // MainLayout, rendered first, may already have sent the user to sign-in.
             if (!Navigation.ToBaseRelativePath(Navigation.Uri).StartsWith("authentication/"))
                 Navigation.NavigateTo("authentication/login?returnUrl=" + Uri.EscapeDataString(Navigation.Uri));
         }
    }
}
