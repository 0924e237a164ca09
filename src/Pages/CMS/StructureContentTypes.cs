/*
 * Shows a paged, filterable and sortable Syncfusion grid of structured content types for the
 * numeric type in the route, loading its rows from a server API. BuildRenderTree lays out the card
 * and grid, BuildGridContent adds the grid's settings and its URL data source, and BuildColumns
 * defines the columns, including a link to each row's headers page. OnParametersSetAsync sets the
 * breadcrumb and ApiUrl from TypeId; ApiUrl and the Grid reference are shared with the render
 * methods through the base class. When the route changes TypeId while the page stays open, the
 * existing grid is pointed at the new URL and refreshed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Pages.CMS
{
    /// <summary>
    /// The int constraint makes the route match only numeric type ids, so TypeId is always parsed
    /// before the page runs.
    /// </summary>
    [Route("/CMS/Types/{TypeId:int}")]
    public class StructureContentTypes : BaseGridComponent<StructuredContentTypeModel>
    {
        [Parameter]
        public int TypeId { get; set; }
        [Inject]
        private LocalState localState { get; set; }

        [Inject]
        NavigationManager NavigationManager { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// The card title picks the "Breadcrumb_News" text only when TypeId is 0; every other
        /// value, not just 1, gets the "Breadcrumb_Baners" text.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, TypeId == 0 ? Local["Breadcrumb_News"].Value : Local["Breadcrumb_Baners"].Value);
            builder.CloseElement();
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "class", "card-text d-none");
            builder.AddContent(9, Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-content");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "table-response");

            // The grid reads its data, filter menu type and page sizes from values held by
            // BaseGridComponent, so any change to those defaults affects this page too.
            builder.OpenComponent<SfGrid<StructuredContentTypeModel>>(16);
            builder.AddAttribute(17, "ID", "Grid");
            builder.AddAttribute(18, "AllowPaging", true);
            builder.AddAttribute(19, "AllowFiltering", true);
            builder.AddAttribute(20, "AllowSorting", true);
            builder.AddAttribute(21, "Width", "100%");
            // Inner content is built by a separate method, whose sequence numbers start again at 0
            // because each RenderFragment has its own sequence space.
            builder.AddAttribute(22, "ChildContent", (RenderFragment)BuildGridContent);
            // Stores the rendered grid in Grid once it exists; it stays null until the first
            // render, which is why OnParametersSetAsync checks for null.
            builder.AddComponentReferenceCapture(23, grid => Grid = (SfGrid<StructuredContentTypeModel>)grid);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(24, @"<style>
    .ulstyle {
        margin: 0px;
        padding-left: 20px;
        display: inline-block;
    }

    .list {
        float: left;
        line-height: 20px;
        margin: 10px;
        min-width: 200px;
    }
</style>");
        }

        /// <summary>
        /// The data manager uses UrlAdaptor, so paging, sorting and filtering requests are sent to
        /// ApiUrl together with HeaderData rather than handled in the browser.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridFilterSettings>(0);
            builder.AddAttribute(1, "Type", DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(2);
            builder.AddAttribute(3, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(4, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<SfDataManager>(5);
            builder.AddAttribute(6, "Headers", HeaderData);
            builder.AddAttribute(7, "Url", ApiUrl);
            builder.AddAttribute(8, "Adaptor", Syncfusion.Blazor.Adaptors.UrlAdaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(9);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        /// <summary>
        /// The field names must match the JSON property names returned by the API, including the
        /// lower-case "uid" and "name".
        /// </summary>
        private void BuildColumns(RenderTreeBuilder builder)
        {
            // uid is the hidden primary key the grid uses to identify rows; it is never shown to
            // the user.
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", "uid");
            builder.AddAttribute(2, "HeaderText", "Uid");
            builder.AddAttribute(3, "IsPrimaryKey", true);
            builder.AddAttribute(4, "Visible", false);
            builder.AddAttribute(5, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(6, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(7);
            builder.AddAttribute(8, "Field", "name");
            builder.AddAttribute(9, "HeaderText", Local["StructureContentTypes_Name"].Value);
            builder.AddAttribute(10, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(11, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(12);
            builder.AddAttribute(13, "Field", "ApplicationName");
            builder.AddAttribute(14, "HeaderText", Local["StructureContentTypes_ApplicationName"].Value);
            builder.AddAttribute(15, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(16, "Width", "30");
            builder.CloseComponent();

            // This column has no field and only renders a link icon.
            builder.OpenComponent<GridColumn>(17);
            builder.AddAttribute(18, "HeaderText", "");
            builder.AddAttribute(19, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.AddAttribute(20, "Width", "20");
            builder.AddAttribute(21, "Template", (RenderFragment<object>)(context => content =>
            {
                var st = (context as StructuredContentTypeModel);
                content.OpenComponent<NavLink>(0);
                // Builds the headers page address from three row values in fixed order; for uid 5,
                // structured_content_type 0 and name "Home" the link is "/CMS/Headers/5/0/Home".
                content.AddAttribute(1, "href", "/CMS/Headers/" + st.uid + "/" + st.structured_content_type + "/" + st.name);
                content.AddAttribute(2, "ChildContent", (RenderFragment)(icon =>
                    icon.AddMarkupContent(0, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-show\" style=\"color: black;\"></i>")));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Runs on first load and again each time the route supplies a new TypeId, so the
        /// breadcrumb and data source follow the address.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {

            // Only TypeId 0 and 1 set a breadcrumb; for any other id the previously set breadcrumb
            // path is left unchanged.
            if (TypeId==0)
            {
                BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() {
                    new BreadcrumbPages { Name = Local["Breadcrumb_News"], Uri ="/CMS/Types/"+TypeId }          
                });
            }
            else if(TypeId == 1)
            {
                BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() {
                    new BreadcrumbPages { Name = Local["Breadcrumb_Baners"], Uri ="/CMS/Types/"+TypeId }          
                });
            }

            // For TypeId 1 this yields the BasePath setting followed by
            // "api/structuredcontenttype(1)".
            ApiUrl = Configuration["BasePath"] + "api/structuredcontenttype(" + TypeId + ")";
            // On the first call the grid has not rendered yet, so only ApiUrl is set and the first
            // render picks it up through the data manager's Url.
            if (Grid == null) return;
            // The grid is reused when only the route parameter changes, so its data manager must
            // be re-pointed and refreshed to load the other type's rows.
            Grid.DataManager.Url = ApiUrl;
            await Grid.Refresh();

        }
    }
}
