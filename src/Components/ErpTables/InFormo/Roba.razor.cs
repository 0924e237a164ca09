/*
 * Builds the endpoint address from the configured base path during initialization and requests an
 * access token. A token, if one is granted, is stored as a bearer Authorization entry in a header
 * dictionary. Toolbar clicks on the Excel export item make the typed grid export its contents.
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
    public partial class Roba : ComponentBase
    {
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }

        [Inject] private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }

        private SfGrid<InFormo_RobaModel> Grid;

        public string ApiAddNewSettingsUrl { get; set; }

        private string tokenString = "";

        IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        /// <summary>
        /// Only the toolbar item whose Id is exactly "Grid_excelexport" triggers an export; clicks
        /// on any other item do nothing here.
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
            // If the BasePath key is missing, the indexer returns null, which concatenation treats
            // as empty, so the URL is just the relative "api/GetInFormoRoba".
            ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/GetInFormoRoba";

            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = String.Empty;

            // When no token can be obtained, tokenString stays empty and no Authorization header
            // is added.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                // Dictionary.Add throws on a duplicate key; this is the class's only insert into
                // HeaderData, and it runs once per initialization.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }
        }
    }
}
