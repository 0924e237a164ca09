/*
 * Renders one client's detail page as a Syncfusion tab strip with ten tabs. Each tab hosts a
 * client component fed the route's ClientId and, where needed, API URLs built from the configured
 * base path. BuildRenderTree lays out the tabs through the Tab helper, and SelectedTab is bound
 * both ways so the strip remembers the chosen tab. Each time route parameters are set,
 * OnParametersSetAsync returns to the first tab and publishes a two-step breadcrumb back to the
 * client list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin50.Components;
using B2BAdmin50.Components.Clients;
using B2BAdmin50.Components.ConfigSettings;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// One client's tabs: the ClientsList link opens it with the name (breadcrumb only) and the uid.
    /// </summary>
    [Route("/ClientDetails/{ClientName}/{ClientId:guid}")]
    public class ClientDetails : BaseComponent
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfTab>(0);
            builder.AddAttribute(1, "SelectedItem", SelectedTab);
            // Writing the new index back keeps SelectedTab in step with the strip, so a later
            // render passes the user's choice rather than an old value.
            builder.AddAttribute(2, "SelectedItemChanged", EventCallback.Factory.Create<int>(this, value => { SelectedTab = value; }));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<TabItems>(4);
                tabs.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
                {
                    // ClientEdit takes the id as a nullable Guid under the name ClientUid, the
                    // same way the registration page passes it.
                    Tab<ClientEdit>(items, 6, Local["ClientEdit_ClientName"], ("ClientUid", (Guid?)ClientId));
                    // Each URL is the configured base path plus "api/" plus a name; a base of
                    // "/admin/", for example, gives "/admin/api/clientinfo".
                    Tab<ClientDashboard>(items, 7, "Dashboard", ("ClientId", ClientId), ("ApiInfoUrl", Api + "clientinfo"), ("ApiVisitsUrl", Api + "visits"),
                        ("ApiLastCommentsUrl", Api + "lastclientcomments"), ("ApiAllCommentsUrl", Api + "allclientcomments"), ("ApiSendReplyUrl", Api + "sendreplycomment"));
                    Tab<ClientLocationsGrid>(items, 8, Local["ClientLocationsGrid_Name"], ("ClientId", ClientId));
                    Tab<ClientDirrectionsGrid>(items, 9, Local["ClientDirrection_Card_Header"], ("ClientId", ClientId), ("ApiUrl", Api + "clientdirrection"));
                    Tab<ClientPaymentMethods>(items, 10, Local["MENU_ITEM_PaymentMethods"], ("ClientId", ClientId));
                    Tab<ClientShippingMethods>(items, 11, Local["MENU_ITEM_ShippingMethods"], ("ClientId", ClientId));
                    Tab<ClientUsersGrid>(items, 12, "Users", ("ClientId", ClientId));
                    Tab<ClientAPIKeyGrid>(items, 13, Local["ClientDetails_APIKey"], ("ClientId", ClientId));
                    Tab<ClientTargetBonusesGrid>(items, 14, Local["Breadcrumb_ClientsBonuses"], ("ClientUid", ClientId), ("ClientName", ClientName));
                    Tab<Communications>(items, 15, Local["MENU_ITEM_Comments"], ("ClientId", ClientId), ("ApiLastCommentsUrl", Api + "lastclientcomments"),
                        ("ApiAllCommentsUrl", Api + "allclientcomments"), ("ApiSendReplyUrl", Api + "sendreplycomment"));
                }));
                tabs.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // One tab hosting one client component with the given parameters.
        private static void Tab<T>(RenderTreeBuilder items, int sequence, string header, params (string Name, object Value)[] parameters) where T : IComponent
        {
            // The region gives each tab its own sequence-number scope. The fixed numbers 0 to 2
            // inside can repeat across tabs, while the outer sequence (6 to 15) keeps the tabs
            // apart.
            items.OpenRegion(sequence);
            items.OpenComponent<TabItem>(0);
            // ChildContent carries only the header text; the tab body goes in ContentTemplate
            // below.
            items.AddAttribute(1, "ChildContent", (RenderFragment)(h =>
            {
                h.OpenComponent<TabHeader>(0);
                h.AddAttribute(1, "Text", header);
                h.CloseComponent();
            }));
            items.AddAttribute(2, "ContentTemplate", (RenderFragment)(content =>
            {
                content.OpenComponent<T>(0);
                // All parameters share sequence 1 because they come from one source position
                // inside a loop. Each name/value pair becomes one attribute on the hosted
                // component.
                foreach (var (name, value) in parameters) content.AddAttribute(1, name, value);
                content.CloseComponent();
            }));
            items.CloseComponent();
            items.CloseRegion();
        }

        [Parameter]
        public Guid ClientId { get; set; }

        [Parameter]
        public string ClientName { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// If BasePath is missing, the indexer yields null and the result is just "api/".
        /// </summary>
        private string Api => Configuration["BasePath"] + "api/";

        public int SelectedTab { get; set; }

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // Blazor reuses this component when navigating from one client to another, so without
            // this reset the new client would open on the previous client's tab.
            SelectedTab = 0;
            // The second entry links back to this page using the same two route values, e.g.
            // "/ClientDetails/Shop/" followed by the id.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages() { Name = (string)Local["MENU_ITEM_Clients_AllClients"], Uri = "/Clients" },
                new BreadcrumbPages() { Name = ClientName, Uri = "/ClientDetails/" + ClientName + "/" + ClientId.ToString() }
            });
            StateHasChanged();
        }
    }
}
