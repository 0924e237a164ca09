/*
 * Grid component for the comments of one sales item, pointing the grid at the comments API and
 * filtering by the item's id when one is given.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System;
using B2BAdmin50.Localization;
using System.Threading.Tasks;
using Syncfusion.Blazor.Data;
using Microsoft.Extensions.Configuration;
using B2BAdmin.Models;

namespace B2BAdmin50.Components.SalesItems
{
    public partial class Comments : BaseGridComponent<SalesItemComment>
    {
        private Syncfusion.Blazor.Grids.SfGrid<SalesItemComment> cna;
        [Parameter]
        public Guid? SalesItemUid { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        private Query QueryData = new Query();

        protected override async Task OnInitializedAsync()
        {
            // BasePath is joined without a separator, so it needs a trailing slash: a BasePath of
            // "/" gives "/api/SalesItemsCommentsGrid".
            ApiUrl = Configuration["BasePath"] + $"api/SalesItemsCommentsGrid";

            await base.OnInitializedAsync();

            if (SalesItemUid != null)
            {
                // The result of AddParams is stored back into QueryData; with no SalesItemUid the
                // query carries no filter.
                QueryData = QueryData.AddParams("sales_item_uid", SalesItemUid);
            }
        }

    }
}
