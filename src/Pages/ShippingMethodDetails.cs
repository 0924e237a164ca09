/*
 * Blazor page that shows one shipping method, built on a shared grid component for that model. On
 * initialization it sets a two-level breadcrumb trail, from the shipping-method list to this
 * details page, and then runs the base component's initialization. A toolbar handler starts an
 * Excel export of the grid.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using B2BAdmin50.Localization;
using B2BAdmin.Models;
using System.Collections.Generic;
using Syncfusion.Blazor.Grids;
using System.Text.Json;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Syncfusion.Blazor.Navigations;
using Microsoft.AspNetCore.Components.Authorization;
using Syncfusion.Blazor.Popups;

namespace B2BAdmin50.Pages
{
    public partial class ShippingMethodDetails : B2BAdmin50.Components.BaseGridComponent<B2BAdmin.Models.ShippingMethod>
    {
        /// <summary>
        /// ToolbarClick exports through this grid reference, so it must be assigned before a
        /// toolbar click or the call throws.
        /// </summary>
        private SfGrid<B2BAdmin.Models.ShippingMethod> cna;
        private SfDialog Dialog;

        /// <summary>
        /// Identifies the shipping method; its value is placed in the second breadcrumb's Uri.
        /// </summary>
        [Parameter]
        public Guid shippingMethodUid { get; set; }

        [Inject] private HttpClient Http { get; set; }

        string data { get; set; }

        private bool isVisible { get; set; }
        private bool DeleteConfirm { get; set; }


        [Inject] private LocalState localState { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            // Only this toolbar item id starts an export; clicks on other items do nothing here.
            if (args.Item.Id == "Grid_excelexport")
            {
                cna.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {

            // The first entry links to the list page, the second back to this page, for example
            // "/Settings/ShippingMethodDetails/" followed by the Guid.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages> { new BreadcrumbPages() { Name = Local["Breadcrumb_ShippingMethods"], Uri = $"/Settings/ShippingMethod" }, new BreadcrumbPages() { Name = Local["Breadcrumb_ShippingMethods_Details"], Uri = $"/Settings/ShippingMethodDetails/{shippingMethodUid}" } });
            // Runs after the breadcrumbs are set, so base initialization sees the path already in
            // place.
            await base.OnInitializedAsync();
        }
    }
}
