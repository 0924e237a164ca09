/*
 * Code-behind for a Blazor component with a Syncfusion grid of InFormo_KomitentModel rows. On
 * initialization it builds the API URL from the configured BasePath and requests an access token.
 * When a token is obtained, it adds a bearer Authorization entry to HeaderData. The toolbar
 * handler exports the grid to Excel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Grids;
using B2BAdmin.ViewModels;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Components.Forms;
using System.Net.Http;
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.JSInterop;
using System.Net;

namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public partial class Komitent
    {
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject] IConfiguration Configuration { get; set; }

        private string tokenString = "";

        IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        /// <summary>
        /// ExcelExport is called on this reference, so it must be assigned before the toolbar is
        /// clicked.
        /// </summary>
        private SfGrid<InFormo_KomitentModel> Grid;
        public string ApiAddNewSettingsUrl { get; set; }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Only the item with this id starts an export. Other toolbar items do nothing here.
            if(args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }

        }
        protected override async Task OnInitializedAsync()
        {
            // No separator is added, so a BasePath of "/svc/" gives "/svc/api/GetInFormoKomitent".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoKomitent";


            var wake = await TokenProvider.RequestAccessToken();

            tokenString = String.Empty;
            AccessToken accessToken;

            // If no token is available, tokenString stays empty and HeaderData gets no
            // Authorization entry.
            if (wake.TryGetToken(out accessToken))
            {
                tokenString = accessToken.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

            return;
        }
    }
}
