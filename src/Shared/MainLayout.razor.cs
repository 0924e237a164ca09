/*
 * Lays out the app shell: a fixed top navbar holding Header, a side menu holding NavMenu, the
 * routed page Body inside nested content containers, an overlay and a footer with the current
 * year. On initialization it waits for the cascaded authentication state and, for an anonymous
 * user outside the "authentication/" pages, navigates to the sign-in page. After every render it
 * calls a JavaScript function so tooltips are attached to the markup that render produced.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace B2BAdmin50.Shared
{
    public class MainLayout : LayoutComponentBase
    {
        /// <summary>
        /// The cascaded authentication state task, awaited in OnInitializedAsync before deciding
        /// whether to redirect.
        /// </summary>
        [CascadingParameter]
        protected Task<AuthenticationState> AuthStat { get; set; }

        [Inject]
        IJSRuntime js { get; set; }

        [Inject]
        LocalState localState { get; set; }

        [Inject]
        SignOutSessionStateManager SignOutManager { get; set; }
        [Inject]
        NavigationManager Navigation { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Body is the page chosen by the router; it sits five elements deep at sequence 19, so the
        /// surrounding frame stays the same from page to page.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "nav");
            builder.AddAttribute(1, "class", "header-navbar main-header-navbar navbar-expand-lg navbar navbar-with-menu fixed-top");
            builder.OpenComponent<Header>(2);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(3, "\n\n\n");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "data-scroll-to-active", "true");
            builder.AddAttribute(6, "class", "main-menu menu-fixed menu-light menu-accordion menu-shadow");
            builder.OpenComponent<NavMenu>(7);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(8, "\n\n\n");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "app-content content");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "content-wrapper");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "content-body");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-12");
            builder.AddContent(19, Body);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(20, "\n\n\n<div class=\"sidenav-overlay\"></div>\n\n");

            builder.OpenElement(21, "footer");
            builder.AddAttribute(22, "class", "footer footer-static footer-light");
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "class", "clearfix mb-0");
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "class", "float-left d-inline-block");
            builder.AddContent(27, "BraneTro doo | Copyright 2018-");
            // The year is read from the clock at each render, so the end of the range stays
            // current.
            builder.AddContent(28, DateTime.Now.Year.ToString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Runs after the first render and every later one, because firstRender is not checked, so
        /// "window.tooltipadd" is called again on each re-render, including over elements it has
        /// already handled.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await js.InvokeVoidAsync("window.tooltipadd");
        }

        protected override async Task OnInitializedAsync()
        {
            // The base initialization runs first and the sign-in check follows it.
            await base.OnInitializedAsync();

            // Anonymous users are sent to sign-in once initialisation finishes; the sign-in pages
            // themselves are left alone. The return URL is the app's base address, so they come
            // back to the home page and not the page they asked for.
            if (!(await AuthStat).User.Identity.IsAuthenticated && !Navigation.ToBaseRelativePath(Navigation.Uri).StartsWith("authentication/"))
            {
                // The base address is inserted into the query as it stands, without the escaping
                // RedirectToLogin applies to its return URL.
                var authUrl = $"authentication/login?returnUrl={Navigation.BaseUri}";
                Navigation.NavigateTo(authUrl);
            }
        }
    }
}
