/*
 * Acts as the code-behind for a Syncfusion grid of Pantheon client data. On initialization it
 * builds the data API URL from configuration and requests an access token, keeping a bearer
 * Authorization header in HeaderData. A toolbar handler starts an Excel export of the grid.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using B2BAdmin.ViewModels;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class ClientData
    {
        private string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }



        private SfGrid<Pantheon_ClientDataModel> Grid;

        public string ApiAddNewSettingsUrl { get; set; }

        public void ToolbarClick(ClickEventArgs args)
        {
            // Only the toolbar item with this id exports; any other click is ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // BasePath is joined with no separator, so it must end with a slash.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonClientData";

            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;
            // If no token is obtained, tokenString stays empty and no Authorization header is
            // added.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Dictionary.Add throws on a duplicate key, so this relies on initialization
                // running once per instance.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
