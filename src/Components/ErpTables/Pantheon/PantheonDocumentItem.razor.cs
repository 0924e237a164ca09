/*
 * Blazor component logic that builds an API address from configuration and, on initialization,
 * requests an access token whose value is kept as a bearer Authorization header entry. A toolbar
 * handler exports the component's Syncfusion grid to Excel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Grids;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class PantheonDocumentItem
    {
        #region Blazor Compnent Initialization
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }
        private string tokenString = "";
        /// <summary>
        /// Stays empty when no token can be obtained.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();
        public string ApiAddNewSettingsUrl { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // BasePath is joined with no separator, so it must end with a slash for the path to
            // form correctly.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonDokumentItem";
            AccessTokenResult tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            // If the token request fails, tokenString stays empty and no Authorization entry is
            // added.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;

                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
        #endregion

        #region Grid Function
        private SfGrid<B2BAdmin.ViewModels.Pantheon_PantheonDokumentiItemModel> Grid;
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Only the item with this id starts an export; clicks on any other toolbar item are
            // ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }
        #endregion
    }
}
