/*
 * Routes /PlatformConfiguration to a page whose entire render output is one ApplicationSelector
 * component, passed no parameters; a localizer and the configuration are injected but not read by
 * the render code shown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
namespace B2BAdmin50.Pages
{
    [Route("/PlatformConfiguration")]
    public class PlatformConfiguration : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ApplicationSelector>(0);
            builder.CloseComponent();
        }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
    }
}
