/*
 * Backs a Syncfusion grid of Pantheon warehouse rows. On initialization it builds the warehouses
 * API URL from the configured BasePath and requests an access token, keeping a bearer
 * Authorization header when a token is granted. A toolbar handler exports the grid to Excel.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

using B2BAdmin50.Localization;

using Syncfusion.Blazor.Grids;

using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class Warehouses : ComponentBase
    {

        /// <summary>
        /// ToolbarClick calls ExcelExport on this, so it must reference the rendered grid before
        /// the toolbar is used.
        /// </summary>
        private SfGrid<Pantheon_WarehousesModel> Grid;

        public string ApiAddNewSettingsUrl { get; set; }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Only the toolbar item with this id starts an export; other clicks do nothing.
            if ((args.Item.Id == "Grid_excelexport"))
            {
                Grid.ExcelExport();
            }
        }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        private string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        protected override async Task OnInitializedAsync()
        {
            // BasePath is concatenated without a separator, so it needs a trailing slash: "/b2b/"
            // yields "/b2b/api/GetPantheonWarehouses".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonWarehouses";

            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            AccessToken accessToken;
            // When no token is granted, tokenString stays empty and HeaderData gets no
            // Authorization entry.
            if (tokenResult.TryGetToken(out accessToken))
            {
                tokenString = accessToken.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }

    }
}
