/*
 * Serves the /onboarding route by rendering ConfigSettingsView with no parameters, so everything
 * shown comes from that component itself.
 */
namespace B2BAdmin50.Pages
{
    using Components;
    using Components.ConfigSettings;

    using Localization;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;

    using System.Net.Http;

    [Route("/onboarding")]
    public class OnboardingPage : ComponentBase
    {
        #region Accessors

        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        #endregion Accessors

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The child receives no attributes, so it relies on nothing from this page's state.
            builder.OpenComponent<ConfigSettingsView>(0);
            builder.CloseComponent();
        }
    }
}
