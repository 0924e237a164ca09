/*
 * Serves /Settings/Users by rendering a ClientUsersGrid with ClientId set to Guid.Empty. The page
 * derives from ComponentBase rather than BaseComponent and sets no breadcrumb.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components.Rendering;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using B2BAdmin50.Components.Clients;

namespace B2BAdmin50.Pages.Config
{
    [Route("/Settings/Users")]
    public class Users : ComponentBase
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<B2BAdmin50.Components.Clients.ClientUsersGrid>(0);
            // Guid.Empty is passed in place of an id for a particular client, since the page has
            // no route parameter that could supply one.
            __builder.AddAttribute(1, "ClientId", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Guid>(System.Guid.Empty));
            __builder.CloseComponent();
        }
    }
}
