/*
 * Code-behind for a grid of Pantheon document headers. On initialization it builds the data API
 * address from the configured BasePath, requests an access token and keeps it as a bearer
 * Authorization header. The toolbar handler exports the grid to Excel.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class DocumentHeader
    {
        private SfGrid<Pantheon_DocumentHeaderModel> Grid;
        [Inject] IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        public string ApiAddNewSettingsUrl { get; set; }
        private string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>() { };
        public void ToolbarClick(ClickEventArgs args)
        {
            // Only the toolbar item with id "Grid_excelexport" triggers an action; every other
            // item is ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }
        protected override async Task OnInitializedAsync()
        {
            // BasePath is joined without a separator, so it must end with a slash: "/b2b/" gives
            // "/b2b/api/GetPantheonDocumentHeader".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonDocumentHeader";
            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If no token is obtained, tokenString stays empty and no Authorization header is
            // added.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
