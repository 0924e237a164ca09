/*
 * Mirrors the plain item grid but targets the composite-item endpoint and model. Initialization
 * builds the URL from configuration, requests an access token, and stores it as a bearer
 * Authorization header. The toolbar handler triggers the grid's Excel export.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Blazored.LocalStorage;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Microsoft.PowerBI.Api.Models;
using Microsoft.AspNetCore.SignalR.Client;
using B2BAdmin.ViewModels;
using B2BAdmin.Models;

namespace B2BAdmin50.Components.ErpTables.InFormo
{
    public partial class RobaKompozitni : ComponentBase
    {
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }

        [Inject] private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }

        private SfGrid<InFormo_RobaKompozitniModel> Grid;

        public string ApiAddNewSettingsUrl { get; set; }

        private string tokenString = "";

        IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        /// <summary>
        /// Any toolbar item other than "Grid_excelexport" is ignored; that one exports the grid to
        /// Excel.
        /// </summary>
        public void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                this.Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // A missing BasePath gives a null prefix, which concatenates as empty and leaves only
            // "api/GetInFormoRobaKompozitni".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoRobaKompozitni";

            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = String.Empty;

            // If the token request fails, HeaderData stays empty and tokenString remains the empty
            // string.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // The scheme is written as lowercase "bearer" before the raw token value; Add
                // would throw if "Authorization" were already present.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
