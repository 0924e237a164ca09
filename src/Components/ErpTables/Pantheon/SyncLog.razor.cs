/*
 * Prepares state for the sync-log grid. During initialization it points ApiAddNewSettingsUrl at
 * the sync-log endpoint under the configured base path, and if the token provider yields a token
 * it records it as a bearer Authorization header in HeaderData. The render tree reads both when it
 * sets up the grid's data manager.
 */
namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Configuration;
    using Syncfusion.Blazor.Grids;
    using System.Security.Claims;
    using System.Net.Http.Json;
    using Syncfusion.Blazor.Navigations;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text.Json;
    using B2BAdmin50.Localization;
    using B2BAdmin.ViewModels;

    public partial class SyncLog : ComponentBase
    {
        #region Page Specific
        /// <summary>
        /// [Inject] makes the servege resolve the items we put here,
        /// so that we don´t pass around a lot of prams in our code
        /// This is so called Dependanct injection 
        /// </summary>
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }


        private SfGrid<Pantheon_SyncLogModel> Grid;
        private string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        public string ApiAddNewSettingsUrl { get; set; }
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // If BasePath is not configured, the indexer returns null and the concatenation leaves
            // only the relative path "api/GetPantheonSyncLog".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonSyncLog";

            var result = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // When no token is obtained, HeaderData stays empty and requests go out without an
            // Authorization header. Add would throw on a duplicate key, but this method runs once
            // per component instance, so the key is added at most once.
            if (result.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
        #endregion
    }

}
