/*
 * Builds the admin side navigation menu entirely in C# with RenderTreeBuilder rather than Razor
 * markup. On initialization it fetches a list of interface names from a configured endpoint.
 * BuildRenderTree then emits a branded header and a NavigationMenu whose child content is a series
 * of sections, each produced by MenuSection; all sections except the general one are wrapped by
 * AuthorizedBlock in an AuthorizeView bound to a named policy. The per-section methods compose
 * MenuHeader, MenuGroup and MenuItem, and the fetched interface list decides whether the sync
 * section and several order and analytics entries appear. After the first render a JavaScript
 * function named InitNav is invoked.
 */
using B2BAdmin50.Components;
using B2BAdmin50.Components.NavigationMenu;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using System.Net.Http;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Shared
{
    /// <summary>
    /// Overrides BuildRenderTree directly, so every element, attribute and sequence number below is
    /// written by hand and has no matching .razor markup.
    /// </summary>
    public class NavMenu : BaseComponent
    {
        /// <summary>
        /// Added as a valueless attribute both through AddAttribute and inside the raw markup
        /// strings, so both paths read this one constant and stay identical.
        /// </summary>
        private const string ScopeId = "b-exst0hmm2m";
        private const string LogoUrl = "https://www.vendor.example/images/logo.png";

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IJSRuntime JsRuntime { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }


        /// <summary>
        /// Null until the fetch in OnInitializedAsync completes. Blazor renders once while that
        /// awaited call is still pending, so every reader must handle null; HasInterface and the
        /// guard in the Sync block do this.
        /// </summary>
        public List<string> Interfaces { get; set; }
        /// <summary>
        /// Concatenated with no separator, so BasePath must end with a slash: a BasePath of "/app/"
        /// yields "/app/api/GetInterfaceDefinition".
        /// </summary>
        public string Uri => Configuration["BasePath"] + "api/GetInterfaceDefinition";



        /// <summary>
        /// Starts collapsed; ToggleNavMenu flips it and NavMenuCssClass maps true to "collapse" and
        /// false to null.
        /// </summary>
        private bool collapseNavMenu = true;

        private string NavMenuCssClass => collapseNavMenu ? "collapse" : null;

        private void ToggleNavMenu()
        {
            collapseNavMenu = !collapseNavMenu;
        }
        /// <summary>
        /// Runs the base initialization first, then loads the interface list that drives the
        /// conditional menu entries; when the awaited call returns, Blazor renders again with the
        /// list populated.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Expects a JSON array of strings. GetFromJsonAsync throws on a non-success status,
            // and that exception leaves OnInitializedAsync with Interfaces still null.
            Interfaces = await Http.GetFromJsonAsync<List<string>>(Uri, clv);
            Console.WriteLine(Interfaces);
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Limited to the first render so the script runs once per component instance, after
            // the menu's DOM elements exist.
            if (firstRender)
            {
                JsRuntime.InvokeAsync<bool>("InitNav");
            }

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers here are literal constants, as Blazor's diff requires them to be
            // fixed per call site; the helper methods open regions so their own numbering can
            // restart at 0 without clashing with these.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "main-menu menu-fixed menu-light menu-accordion menu-shadow expanded");
            builder.AddAttribute(2, "data-scroll-to-active", "true");
            builder.AddAttribute(3, ScopeId);
            // Inserted as raw markup without encoding, so only constants are interpolated into it.
            builder.AddMarkupContent(4,
                $"<div class=\"navbar-header expanded\" {ScopeId}><ul class=\"nav navbar-nav flex-row\" {ScopeId}><li class=\"nav-item mr-auto\" {ScopeId}>" +
                $"<a class=\"navbar-brand\" {ScopeId}><div class=\"brand-logo\" {ScopeId}><img class=\"logo\" src=\"{LogoUrl}\" {ScopeId}></div></a> v1.8 </li></ul></div>");
            builder.OpenComponent<NavigationMenu>(5);
            // NavigationMenu renders this fragment as its content. Sections appear in a fixed
            // order: general, settings, content, sync, analytics. Each AuthorizedBlock gets its
            // own sequence, so hiding one section leaves the positions of the others unchanged.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(menu =>
            {
                MenuSection(menu, 0, Local["MENU_SECION_General_Name"], "bx-menu", Local["MENU_SECION_General_Description"], "main-menu-navigation-main", GeneralMenu);

                AuthorizedBlock(menu, 1, "Settings", section =>
                    MenuSection(section, 0, Local["MENU_SECION_Settings_Name"], "bx-cog", Local["MENU_SECION_Settings_Description"], "main-menu-navigation-config", SettingsMenu));

                AuthorizedBlock(menu, 2, "Content", section =>
                    MenuSection(section, 0, Local["MENU_SECION_Content_Name"], "bxs-categories", Local["MENU_SECION_Content_Description"], "main-menu-navigation-config", ContentMenu));

                AuthorizedBlock(menu, 3, "Sync", section =>
                {
                    // Skips the whole sync section while the list is null (still loading) or
                    // empty. Because of this check, SyncMenu can call Contains without its own
                    // null check.
                    if (Interfaces != null && Interfaces.Count > 0)
                    {
                        MenuSection(section, 0, Local["MENU_SECION_Sync_Name"], "bx-sync", Local["MENU_SECION_Sync_Description"], "main-menu-navigation-config", SyncMenu);
                    }
                });

                AuthorizedBlock(menu, 4, "Analitic", section =>
                    MenuSection(section, 0, Local["MENU_SECION_Analitic_Name"], "bx-line-chart", Local["MENU_SECION_Analitic_Description"], "main-menu-navigation-config", AnalyticsMenu));
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Returns false while the list is null or empty. List.Contains uses default string
        /// equality, so matching is exact and case-sensitive: "demo" does not match "Demo".
        /// </summary>
        private bool HasInterface(string name) => Interfaces != null && Interfaces.Count > 0 && Interfaces.Contains(name);

        private void GeneralMenu(RenderTreeBuilder builder)
        {
            MenuHeader(builder, 0, Local["MENU_SECTION_Clients_Subject"]);
            MenuItem(builder, 1, "nav-item", "/Clients", "bxs-contact", Local["MENU_ITEM_Clients_AllClients"]);
            MenuItem(builder, 2, "nav-item", "/ClientsRegistrations", "bxs-contact", Local["MENU_ITEM_Clients_NewClients"]);
            MenuGroup(builder, 3, "bx-file-blank", Local["MENU_ITEM_Clients_Communication_Subject"], items =>
            {
                // These entries use the "disabled" class instead of "nav-item", and the enclosing
                // group is hidden by the "display: none" style passed as the last argument.
                MenuItem(items, 0, "disabled", "/Clients/Comments", "bx-right-arrow-alt", Local["MENU_ITEM_Clients_Communication_Comments"]);
                MenuItem(items, 1, "disabled", "/Clients/Notifications", "bx-right-arrow-alt", Local["MENU_ITEM_Clients_Communication_Notifications"]);
            }, "display: none");

            MenuHeader(builder, 4, Local["MENU_SECTION_SalesItems_Subject"]);
            MenuItem(builder, 5, "nav-item", "/SalesItems", "bx-box", Local["MENU_ITEM_SalesItems_SalesItems"]);
            MenuItem(builder, 6, "nav-item", "/AllSalesItemComments", "bx-comment-dots", Local["MENU_ITEM_Comments"]);
            MenuItem(builder, 7, "nav-item", "/SalesLists", "bx-copy-alt", Local["MENU_ITEM_SalesItems_SalesLists"]);

            // Passes false, so no NotAuthorized fragment is supplied for the orders block nested
            // inside the general section.
            AuthorizedBlock(builder, 8, "Orders", OrdersMenu, false);

            MenuHeader(builder, 9, Local["MENU_SECTION_TASKS"]);
            MenuItem(builder, 10, "nav-item", "/ProjectManagment/List", "bx-checkbox-checked", Local["MENU_ITEM_ALLTASKS"]);
        }

        private void OrdersMenu(RenderTreeBuilder builder)
        {
            MenuHeader(builder, 0, Local["MENU_SECTION_DOCUMENT_HEADER"]);
            MenuItem(builder, 1, "nav-item", "/Documents/6", "bx-file", Local["MENU_ITEM_DOCUMENT_TYPE_ORDER"]);
            MenuItem(builder, 2, "nav-item", "/Documents/0", "bx-file", Local["MENU_ITEM_DOCUMENT_TYPE_INVOICE"]);
            MenuItem(builder, 3, "nav-item", "/Documents/1901", "bx-file", Local["MENU_ITEM_CLAIMS"]);
            // The subscription document entry appears only when the fetched list contains
            // "MasterClient"; the three entries above it are always shown.
            if (HasInterface("MasterClient"))
            {
                MenuItem(builder, 4, "nav-item", "/Documents/11", "bx-file", Local["DOCUMENT_TYPE_SUBSCRIPTION"]);
            }
        }

        private void SettingsMenu(RenderTreeBuilder builder)
        {
            MenuHeader(builder, 0, Local["MENU_SECTION_GeneralSettings"]);
            MenuItem(builder, 1, "nav-item", "SiteSettings", "bx-cog", Local["MENU_ITEM_SiteSettings"]);
            MenuItem(builder, 2, "nav-item", "/Settings/BSConfig", "bx-cog", Local["MENU_ITEM_BasicSettings"]);
            MenuItem(builder, 3, "nav-item", "Config/ImportMedia", "bx-import", Local["MENU_ITEM_ImportMedia"]);

            MenuHeader(builder, 4, Local["MENU_SECTION_ApplicationSettings"]);
            MenuGroup(builder, 5, "bx-file", Local["MENU_ITEM_Documents"], items =>
            {
                MenuItem(items, 0, "nav-item", "/Settings/DocumentTypes", "bx-right-arrow-alt", Local["MENU_ITEM_DocumentTypes"]);
                MenuItem(items, 1, "nav-item", "/Settings/DocumentStatues", "bx-right-arrow-alt", Local["MENU_ITEM_DocumentStatues"]);
            });
            MenuGroup(builder, 6, "bx-file", Local["MENU_ITEM_Comments"], items =>
            {
                MenuItem(items, 0, "nav-item", "/Settings/CommentTypes", "bx-right-arrow-alt", Local["MENU_ITEM_CommentTypes"]);
            });
            MenuItem(builder, 7, "nav-item", "/Settings/SalesItemGroups/AllCategories", "bx-sitemap", Local["MENU_ITEM_ProductCategories"]);
            MenuGroup(builder, 8, "bx-detail", Local["MENU_ITEM_Attributes"], items =>
            {
                MenuItem(items, 0, "nav-item", "/Settings/AttributeDefinitions", "bx-right-arrow-alt", Local["MENU_ITEM_AttributeDefinitions"]);
                MenuItem(items, 1, "disabled", "/Settings/GroupAttributes", "bx-right-arrow-alt", Local["MENU_ITEM_AttributeGroups"]);
            });
            MenuItem(builder, 9, "disabled nav-item", "/Settings/Filters", "bx-filter-alt", Local["MENU_ITEM_Filters"]);
            MenuItem(builder, 10, "nav-item", "Settings/Currency", "bx-money", Local["MENU_ITEM_Currencies"]);
            MenuItem(builder, 11, "nav-item", "Settings/Warehouse", "bx-buildings", Local["MENU_ITEM_Warehouses"]);
            MenuItem(builder, 12, "nav-item", "/Settings/Manufacturers", "bxs-factory", Local["MENU_ITEM_Authors"]);
            MenuItem(builder, 13, "nav-item", "/Settings/Routes", "bx-map-alt", Local["Breadcrumb_Routes"]);
            // The optional last argument becomes the data-i18n value on the title span; items
            // without it get a valueless data-i18n attribute instead.
            MenuItem(builder, 14, "nav-item", "/Settings/ShippingMethod", "bx-truck", Local["MENU_ITEM_ShippingMethods"], "Menu Levels");
            MenuItem(builder, 15, "nav-item", "/Settings/PaymentMethod", "bx-credit-card", Local["MENU_ITEM_PaymentMethods"], "Menu Levels");
        }

        private void ContentMenu(RenderTreeBuilder builder)
        {
            MenuHeader(builder, 0, "CMS");
            MenuItem(builder, 1, "nav-item", "/CMS/Pages", "bxs-file-html", Local["MENU_ITEM_CMS_PAGES"]);
            MenuItem(builder, 2, "nav-item", "/CMS/Types/0", "bx-news", Local["MENU_ITEM_CMS_NEWS"]);
            MenuItem(builder, 3, "nav-item", "/CMS/Types/1", "bx-image", Local["MENU_ITEM_CMS_BANERS"]);
        }

        private void SyncMenu(RenderTreeBuilder builder)
        {
            // The else-if chain renders at most one ERP block: the first match in the order
            // Calculus, Pantheon, InFormo, SmartApi. For example, a list holding both "Pantheon"
            // and "SmartApi" shows only the Pantheon block. If none match, the section renders
            // with an empty list.
            if (Interfaces.Contains("Calculus"))
            {
                MenuHeader(builder, 0, "ERP Calculus");
                MenuItem(builder, 1, "nav-item", "ERP/Calculus/Dashboard", "bx-windows", "Dashboard");
                MenuItem(builder, 2, "nav-item", "ERP/Table/PodaciArtikla", "bx-table", "Tabele");
                MenuItem(builder, 3, "nav-item", "ERP/Calculus/Config", "bx-cog", "Podesavanja");
            }
            else if (Interfaces.Contains("Pantheon"))
            {
                // Each branch uses its own range of sequence numbers, so the diff never treats
                // frames from different branches as the same frame.
                MenuHeader(builder, 4, "ERP Pantheon");
                MenuItem(builder, 5, "nav-item", "/ERP/PantheonTable/Productdata", "bx-table", "Tabele");
            }
            else if (Interfaces.Contains("InFormo"))
            {
                MenuHeader(builder, 6, "ERP InFormo");
                MenuItem(builder, 7, "nav-item", "/ERP/InFormoTable/Roba", "bx-table", Local["MENU_ITEM_Tables"]);
            }
            else if (Interfaces.Contains("SmartApi"))
            {
                MenuHeader(builder, 8, "Smart API");
                MenuItem(builder, 9, "nav-item", "SmartApi/Dashboard", "bx-windows", "Dashboard");
                MenuItem(builder, 10, "nav-item", "ERP/SmartApi/Config", "bx-key", "Api Key");
            }
        }

        private void AnalyticsMenu(RenderTreeBuilder builder)
        {
            MenuHeader(builder, 0, Local["Breadcrumb_TrackingReports"]);
            MenuItem(builder, 1, "nav-item", "analytic/live", "bx-broadcast", Local["LiveTracking"]);
            MenuItem(builder, 2, "nav-item", "analitic/dailygps", "bxs-report", Local["Breadcrumb_SalespersonsDailyReport"]);

            MenuHeader(builder, 3, Local["Breadcrumb_Sales"]);
            MenuItem(builder, 4, "nav-item", "analitic/general/daily", "bx-calendar-event", Local["Breadcrumb_DailySalesReview"]);
            MenuItem(builder, 5, "nav-item", "analitic/general/BonusesPerClient", "bxs-report", Local["Breadcrumb_ClientsBonuses"]);

            // This li is always emitted; only the NavLink inside it depends on the "Demo"
            // interface.
            builder.OpenElement(6, "li");
            builder.AddAttribute(7, "class", "nav-item");
            builder.AddAttribute(8, ScopeId);
            if (HasInterface("Demo"))
            {
                builder.OpenComponent<NavLink>(9);
                builder.AddAttribute(10, "class", "nav-link");
                builder.AddAttribute(11, "href", "analytic/sales/overview");
                builder.CloseComponent();
            }
            builder.CloseElement();

            // Each Demo-only block checks HasInterface separately and keeps its own sequence
            // numbers, so the surrounding always-shown entries keep stable positions whether or
            // not the list contains "Demo".
            if (HasInterface("Demo"))
            {
                MenuHeader(builder, 12, "Kanali prodaje");
                MenuGroup(builder, 13, "bx-briefcase", "Agenti prodaje", items =>
                {
                    MenuItem(items, 0, "nav-item", "Analytic/SalesPerson/Overview", "bx-right-arrow-alt", "Uporedni pregled");
                    MenuItem(items, 1, "disabled", "/Settings/DocumentStatues", "bx-right-arrow-alt", "Po agentu prodaje");
                });
            }

            if (HasInterface("Demo"))
            {
                MenuHeader(builder, 14, "Komercijala na terenu DEMO");
                MenuItem(builder, 15, "nav-item", "analitic/demo/demo2", "bxs-calendar-check", Local["Breadcrumb_DailyReportReview"]);
                MenuItem(builder, 16, "nav-item", "analitic/demo/demo1", "bxs-map-alt", Local["Breadcrumb_VisitScenariosOverview"]);
                MenuItem(builder, 17, "nav-item", "analitic/demo/demo3", "bxs-user-detail", Local["Breadcrumb_BySalesperson"]);
                MenuItem(builder, 18, "nav-item", "analitic/demo/demo4", "bxs-report", "Dnevni izveštaj kretanja");
            }

            // Everything from here down is shown regardless of the interface list.
            MenuHeader(builder, 19, Local["Breadcrumb_FieldSalespersons"]);
            MenuItem(builder, 20, "nav-item", "analitic/seller/SellerReviews", "bxs-calendar-check", Local["Breadcrumb_DailyReportReview"]);
            MenuItem(builder, 21, "nav-item", "analitic/seller/byScenario", "bxs-map-alt", Local["Breadcrumb_VisitScenariosOverview"]);
            MenuItem(builder, 22, "nav-item", "analitic/seller/ByUser", "bxs-user-detail", MenuTitle(MenuTitle(Local["Breadcrumb_BySalesperson"])));

            MenuHeader(builder, 23, Local["Breadcrumb_Reports"]);
            MenuItem(builder, 24, "nav-item", "analitic/seller/SearchPowerBIReport", "bxs-report", Local["Breadcrumb_SearchReport"]);
            MenuItem(builder, 25, "nav-item", "analitic/seller/CarrierServicesPowerBIReport", "bxs-report", Local["Breadcrumb_CarrierServicesReport"]);
            MenuItem(builder, 26, "nav-item", "analitic/seller/OrderedItemsInTheBasketPowerBIReport", "bxs-report", Local["Breadcrumb_OrderedItemsInTheBasketReport"]);
        }

        /// <summary>
        /// Wraps content in an AuthorizeView for the given policy inside a region, so callers pass
        /// only a single sequence number. The Authorized fragment ignores the authentication state
        /// and always renders the same content.
        /// </summary>
        private static void AuthorizedBlock(RenderTreeBuilder builder, int sequence, string policy, RenderFragment content, bool withNotAuthorized = true)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AuthorizeView>(0);
            builder.AddAttribute(1, "Policy", policy);
            builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(context => content));
            if (withNotAuthorized)
            {
                // Supplies a fragment that renders nothing for users who fail the policy.
                builder.AddAttribute(3, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => empty => { }));
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders one NavigationMenuSection whose content is a marker div with id "menuloaded"
        /// followed by a ul that holds the given items. listId becomes the ul's id, and the same
        /// marker div is emitted once per rendered section.
        /// </summary>
        private static void MenuSection(RenderTreeBuilder builder, int sequence, string name, string icon, string description, string listId, RenderFragment items)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<NavigationMenuSection>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "Icon", icon);
            builder.AddAttribute(3, "Description", description);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                // The numbering inside this fragment continues from 5 instead of restarting; it
                // runs in a separate builder, so only constancy per call site matters.
                content.AddMarkupContent(5, $"<div id=\"menuloaded\" {ScopeId}></div>");
                content.OpenElement(6, "ul");
                content.AddAttribute(7, "class", "navigation navigation-main");
                content.AddAttribute(8, "id", listId);
                content.AddAttribute(9, "data-menu", "menu-navigation");
                // Added with no value, so it renders as a bare attribute.
                content.AddAttribute(10, "data-icon-style");
                content.AddAttribute(11, ScopeId);
                content.AddContent(12, items);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits an li with the class "navigation-header" holding a span. The text goes through
        /// AddContent, so it is HTML-encoded, unlike the icon markup used elsewhere.
        /// </summary>
        private static void MenuHeader(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", "navigation-header");
            builder.AddAttribute(2, ScopeId);
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, ScopeId);
            builder.AddContent(5, text);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits a collapsible li with the class "has-sub": an anchor holding the icon and title,
        /// then a nested ul with the class "menu-content" containing the items. The title is always
        /// tagged with data-i18n "Menu Levels".
        /// </summary>
        private static void MenuGroup(RenderTreeBuilder builder, int sequence, string icon, string title, RenderFragment items, string style = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", "nav-item has-sub");
            // When style is null, sequence 2 is skipped. Gaps are allowed, because sequences only
            // need to be constant, not contiguous.
            if (style != null)
            {
                builder.AddAttribute(2, "style", style);
            }
            builder.AddAttribute(3, ScopeId);
            builder.OpenElement(4, "a");
            builder.AddAttribute(5, ScopeId);
            // The icon class is interpolated into raw markup without encoding; callers pass only
            // literal icon names.
            builder.AddMarkupContent(6, $"<i class=\"bx {icon}\" {ScopeId}></i>");
            builder.AddContent(7, MenuTitle(title, "Menu Levels"));
            builder.CloseElement();
            builder.OpenElement(8, "ul");
            builder.AddAttribute(9, "class", "menu-content");
            builder.AddAttribute(10, "style");
            builder.AddAttribute(11, ScopeId);
            builder.AddContent(12, items);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private static void MenuItem(RenderTreeBuilder builder, int sequence, string itemClass, string href, string icon, string title, string i18n = null)
        {
            MenuItem(builder, sequence, itemClass, href, icon, MenuTitle(title, i18n));
        }

        /// <summary>
        /// Emits an li with the caller's class around a NavLink to href, with the icon and title as
        /// its content. itemClass is used as given, so "disabled" replaces "nav-item" rather than
        /// adding to it.
        /// </summary>
        private static void MenuItem(RenderTreeBuilder builder, int sequence, string itemClass, string href, string icon, RenderFragment title)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "class", itemClass);
            builder.AddAttribute(2, ScopeId);
            builder.OpenComponent<NavLink>(3);
            builder.AddAttribute(4, "class", "nav-link");
            builder.AddAttribute(5, "href", href);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(7, $"<i class=\"bx {icon}\" {ScopeId}></i>");
                content.AddContent(8, title);
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps plain text in a fragment so both MenuTitle overloads produce the same span
        /// structure.
        /// </summary>
        private static RenderFragment MenuTitle(string text, string i18n = null)
        {
            return MenuTitle(content => content.AddContent(0, text), i18n);
        }

        /// <summary>
        /// Returns a deferred fragment that captures content and i18n, producing a span with the
        /// class "menu-title".
        /// </summary>
        private static RenderFragment MenuTitle(RenderFragment content, string i18n = null) => builder =>
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "menu-title");
            // The two branches use different sequence numbers (2 and 3), so a change of i18n
            // between renders is diffed as a different attribute rather than an edited one.
            if (i18n == null)
            {
                builder.AddAttribute(2, "data-i18n");
            }
            else
            {
                builder.AddAttribute(3, "data-i18n", i18n);
            }
            builder.AddAttribute(4, ScopeId);
            builder.AddContent(5, content);
            builder.CloseElement();
        };
    }
}
