/*
 * Sets up a grid of InFormo_AkcijaModel rows with an Excel export toolbar action. On
 * initialization it builds an API URL from the configured BasePath and requests an access token.
 * When a token is obtained, its value goes into HeaderData as a bearer Authorization header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor.Grids;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public partial class Akcija
    {
        [Inject]
        IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        IConfiguration Configuration { get; set; }
        string tokenString = "";
        #region M A C H I N E
        public string ApiAddNewSettingsUrl { get; set; }

        IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        /// <summary>
        /// ToolbarClick dereferences this without a null check, so it must be assigned before any
        /// toolbar click.
        /// </summary>
        private SfGrid<B2BAdmin.ViewModels.InFormo_AkcijaModel> Grid;

        public void ToolbarClick(ClickEventArgs args)
        {
            // Only an item whose Id is exactly "Grid_excelexport" acts; other items are ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }
        protected override async Task OnInitializedAsync()
        {
             // Plain concatenation, so BasePath needs a trailing slash: "/app/" yields
             // "/app/api/GetInFormoAkcija".
             ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoAkcija";

            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // With no token, tokenString stays empty and HeaderData gets no Authorization entry.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
        #endregion
    }
}
