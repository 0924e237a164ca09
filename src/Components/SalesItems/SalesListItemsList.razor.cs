/*
 * Renders, from C# rather than markup, a Syncfusion data grid of the items in one sales list,
 * chosen by the SalesListUid parameter. The grid gets its pages, filters and sort order from a
 * server endpoint through a UrlAdaptor data manager, using the header data and URL held by the
 * base grid component. OnInitializedAsync sets ApiUrl before the first render, when the data
 * manager is built. Column headers come from localized resources.
 */
using System;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Components.SalesItems
{
    public class SalesListItemsList : BaseGridComponent<SalesListItemModel>
    {
        private SfGrid<SalesListItemModel> cna;
        [Parameter] public Guid SalesListUid { get; set; }
        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        /// <summary>
        /// Sequence numbers here and in the fragment builders are fixed constants so that Blazor's
        /// diffing can match frames across renders. Each fragment counts from 0 on its own.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<SalesListItemModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            builder.AddAttribute(5, "Width", "100%");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildGridContent);
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder content)
        {
            content.OpenComponent<GridFilterSettings>(0);
            content.AddAttribute(1, "Type", FilterType.Menu);
            content.AddAttribute(2, "ShowFilterBarStatus", true);
            content.CloseComponent();

            content.OpenComponent<GridPageSettings>(3);
            content.AddAttribute(4, "PageSizes", (object)DefaultPageSizes);
            content.AddAttribute(5, "PageSize", DefaultPageSize);
            content.CloseComponent();

            content.OpenComponent<GridFilterSettings>(6);
            content.AddAttribute(7, "Type", FilterType.Menu);
            content.CloseComponent();

            // UrlAdaptor posts the grid's paging, sorting and filtering state to ApiUrl and
            // expects the server to return the matching page with a total count.
            content.OpenComponent<SfDataManager>(8);
            content.AddAttribute(9, "Headers", HeaderData);
            content.AddAttribute(10, "Url", ApiUrl);
            content.AddAttribute(11, "Adaptor", Adaptors.UrlAdaptor);
            content.CloseComponent();

            content.OpenComponent<GridColumns>(12);
            content.AddAttribute(13, "ChildContent", (RenderFragment)BuildColumns);
            content.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder columns)
        {
            // Uid is the grid's primary key for identifying rows, but it stays hidden from users.
            columns.OpenComponent<GridColumn>(0);
            columns.AddAttribute(1, "Field", "Uid");
            columns.AddAttribute(2, "HeaderText", "Uid");
            columns.AddAttribute(3, "IsPrimaryKey", true);
            columns.AddAttribute(4, "Visible", false);
            columns.CloseComponent();

            columns.OpenComponent<GridColumn>(5);
            columns.AddAttribute(6, "Field", "SalesItemIdentifier");
            columns.AddAttribute(7, "HeaderText", (string)Local["SALESLISTITEM_LOCAL_GRID_SalesItemIdentifier"]);
            columns.CloseComponent();

            columns.OpenComponent<GridColumn>(8);
            columns.AddAttribute(9, "Field", "SalesItemName");
            columns.AddAttribute(10, "HeaderText", (string)Local["SALESLISTITEM_LOCAL_GRID_SalesItemName"]);
            columns.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Plain concatenation, so BasePath must end with a slash. For example, "/" gives
            // "/api/GetSalesListItems/" followed by the Guid in its default hyphenated form.
            // Because this runs after the base initialization, it replaces any ApiUrl set there.
            ApiUrl = Configuration["BasePath"] + "api/GetSalesListItems/" + SalesListUid.ToString();
        }

        /// <summary>
        /// Lets a parent re-render this component and then call Refresh on the grid held in cna.
        /// </summary>
        public void RefreshMe()
        {
            StateHasChanged();
            cna.Refresh();
        }
    }
}
