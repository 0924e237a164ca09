/*
 * Blazor page at /ERP/Calculus/Config that shows InterfaceConfigModel rows through the shared grid
 * base class and exports them to Excel from the toolbar. On initialization it runs the base setup
 * first, then sets the breadcrumb and builds ApiUrl from configuration. The grid held in cna is
 * the export target for the toolbar handler.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Http;
using System.Linq.Expressions;
using System;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Net.Http.Headers;
using Syncfusion.Blazor.Popups;

namespace B2BAdmin50.Pages.ErpCalulus
{
    [Route("/ERP/Calculus/Config")]
    public partial class Config : BaseGridComponent<InterfaceConfigModel>
    {
        /// <summary>
        /// Grid instance that ToolbarClick calls ExcelExport on.
        /// </summary>
        private SfGrid<InterfaceConfigModel> cna;
        private SfDialog Dialog;

        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private LocalState localState { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public int idType { get; set; }
        public SfDataManager dm { get; set; }
        private bool isVisible { get; set; }
        private bool DeleteConfirm { get; set; }

        //FOR TOOLBAR EXPORT FUNCTIONALITY
        public void ToolbarClick(ClickEventArgs args)
        {
            // Only the item whose Id is "Grid_excelexport" triggers an action; any other toolbar
            // click does nothing here.
            if (args.Item.Id == "Grid_excelexport")
            { this.cna.ExcelExport(); }
        }


        protected override async Task OnInitializedAsync()
        {

            // Base initialization runs before this page assigns its breadcrumb and ApiUrl.
            await base.OnInitializedAsync();


            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() { new BreadcrumbPages() { Name = "InterfaceConfig", Uri = "/ERP/Calculus/Config" } });
            // The strings are joined with no separator, so BasePath needs a trailing slash: "/"
            // gives "/api/InterfaceConfig". If BasePath is missing, the null concatenates as empty
            // and gives "api/InterfaceConfig".
            this.ApiUrl = Configuration["BasePath"] + "api/InterfaceConfig";


        }

    }
}
