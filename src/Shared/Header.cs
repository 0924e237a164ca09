/*
 * Renders the top navigation bar of the admin layout. The left side holds a menu toggle for small
 * screens and the breadcrumb component, and the right side holds a list with the culture
 * drop-down, the notification components and the user login display. The notification and push
 * notification components sit inside AuthorizeView's ChildContent, so they appear only for an
 * authorized user, while the culture switcher and login display are always shown. The outer divs
 * and the right-hand list are opened in nesting order and closed by the four final CloseElement
 * calls, so any added element must keep that balance.
 */
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Shared
{
    public class Header : ComponentBase
    {
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "navbar-wrapper");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "navbar-container content");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "navbar-collapse");
            builder.AddAttribute(6, "id", "navbar-mobile");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "mr-auto float-left bookmark-wrapper d-flex align-items-center");
            // Static markup for the menu toggle; the d-xl-none class hides it on extra-large
            // screens.
            builder.AddMarkupContent(9, "<ul class=\"nav navbar-nav\"><li class=\"nav-item mobile-menu d-xl-none mr-auto\"><a class=\"nav-link nav-menu-main menu-toggle hidden-xs\" href=\"javascript:void(0);\"><i class=\"ficon bx bx-menu\"></i></a></li></ul>");
            builder.OpenComponent<BreadcrumbNew>(10);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(11, "ul");
            builder.AddAttribute(12, "class", "nav navbar-nav float-right");

            builder.OpenElement(13, "li");
            builder.AddAttribute(14, "class", "nav-item");
            builder.AddAttribute(15, "style", "padding: 1.0rem 0.75rem 1.15rem 0.75rem");
            builder.OpenComponent<CultureSwitcher>(16);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(17, "li");
            builder.AddAttribute(18, "class", "dropdown dropdown-notification nav-item");
            builder.OpenComponent<AuthorizeView>(19);
            // The authentication state passed as context is not read; the content only depends on
            // AuthorizeView rendering it for an authorized user.
            builder.AddAttribute(20, "ChildContent", (RenderFragment<AuthenticationState>)(context => content =>
            {
                content.OpenComponent<Notify>(0);
                content.CloseComponent();
                content.AddContent(1, " ");
                content.OpenComponent<PushNotification>(2);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(21, "li");
            builder.AddAttribute(22, "class", "dropdown dropdown-user nav-item");
            builder.OpenComponent<LoginDisplay>(23);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
