/*
 * Hosts a DocumentEdit component for the routed DocumentId and forwards the page's save action to
 * it; the page itself loads no data.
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
    public partial class DocumentEditPage : ComponentBase
    {
        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }


        [Parameter]
        public System.Guid DocumentId { get; set; }

        private  DocumentEdit EditComponent{ get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            
        }

        private async Task OnSaveClick()
        {
            // The save itself happens inside DocumentEdit, and this page does nothing with its
            // outcome.
            await EditComponent.Save();
        }

    }
}
