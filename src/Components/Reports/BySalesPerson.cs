/*
 * Renders a read-only report grid of per-agent totals, built in code with a RenderTreeBuilder
 * instead of markup. BuildRenderTree opens the grid and hands its body to BuildGridContent, which
 * adds paging, event hooks, a remote data manager and the columns from BuildColumns. Rows come
 * from the Web API endpoint whose address OnInitializedAsync builds from the BasePath
 * configuration value. Request headers, page sizes and the action handlers are inherited from the
 * base grid component.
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

namespace B2BAdmin50.Components.Reports
{
    public class BySalesPerson : BaseGridComponent<ReportBySalesPersonModel>
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each sequence number marks a fixed position in the source so Blazor can diff one
            // render against the next. Keep each number constant for its call and unique within
            // one fragment when editing.
            builder.OpenComponent<SfGrid<ReportBySalesPersonModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            builder.AddAttribute(5, "Width", "100%");
            // The grid's settings and columns go in as a child fragment built by BuildGridContent.
            // No toolbar or edit settings are added, so the grid can only list, page, filter and
            // sort.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildGridContent);
            builder.CloseComponent();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(7);
            builder.AddAttribute(8, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(9, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<ReportBySalesPersonModel>>(11);
            // Completed grid actions and failed actions are routed to handlers inherited from the
            // base component.
            builder.AddAttribute(12, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<ReportBySalesPersonModel>>(this, new Action<ActionEventArgs<ReportBySalesPersonModel>>(OnGridSuccess<ReportBySalesPersonModel>)));
            builder.AddAttribute(13, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(ActionFailure)));
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(15);
            builder.AddAttribute(16, "Headers", HeaderData);
            builder.AddAttribute(17, "Url", ApiUrl);
            // The WebApiAdaptor sends the grid's paging, sorting and filtering to ApiUrl in the
            // request query, so the server does that work instead of the browser.
            builder.AddAttribute(18, "Adaptor", Adaptors.WebApiAdaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(20);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(22);
            // Uid is hidden but marked as the primary key, which gives every row a stable identity
            // inside the grid.
            builder.AddAttribute(23, "Field", nameof(ReportBySalesPersonModel.Uid));
            builder.AddAttribute(24, "HeaderText", "Client ID");
            builder.AddAttribute(25, "IsPrimaryKey", true);
            builder.AddAttribute(26, "Visible", false);
            builder.AddAttribute(27, "Width", "40");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(29);
            builder.AddAttribute(30, "Field", nameof(ReportBySalesPersonModel.SalesPersonName));
            builder.AddAttribute(31, "HeaderText", "Agent");
            builder.AddAttribute(32, "Type", ColumnType.String);
            builder.AddAttribute(33, "Width", "12");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(35);
            builder.AddAttribute(36, "Field", nameof(ReportBySalesPersonModel.Total));
            builder.AddAttribute(37, "Type", ColumnType.Number);
            builder.AddAttribute(38, "HeaderText", "Iznos");
            builder.AddAttribute(39, "Width", "30");
            builder.AddAttribute(40, "FilterSettings", new FilterSettings() { Operator = Operator.Contains });
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // BasePath is concatenated as is, so it must end with a slash. For example, a BasePath
            // of "/" gives "/api/report/bySalesPerson".
            ApiUrl = Configuration["BasePath"] + "api/report/bySalesPerson";
            ClientDetailsUrl = "ClientDetails";
        }

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        IConfiguration Configuration { get; set; }

        public string ClientDetailsUrl { get; set; } = "";
    }
}
