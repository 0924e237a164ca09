/*
 * Renders a card holding a Syncfusion grid that lists the variants of one sales item. Rows are
 * read page by page through an OData V4 data manager that uses the inherited ApiUrl and
 * HeaderData. OnInitializedAsync narrows the shared QueryData to rows whose MasterUid equals the
 * SalesItemId parameter, and the grid gets that same Query object through its Query attribute.
 * Grid action results and failures are passed to the inherited OnGridSuccess and OnGridFail
 * handlers. Each row ends in a link to that variant's own details page.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Threading.Tasks;
using System.Web;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Components.SalesItems
{
    public class SalesItemVariantsGrid : BaseGridComponent<SalesItemModel>
    {
        /// <summary>
        /// Filled by the reference capture once the grid has rendered; it is null before then.
        /// </summary>
        private SfGrid<SalesItemModel> cna;
        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        /// <summary>
        /// Set by the parent and read in OnInitializedAsync, where it becomes the MasterUid filter
        /// value.
        /// </summary>
        [Parameter] public Guid SalesItemId { get; set; }

        /// <summary>
        /// Shared by the render tree and OnInitializedAsync, so the predicate added during
        /// initialization goes with every request the grid sends.
        /// </summary>
        public Query QueryData = new Query();

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames from one render to
        /// the next, and each new attribute or component needs its own unused literal.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card mt-1");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            // Inherited info panel content, drawn inside the card body above the grid.
            builder.AddContent(8, BaseComponent.InfoPanelContent);

            builder.OpenComponent<SfGrid<SalesItemModel>>(9);
            builder.AddAttribute(10, "ID", "Grid");
            builder.AddAttribute(11, "AllowSelection", false);
            builder.AddAttribute(12, "AllowPaging", true);
            builder.AddAttribute(13, "AllowFiltering", true);
            builder.AddAttribute(14, "AllowExcelExport", true);
            builder.AddAttribute(15, "AllowSorting", true);
            builder.AddAttribute(16, "Width", "100%");
            builder.AddAttribute(17, "Query", QueryData);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridEvents<SalesItemModel>>(19);
                gridBuilder.AddAttribute(20, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<SalesItemModel>));
                gridBuilder.AddAttribute(21, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<SalesItemModel>>(this, OnGridSuccess<SalesItemModel>));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridPageSettings>(22);
                gridBuilder.AddAttribute(23, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(24, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                // The OData V4 adaptor sends paging, sorting, filtering and the query's MasterUid
                // predicate to the server as OData query options, so only the current page comes
                // back.
                gridBuilder.OpenComponent<SfDataManager>(25);
                gridBuilder.AddAttribute(26, "Headers", HeaderData);
                gridBuilder.AddAttribute(27, "Url", ApiUrl);
                gridBuilder.AddAttribute(28, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridFilterSettings>(29);
                gridBuilder.AddAttribute(30, "Type", FilterType.Menu);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(31);
                gridBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // Uid is the hidden primary key the grid uses to tell rows apart.
                    columnsBuilder.OpenComponent<GridColumn>(33);
                    columnsBuilder.AddAttribute(34, "Field", "Uid");
                    columnsBuilder.AddAttribute(35, "HeaderText", "Id");
                    columnsBuilder.AddAttribute(36, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(37, "Visible", false);
                    columnsBuilder.AddAttribute(38, "TextAlign", TextAlign.Right);
                    columnsBuilder.AddAttribute(39, "Width", "50");
                    columnsBuilder.CloseComponent();

                    // MasterUid stays hidden; it is the field the initial query filters on.
                    columnsBuilder.OpenComponent<GridColumn>(40);
                    columnsBuilder.AddAttribute(41, "Field", "MasterUid");
                    columnsBuilder.AddAttribute(42, "HeaderText", "Id");
                    columnsBuilder.AddAttribute(43, "Visible", false);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(44);
                    columnsBuilder.AddAttribute(45, "Field", "Name");
                    columnsBuilder.AddAttribute(46, "HeaderText", (string)Local["SalesItemDetails_Variants_Name"]);
                    columnsBuilder.AddAttribute(47, "Width", "50");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(48);
                    columnsBuilder.AddAttribute(49, "Field", "GroupName");
                    columnsBuilder.AddAttribute(50, "HeaderText", (string)Local["SalesItemDetails_Variants_GroupName"]);
                    columnsBuilder.AddAttribute(51, "Width", "30");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(52);
                    columnsBuilder.AddAttribute(53, "Field", "AuthorName");
                    columnsBuilder.AddAttribute(54, "HeaderText", (string)Local["SalesItemDetails_Variants_AuthorName"]);
                    columnsBuilder.AddAttribute(55, "Width", "30");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(56);
                    columnsBuilder.AddAttribute(57, "Field", "MeasureUnitName");
                    columnsBuilder.AddAttribute(58, "HeaderText", (string)Local["SalesItemDetails_Variants_MeasureUnitName"]);
                    columnsBuilder.AddAttribute(59, "Width", "15");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(60);
                    columnsBuilder.AddAttribute(61, "HeaderText", (string)Local["SalesItemDetails_Variants_Activate"]);
                    columnsBuilder.AddAttribute(62, "TextAlign", TextAlign.Center);
                    columnsBuilder.AddAttribute(63, "DisplayAsCheckBox", true);
                    columnsBuilder.AddAttribute(64, "Type", ColumnType.Boolean);
                    columnsBuilder.AddAttribute(65, "Width", "10");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(66);
                    columnsBuilder.AddAttribute(67, "Width", "5");
                    // The template gets each row as an object and casts it to SalesItemModel to
                    // build the link.
                    columnsBuilder.AddAttribute(68, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        var item = context as SalesItemModel;
                        templateBuilder.OpenComponent<NavLink>(69);
                        // Name is URL-encoded so it stays a single path segment: a name such as
                        // "A/B 1" gives "/SalesItemDetails/A%2fB+1/" followed by the Uid.
                        templateBuilder.AddAttribute(70, "href", string.Format("/SalesItemDetails/{0}/{1}", HttpUtility.UrlEncode(item.Name), item.Uid));
                        templateBuilder.AddAttribute(71, "ChildContent", (RenderFragment)(linkBuilder =>
                        {
                            linkBuilder.AddMarkupContent(72, "<i class=\"bx bx-dots-horizontal\"></i>");
                        }));
                        templateBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // The reference capture follows the grid's attributes and child content, which is
            // where Blazor allows it.
            builder.AddComponentReferenceCapture(73, value => cna = (SfGrid<SalesItemModel>)value);
            builder.CloseComponent();

            // These four calls close the card divs opened at the top, innermost first, and their
            // count must match the four OpenElement calls.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Where adds an "equal" predicate on MasterUid with both ignoreCase and ignoreAccent
            // set to false, and it runs only after the base initialization has been awaited.
            this.QueryData = QueryData.Where("MasterUid", "equal", this.SalesItemId, false, false);
        }
    }
}
