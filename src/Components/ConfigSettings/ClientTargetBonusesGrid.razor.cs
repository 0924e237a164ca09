/*
 * Shows one client's target bonuses in a Syncfusion grid built on the shared base grid component.
 * On initialization it builds the API address from the configured base path and stores the
 * client's id in the header data the base class holds. Toolbar clicks either export the grid to
 * Excel or open the bonus upload modal. Once a file is uploaded, the modal closes and the grid
 * refreshes.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;


namespace B2BAdmin50.Components.ConfigSettings
{
    public partial class ClientTargetBonusesGrid : BaseGridComponent<ClientTargetBonusModel>
    {
        private SfGrid<ClientTargetBonusModel> cna;
        private bool Deactivate = false;

        [Parameter]
        public Guid ClientUid { get; set; }

        [Parameter]
        public string ClientName { get; set; }
        
        private Modal ModalUploadBonuses { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }

        
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The base initialization runs first, and then ApiUrl and HeaderData from the base
            // class are set for this client.
            ApiUrl = Configuration["BasePath"] + "api/ClientTargetBonus/";

            HeaderData["ClientId"] = ClientUid.ToString();
        }

        public async Task ToolbarClickHandler(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Toolbar items are matched by Id, and an item with any other Id does nothing.
            if (args.Item.Id == "Grid_excelexport")
            {
                await cna.ExcelExport();
            }

            if (args.Item.Id == "UploadBonuses")
            {
                ModalUploadBonuses.Open();
            }
        }

        /// <summary>
        /// The cast requires the change event to carry a bool and throws on null or any other type.
        /// </summary>
        private void ToggleDeactivate(Microsoft.AspNetCore.Components.ChangeEventArgs e) => Deactivate = (bool)e.Value;

        public async Task OnFileUploaded()
        {
            ModalUploadBonuses.Close();
            // Refreshing after the modal closes reloads the rows so uploaded bonuses appear.
            cna.Refresh();
        }
    }
    }
