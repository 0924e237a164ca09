/*
 * Shows an editable, paged, sortable and filterable Syncfusion grid of client comment types. The
 * grid reads and writes rows through an OData v4 endpoint. OnInitializedAsync first runs the base
 * grid component's setup, then sets the breadcrumb and the endpoint URL ApiUrl. BuildRenderTree
 * hands ApiUrl to the grid's SfDataManager together with the inherited headers, page sizes and
 * success and failure handlers. Adding, editing and deleting all go through the grid's toolbar and
 * its dialog editor.
 */
using B2BAdmin.Models;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The page is reached at this route, and it is also the Uri given to the breadcrumb in
    /// OnInitializedAsync.
    /// </summary>
    [Route("/Settings/CommentTypes")]
    public class SettingsCommentTypes : BaseGridComponent<ClientCommentType>
    {
        /// <summary>
        /// Holds the grid instance captured by the reference callback in BuildRenderTree. It is
        /// null until the first render has finished.
        /// </summary>
        private SfGrid<ClientCommentType> cna;
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card mt-1");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-header");
            builder.OpenElement(6, "p");
            builder.AddAttribute(7, "class", "card-text");
            builder.AddContent(8, Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-content");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "row justify-content-md-center");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-sm-12 col-md-12");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "form-group");

            builder.OpenComponent<SfGrid<ClientCommentType>>(20);
            builder.AddAttribute(21, "ID", "Grid");
            // The toolbar names map to the grid's built-in actions, and each one works only
            // because the matching Allow flag is set in GridEditSettings below.
            builder.AddAttribute(22, "Toolbar", (object)new List<string> { "Add", "Edit", "Delete" });
            builder.AddAttribute(23, "AllowSelection", true);
            builder.AddAttribute(24, "AllowPaging", true);
            builder.AddAttribute(25, "AllowFiltering", true);
            builder.AddAttribute(26, "AllowExcelExport", true);
            builder.AddAttribute(27, "AllowSorting", true);
            builder.AddAttribute(28, "Width", "100%");
            // Grid settings, events, data source and columns are declared as child components in
            // this fragment rather than as attributes on the grid.
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridFilterSettings>(30);
                gridBuilder.AddAttribute(31, "Type", FilterType.Menu);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEditSettings>(33);
                gridBuilder.AddAttribute(34, "AllowAdding", true);
                gridBuilder.AddAttribute(35, "AllowEditing", true);
                gridBuilder.AddAttribute(36, "AllowDeleting", true);
                gridBuilder.AddAttribute(37, "ShowDeleteConfirmDialog", true);
                // Dialog mode edits a row in a popup. ShowDeleteConfirmDialog asks the user to
                // confirm before a delete is sent.
                gridBuilder.AddAttribute(38, "Mode", EditMode.Dialog);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<ClientCommentType>>(40);
                // Failed and completed grid actions go to the generic handlers inherited from
                // BaseGridComponent, closed over ClientCommentType.
                gridBuilder.AddAttribute(41, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(OnGridFail<ClientCommentType>)));
                gridBuilder.AddAttribute(42, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<ClientCommentType>>(this, new Action<ActionEventArgs<ClientCommentType>>(OnGridSuccess<ClientCommentType>)));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridPageSettings>(44);
                // Both paging values come from the base class, so every grid built on it shares
                // the same page-size choices.
                gridBuilder.AddAttribute(45, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(46, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                // The ODataV4 adaptor turns paging, sorting, filtering and edits into OData
                // requests sent to ApiUrl, with HeaderData added to each request.
                gridBuilder.OpenComponent<SfDataManager>(48);
                gridBuilder.AddAttribute(49, "Headers", HeaderData);
                gridBuilder.AddAttribute(50, "Url", ApiUrl);
                gridBuilder.AddAttribute(51, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(53);
                gridBuilder.AddAttribute(54, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // The hidden "uid" column is the primary key. The grid uses it to identify
                    // which record an edit or delete refers to.
                    columnsBuilder.OpenComponent<GridColumn>(55);
                    columnsBuilder.AddAttribute(56, "Field", "uid");
                    columnsBuilder.AddAttribute(57, "HeaderText", "Id");
                    columnsBuilder.AddAttribute(58, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(59, "Visible", false);
                    columnsBuilder.AddAttribute(60, "Width", "20");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(62);
                    columnsBuilder.AddAttribute(63, "Field", "name");
                    columnsBuilder.AddAttribute(64, "HeaderText", Local["CommentTypes_Name"].Value);
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // After each render Blazor passes the grid instance here, which stores it in cna.
            builder.AddComponentReferenceCapture(65, value => cna = (SfGrid<ClientCommentType>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Base initialization runs first, then ApiUrl is set. Blazor renders again once this
        /// method completes, so the data manager has the URL by then.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>
            {
                new BreadcrumbPages{ Name = Local["Breadcrumb_CommentsTypes"], Uri = "/Settings/CommentTypes" }
            });
            
            // The URL is built by direct concatenation, so BasePath must end with a slash. A
            // BasePath of "/app/" gives "/app/api/CommentTypesGrid".
            ApiUrl = $@"{Configuration["BasePath"]}api/CommentTypesGrid";

        }
    }
}
