/*
 * Supplies a Syncfusion grid of Pantheon client movements: on initialization it builds the data
 * endpoint from the configured base path and, when a token is obtained, stores a bearer
 * Authorization header in HeaderData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Blazored.LocalStorage;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class ClientMovements : ComponentBase
    {
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }


        private SfGrid<B2BAdmin.ViewModels.Pantheon_ClientMovementsModel> Grid;
        private string tokenString = "";
        public string ApiAddNewSettingsUrl { get; set; }
        IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        public void ToolbarClick(ClickEventArgs args)
        {
            // Only the toolbar item with this id triggers Excel export; all other items are
            // ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // BasePath is joined with no separator, so it must end with a slash.
            this.ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonClientMovements";

            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If no token is returned, tokenString stays empty and no Authorization header is
            // added.
            if (tokenResult.TryGetToken(out var token))
            {
                this.tokenString = token.Value;
                // Dictionary.Add throws on a duplicate key, so this depends on initialization
                // running once per component instance.
                HeaderData.Add("Authorization", "bearer " + this.tokenString);
            }
        }
    }
}
