/*
 * Maps /authentication/{action} to RemoteAuthenticatorView and passes the route segment through as
 * Action, so that the WebAssembly authentication library handles each sign-in or sign-out step
 * itself.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Pages
{
    [Route("/authentication/{action}")]
    public class Authentication : ComponentBase
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Filled from the {action} route segment, whose name matches without regard to case.
        /// </summary>
        [Parameter] public string Action { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RemoteAuthenticatorView>(0);
            builder.AddAttribute(1, "Action", Action);
            builder.CloseComponent();
        }
    }
}
