/*
 * One page serves three routes and renders a component from B2BAdmin50.Components.ErpTables. The
 * route parameter that is filled in picks the component's type name.
 */
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages.ErpCalulus
{
    [Route("/ERP/Table/{TableName}")]
    [Route("/ERP/InFormoTable/{InFormoTable}")]
    [Route("/ERP/PantheonTable/{PantheonTable}")]
    public partial class Table : ComponentBase
    {
        [Parameter]
        public string TableName { get; set; }
        [Parameter]
        public string InFormoTable { get; set; }
        [Parameter]
        public string PantheonTable { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override async Task OnInitializedAsync()
        {
            StateHasChanged();
        }

        private RenderFragment CreateDynamicComponent()
        {
            return builder =>
            {
                // InFormoTable is checked first, then PantheonTable, then TableName. For example,
                // /ERP/InFormoTable/Orders resolves
                // "B2BAdmin50.Components.ErpTables.InFormo.Orders", while /ERP/Table/Orders
                // resolves "B2BAdmin50.Components.ErpTables.Orders".
                builder.OpenComponent(0, Type.GetType("B2BAdmin50.Components.ErpTables." + (InFormoTable != null ? "InFormo." + InFormoTable : PantheonTable != null ? "Pantheon." + PantheonTable : TableName)));
                builder.CloseComponent();
            };


        }
    }

}
