/*
 * Sets up a grid of Pantheon exchange rates. Initialization builds the endpoint from the BasePath
 * setting, requests an access token and, if one is granted, puts it into HeaderData as a bearer
 * Authorization header. A toolbar click on the export item writes the grid to Excel.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;


namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class ExcangeRate
    {
        public string ApiAddNewSettingsUrl { get; set; }
        private SfGrid<B2BAdmin.ViewModels.Pantheon_ExchangeRateModel> Grid;
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        private string tokenString = "";
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        [Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        // Toolbar's Excel Export Click Event
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            
            if (args.Item.Id == "Grid_excelexport") // 'Grid_' is the default ID.
            {
                // Grid must already hold the grid instance; a null Grid here throws
                // NullReferenceException.
                this.Grid.ExcelExport();
            }
        }

        /// <summary>
        /// Função que será executada no evento de inicialização do Blazor.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnInitializedAsync()
        {
            // Plain concatenation, so BasePath "/b2b/" yields "/b2b/api/GetPantheonExchangeRate".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonExchangeRate";


            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // A failed token request leaves HeaderData empty and tokenString empty.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
