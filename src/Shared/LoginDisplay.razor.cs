/*
 * Shows the signed-in user's name, initials avatar and selected client in the header, with a
 * dropdown that links to client selection and a logout action. On initialization it reads the
 * user's "oid" claim, requests an access token and fetches the selected client from the API. It
 * then copies the result into the static client fields, the injected LocalState and browser local
 * storage. Rendering goes through AuthorizeView, so the markup appears only for an authenticated
 * user, and anonymous users get an empty fragment. The first render can run before the fetch
 * finishes, so clientName may still be empty or hold an earlier value until the component renders
 * again.
 */
using B2BAdmin.ViewModels;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Shared
{
    public class LoginDisplay : ComponentBase
    {
        /// <summary>
        /// Holds the value of the user's first "oid" claim; it is set only in OnInitializedAsync
        /// and used to build the client lookup URL.
        /// </summary>
        private string userId;
        /// <summary>
        /// Static, so one value is shared by every LoginDisplay instance in the app and survives
        /// the component being recreated; it starts empty, so the Contains check in the render has
        /// a string to work on before the first fetch.
        /// </summary>
        private static string clientName = "";
        /// <summary>
        /// Static like clientName and overwritten from the fetched client on each initialization.
        /// </summary>
        private static bool connectionString = false;

        /// <summary>
        /// Supplied by the cascading authentication state above this component; OnInitializedAsync
        /// awaits it to read the user.
        /// </summary>
        [CascadingParameter]
        protected Task<AuthenticationState> AuthStat { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private LocalState LocalState { get; set; }
        [Inject]
        SignOutSessionStateManager SignOutManager { get; set; }
        [Inject]
        private NavigationManager Navigation { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Built during initialization by plain concatenation, e.g. a BasePath of "{base}/" and
        /// user id abc give "{base}/api/GetSelectedClient/abc"; nothing is inserted between the
        /// setting and "api", so the setting must end with a slash.
        /// </summary>
        public string uriSelectedClient { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can diff trees; they run on
        /// through the nested fragments, which is why NotAuthorized takes 43 after the Authorized
        /// fragment's last number, 42.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            RenderFragment<AuthenticationState> authorized = context => authorizedBuilder =>
            {
                // Contains is an ordinal, case-sensitive match, so a client or user name
                // containing "Demo" shows the red banner styled below, while "demo" does not.
                if (clientName.Contains("Demo") || context.User.Identity.Name.Contains("Demo"))
                {
                    authorizedBuilder.AddMarkupContent(2, "<div class=\"demo-message\">DEMO</div>");
                }

                authorizedBuilder.OpenElement(3, "a");
                authorizedBuilder.AddAttribute(4, "class", "dropdown-toggle nav-link dropdown-user-link");
                authorizedBuilder.AddAttribute(5, "href", "#");
                authorizedBuilder.AddAttribute(6, "role", "button");
                authorizedBuilder.AddAttribute(7, "data-toggle", "dropdown");
                authorizedBuilder.AddAttribute(8, "aria-expanded", "false");

                authorizedBuilder.OpenElement(9, "div");
                authorizedBuilder.AddAttribute(10, "class", "user-nav d-sm-flex d-none");
                authorizedBuilder.OpenElement(11, "span");
                authorizedBuilder.AddAttribute(12, "class", "user-name");
                authorizedBuilder.AddContent(13, context.User.Identity.Name);
                authorizedBuilder.CloseElement();
                authorizedBuilder.AddMarkupContent(14, "\n                ");
                authorizedBuilder.OpenElement(15, "span");
                authorizedBuilder.AddAttribute(16, "class", "user-status text-muted");
                authorizedBuilder.AddContent(17, clientName);
                authorizedBuilder.CloseElement();
                authorizedBuilder.CloseElement();
                authorizedBuilder.AddMarkupContent(18, "\n\n            ");

                // Takes the first character of each space-separated word and upper-cases it, e.g.
                // "alpha  beta gamma" gives "ABG"; repeated spaces produce no empty words, and a
                // name with no words leaves the avatar empty.
                var initials = string.Concat(context.User.Identity.Name
                    .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(x => x.Length >= 1)
                    .Select(x => char.ToUpper(x[0])));

                authorizedBuilder.OpenElement(19, "span");
                authorizedBuilder.OpenElement(20, "div");
                authorizedBuilder.AddAttribute(21, "class", "avatar mr-1 bg-primary");
                authorizedBuilder.OpenElement(22, "span");
                authorizedBuilder.AddAttribute(23, "class", "avatar-content");
                authorizedBuilder.AddContent(24, initials);
                authorizedBuilder.CloseElement();
                authorizedBuilder.CloseElement();
                authorizedBuilder.CloseElement();
                authorizedBuilder.CloseElement();
                authorizedBuilder.AddMarkupContent(25, "\n\n        ");

                authorizedBuilder.OpenElement(26, "div");
                authorizedBuilder.AddAttribute(27, "class", "dropdown-menu dropdown-menu-right pb-0");
                // NavLink renders the anchor itself and can add an active class when the current
                // URL matches the "SelectClient" href.
                authorizedBuilder.OpenComponent<NavLink>(28);
                authorizedBuilder.AddAttribute(29, "class", "dropdown-item");
                authorizedBuilder.AddAttribute(30, "href", "SelectClient");
                // The link's child content is built with its own builder, and its label comes from
                // the localizer, so it follows the current culture.
                RenderFragment linkContent = linkBuilder =>
                {
                    linkBuilder.AddMarkupContent(32, "<i class=\"bx bx-file-blank mr-50\"></i>\n                ");
                    linkBuilder.OpenElement(33, "span");
                    linkBuilder.AddAttribute(34, "class", "menu-title");
                    linkBuilder.AddAttribute(35, "data-i18n");
                    linkBuilder.AddContent(36, Local["SelectClient_SelectCL"].Value);
                    linkBuilder.CloseElement();
                };
                authorizedBuilder.AddAttribute(31, "ChildContent", linkContent);
                authorizedBuilder.CloseComponent();
                authorizedBuilder.AddMarkupContent(37, "             \n\n            <div class=\"dropdown-divider mb-0\"></div>\n\n            ");

                authorizedBuilder.OpenElement(38, "a");
                authorizedBuilder.AddAttribute(39, "class", "dropdown-item");
                authorizedBuilder.AddAttribute(40, "href", "#");
                // The callback is created with this component as receiver, so the component
                // re-renders after BeginLogout completes.
                authorizedBuilder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BeginLogout));
                authorizedBuilder.AddMarkupContent(42, "<i class=\"bx bx-power-off mr-50\"></i>\n                Logout\n            ");
                authorizedBuilder.CloseElement();
                authorizedBuilder.CloseElement();
            };

            // Anonymous users see nothing here; MainLayout is where they are sent to sign-in.
            RenderFragment<AuthenticationState> notAuthorized = context => notAuthorizedBuilder => { };

            builder.OpenComponent<AuthorizeView>(0);
            builder.AddAttribute(1, "Authorized", authorized);
            builder.AddAttribute(43, "NotAuthorized", notAuthorized);
            builder.CloseComponent();
            builder.AddMarkupContent(44, "\n\n");
            // The style block is emitted on every render, whether or not the banner is shown.
            builder.AddMarkupContent(45, "<style>\n    .demo-message {\n        position: fixed;\n        bottom: 0;\n        left: 260px;\n        background-color: var(--red);\n        color: white;\n        width: 100%;\n        text-align: center;\n    }\n</style>");
        }

        /// <summary>
        /// Sign-out state is recorded in session storage before navigating, because the logout page
        /// checks for it and does not complete a sign-out that was not started this way.
        /// </summary>
        private async Task BeginLogout(MouseEventArgs args)
        {
            await SignOutManager.SetSignOutState();
            Navigation.NavigateTo("authentication/logout");
        }

        protected override async Task OnInitializedAsync()
        {
            // Awaiting the cascaded task holds initialization until the authentication state is
            // known.
            var user = (await AuthStat).User;

            if (user.Identity.IsAuthenticated)
            {
                // A user without an "oid" claim skips the lookup entirely, so the static fields,
                // LocalState and local storage keep whatever they held.
                if (user.Claims.Any(x => x.Type == "oid"))
                {
                    // If the user has several "oid" claims, only the first is used.
                    userId = user.Claims.Where(x => x.Type == "oid").FirstOrDefault().Value;

                    uriSelectedClient = Configuration["BasePath"] + $"api/GetSelectedClient/{userId}";

                    // The token string stays empty when TryGetToken fails, e.g. when the provider
                    // reports that an interactive redirect is required.
                    var tokenResult = await TokenProvider.RequestAccessToken();
                    string accessToken;
                    AccessToken token;
                    accessToken = string.Empty;
                    if (tokenResult.TryGetToken(out token))
                        accessToken = token.Value;

                    // The token string is handed to this GetFromJsonAsync overload along with the
                    // URL; the response carries the selected client and the master client id.
                    var getSelectedClientResponse = await Http.GetFromJsonAsync<GetSelectedClientResponse>(uriSelectedClient, accessToken);

                    clientName = getSelectedClientResponse.SelectedClient.Name;
                    connectionString = getSelectedClientResponse.SelectedClient.ConnectionString;

                    // LocalState is an injected shared service, so other components that read it
                    // see the selected client once this completes.
                    LocalState.SelectedClientName = getSelectedClientResponse.SelectedClient.Name;
                    LocalState.SelectedClientId = getSelectedClientResponse.SelectedClient.Id;
                    // True only when the selected client's Id equals MasterClientId; with nullable
                    // ids, two nulls also compare equal.
                    LocalState.IsMaster = getSelectedClientResponse.SelectedClient.Id ==
                        getSelectedClientResponse.MasterClientId ? true : false;

                    // Name and id are saved in browser storage under "selectedClientName" and
                    // "selectedClientUid", with the id unwrapped through .Value before storing.
                    await localStorage.SetItemAsStringAsync("selectedClientName", getSelectedClientResponse.SelectedClient.Name);
                    await localStorage.SetItemAsync("selectedClientUid", getSelectedClientResponse.SelectedClient.Id.Value);
                }
            }

            await base.OnInitializedAsync();
        }

        private void OnLocalStateChanged()
        {
        }
    }
}
