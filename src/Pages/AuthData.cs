/*
 * Shows authentication details for the current user on /AuthDetails, using three AuthorizeView
 * components. The first lists the user name and a table of every claim, and renders only for an
 * authorized user because it has no NotAuthorized content. The second and third show one localized
 * line each, depending on whether the user satisfies the "General" policy or is in the "Admin"
 * role. The fixed separator at the end is always rendered.
 */
using System.Net.Http;
using System.Security.Claims;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Pages
{
    [Route("/AuthDetails")]
    public class AuthData : ComponentBase
    {
        [Inject] private LocalState localState { get; set; }

        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject] private HttpClient Http { get; set; }

        [Inject] private SignOutSessionStateManager SignOutManager { get; set; }

        [Inject] private NavigationManager Navigation { get; set; }

        [Inject] private IStringLocalizer<Index> Loc { get; set; }

        [Inject] private IStringLocalizer<Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>AuthData</h3>\n\n\n\n\n\n\n\n");

            // With no Policy or Roles set, this view only requires an authenticated user, and an
            // anonymous visitor sees nothing from it.
            builder.OpenComponent<AuthorizeView>(1);
            // The cast makes the lambda a RenderFragment<AuthenticationState>: context is the
            // current authentication state, and content is the builder the fragment writes into.
            // Sequence numbers go on from the outer builder's count.
            builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "content-wrapper");
                content.AddMarkupContent(5, "<div class=\"content-header row\"></div>\n            ");

                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "content-body");
                content.AddContent(8, Local["AuthData_Username"].Value);
                content.AddContent(9, " ");
                content.AddContent(10, context.User.Identity.Name);
                content.AddMarkupContent(11, "\n                ");

                content.OpenElement(12, "table");
                content.AddAttribute(13, "class", "table");

                content.OpenElement(14, "thead");
                content.OpenElement(15, "tr");
                content.OpenElement(16, "th");
                content.AddContent(17, Local["AuthData_ClaimType"].Value);
                content.CloseElement();
                content.AddMarkupContent(18, " \n                            ");
                content.OpenElement(19, "th");
                content.AddContent(20, Local["AuthData_ClaimValue"].Value);
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.AddMarkupContent(21, "\n                    ");

                content.OpenElement(22, "tbody");
                // Adds one table row per claim in the order the principal lists them. Sequence
                // numbers 23 to 28 repeat on every pass, so the renderer matches rows by position
                // from one render to the next.
                foreach (Claim claim in context.User.Claims)
                {
                    content.OpenElement(23, "tr");
                    content.OpenElement(24, "td");
                    content.AddContent(25, claim.Type);
                    content.CloseElement();
                    content.AddMarkupContent(26, "\n                                ");
                    content.OpenElement(27, "td");
                    content.AddContent(28, claim.Value);
                    content.CloseElement();
                    content.CloseElement();
                }
                content.CloseElement();

                // Closes the table, then content-body, then the content-wrapper div, in that
                // order.
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(29, "\n\n\n\n\n");

            // The string "General" must name a policy registered with the authorization services,
            // or the check cannot be evaluated.
            builder.OpenComponent<AuthorizeView>(30);
            builder.AddAttribute(31, "Policy", "General");
            builder.AddAttribute(32, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(33, "div");
                content.AddContent(34, Local["AuthData_GeneralPolicy"].Value);
                content.CloseElement();
            }));
            builder.AddAttribute(35, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(36, "div");
                content.AddContent(37, Local["AuthData_NoGeneralPolicy"].Value);
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(38, "\n\n");

            builder.OpenComponent<AuthorizeView>(39);
            // Roles is checked against the principal's role claims; a user without an "Admin" role
            // claim gets the NotAuthorized line.
            builder.AddAttribute(40, "Roles", "Admin");
            builder.AddAttribute(41, "Authorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(42, "div");
                content.AddContent(43, Local["AuthData_RoleAdmin"].Value);
                content.CloseElement();
            }));
            builder.AddAttribute(44, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenElement(45, "div");
                content.AddContent(46, Local["AuthData_NoRoleAdmin"].Value);
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(47, "\n\n");
            builder.AddMarkupContent(48, "<div>----------------</div>");
        }
    }
}
