/*
 * Base class for components that need the signed-in user and an API token. On initialization it
 * clears the shared messages and reads the user's oid, language and name claims. If the language
 * claim calls for a different stored culture, it saves that culture and reloads the page. It then
 * requests an access token and stores it as a bearer Authorization header. The static ErrorMessage
 * and InfoMessage feed InfoPanelContent, which renders them as alerts.
 */
namespace B2BAdmin50.Components
{
    #region using

    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
    using B2BAdmin50.Models;
    using Blazored.LocalStorage;
    using B2BAdmin50.Helpers;
    using Blazored.SessionStorage;
    #endregion

    public class BaseComponent : ComponentBase
    {
        public string ClearSession;

        /// <summary>
        /// Renders nothing itself; a derived component supplies its own markup by overriding this.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
        [CascadingParameter] private Task<AuthenticationState> authenticationStateTask { get; set; }
        [Inject] public IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] public IMenuService MenuService { get; set; }
        [Inject] private ISessionStorageService sessionStorage { get; set; }

        [Inject] private NavigationManager NavigationM { get; set; }

        [Inject] private ILocalStorageService localStorage { get; set; }

        [Inject] private IAuthorizationService AuthorizationService { get; set; }
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }

        [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }
        protected AccessTokenResult accessTokenResult { get; set; }
        /// <summary>
        /// Holds the raw access token after initialization, or an empty string when no token could
        /// be obtained.
        /// </summary>
        protected string clv = "";
        protected string UserId { get; set; }
        protected string UserName { get; set; }


        /// <summary>
        /// These are static, so every component deriving from this class shares one message, and
        /// whichever component initializes next resets it.
        /// </summary>
        protected static string ErrorMessage { get; set; } = "";
        protected static string InfoMessage { get; set; } = "";


        /// <summary>
        /// Renders one Bootstrap alert per non-empty message, error first. Each branch keeps fixed
        /// sequence numbers (0 to 3 and 4 to 7), so diffing can match an alert whether or not the
        /// other one is present.
        /// </summary>
        public static RenderFragment InfoPanelContent = (__builder) =>
        {
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "alert alert-danger alert-dismissible fade show");
                __builder.AddMarkupContent(2, "<strong>Greška</strong> ");
                __builder.AddContent(3, ErrorMessage);
                __builder.CloseElement();
            }
            if (!string.IsNullOrEmpty(InfoMessage))
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "alert alert-info alert-dismissible fade show");
                __builder.AddMarkupContent(6, "<strong>Info</strong> ");
                __builder.AddContent(7, InfoMessage);
                __builder.CloseElement();
            }

        };

        protected string DefaultLanguage { get; set; }

        protected IDictionary<string, string> HeaderData { get; set; } = new Dictionary<string, string>();



        /// <summary>
        /// Static, so the last initialized component's user is visible to all derived components.
        /// </summary>
        protected static ClaimsPrincipal LoggedUser { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Clears the shared messages so alerts from an earlier page don't carry over.
            ErrorMessage = "";
            InfoMessage = "";
            var state = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            var userPrincipal = state.User;
            if (userPrincipal.Identity.IsAuthenticated)
            {
                if (userPrincipal.Claims.Any(x => x.Type == "oid"))
                    this.UserId = userPrincipal.Claims.Where(x => x.Type == "oid").FirstOrDefault().Value;
                if (userPrincipal.Claims.Any(x => x.Type == "extension_Language"))
                {
                    // Any non-empty LanguageChanged value in session storage turns off the
                    // claim-driven language switch.
                    var languagechanged = await sessionStorage.GetItemAsync<string>("LanguageChanged");
                    // DefaultLanguage starts null on each instance. So this test passes whenever
                    // the language claim exists and no LanguageChanged value is stored.
                    if (this.DefaultLanguage != userPrincipal.Claims.Where(x => x.Type == "extension_Language").FirstOrDefault().Value
                        && string.IsNullOrEmpty(languagechanged))
                    {
                        Console.WriteLine(this.DefaultLanguage);
                        this.DefaultLanguage = userPrincipal.Claims.Where(x => x.Type == "extension_Language").FirstOrDefault().Value;
                        // Double quotes are stripped, so a claim value of "en" in quotes becomes
                        // en.
                        this.DefaultLanguage = this.DefaultLanguage.Replace("\"", "");
                        var val = await sessionStorage.GetItemAsync<string>("BlazorCulture");
                        Console.WriteLine(val);
                        // Reloads only when the stored BlazorCulture differs. The forced reload
                        // goes back to the server, and without this check every load would reload
                        // again, because the test above passes on each new instance.
                        if (val != this.DefaultLanguage)
                        {
                            await sessionStorage.SetItemAsync("BlazorCulture", this.DefaultLanguage);
                            this.NavigationM.NavigateTo(NavigationM.Uri, true);
                        }
                        // UserName is set only inside this branch, so it stays null when
                        // LanguageChanged is set or the language claim is missing.
                        if (userPrincipal.Claims.Any(x => x.Type == "name"))
                            UserName = userPrincipal.Claims.Where(x => x.Type == "name").FirstOrDefault().Value;
                    }
                }

            }


            // If TryGetToken fails, clv stays empty and no Authorization header is added.
            this.accessTokenResult = await TokenProvider.RequestAccessToken();
            this.clv = string.Empty;
            if (accessTokenResult.TryGetToken(out var token))
            {
                this.clv = token.Value;
                this.HeaderData.Add("Authorization", $"bearer {this.clv}");
            }

            // Needs a cascading authentication state above the component; without it the task is
            // null and awaiting it throws.
            BaseComponent.LoggedUser = (await authenticationStateTask).User;
        }
        /// <summary>
        /// Removes every session storage item, including BlazorCulture and LanguageChanged. Because
        /// this is async void, callers can't await it.
        /// </summary>
        public async void Clear()
        {

            await this.sessionStorage.ClearAsync();

        }
    }
}
