/*
 * Sets up a grid of Pantheon document items. On initialization it builds the data endpoint from
 * the configured base path and, when an access token is granted, stores it as a bearer
 * Authorization header in HeaderData. The toolbar handler exports the grid to Excel.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace B2BAdmin50.Components.ErpTables.Pantheon
{
    public partial class DocumentItem
    {
        public string ApiAddNewSettingsUrl { get; set; }
        private SfGrid<B2BAdmin.ViewModels.Pantheon_DocumentItemModel> Grid;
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
            
            // Only the toolbar item with this id starts an export; clicks on other items do
            // nothing here.
            if (args.Item.Id == "Grid_excelexport") // 'Grid_' is the default ID.
            {
                this.Grid.ExcelExport();
            }
        }

        /// <summary>
        /// Função que será executada no evento de inicialização do Blazor.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnInitializedAsync()
        {
            // No separator is added, so BasePath must end with "/": "/b2b/" gives
            // "/b2b/api/GetPantheonDocumentItem". A missing key reads as null, which leaves only
            // the relative path.
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetPantheonDocumentItem";


            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // If no token is granted, tokenString stays empty and HeaderData gets no Authorization
            // entry.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
