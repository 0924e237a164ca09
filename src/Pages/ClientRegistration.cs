/*
 * Renders only the client edit form for the client id taken from the route. Whenever route
 * parameters are set, it publishes a breadcrumb leading back to the registrations list, with this
 * entry beneath it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin50.Components;
using B2BAdmin50.Components.Clients;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// A registration (ClientType 9) opened from the ClientsRegistrations list: its form, whose save activates it.
    /// </summary>
    [Route("/ClientRegistration/{ClientName}/{ClientId:guid}")]
    public class ClientRegistration : BaseComponent
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ClientEdit>(0);
            // Passed as a nullable Guid under the name ClientUid, matching how the details page
            // feeds the same form.
            builder.AddAttribute(1, "ClientUid", (Guid?)ClientId);
            builder.CloseComponent();
        }

        [Parameter]
        public Guid ClientId { get; set; }

        [Parameter]
        public string ClientName { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        /// <summary>
        /// Unlike the details page, there is no tab index to reset here, so this only updates the
        /// breadcrumb.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages() { Name = (string)Local["MENU_ITEM_Clients_NewClients"], Uri = "/ClientsRegistrations" },
                new BreadcrumbPages() { Name = ClientName, Uri = "/ClientRegistration/" + ClientName + "/" + ClientId.ToString() }
            });
        }
    }
}
