/*
 * Hosts a preview for the routed DocumentId and lets the user move on to the provisioning page for
 * the same document.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using B2BAdmin50.Components;
using B2BAdmin50.Models;
using B2BAdmin50.Localization;
using System.Net.Http;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Pages
{
    public partial class DocumentPreviewPage : ComponentBase
    {
        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }
        [Inject] NavigationManager NavManager { get; set; }
        [Parameter]
        public System.Guid DocumentId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            
        }

        private void OnProvisioningClick(MouseEventArgs args)
        {
            // The relative path resolves against the app's base URI. Passing false keeps
            // client-side routing rather than forcing a full page reload.
            NavManager.NavigateTo("DocumentProvisioning/" + DocumentId.ToString(), false);
        }

    }
}
