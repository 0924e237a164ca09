/*
 * Renders a read-only listing page: a card with a pageable, sortable grid whose data manager reads
 * the discountwizardmanager OData v4 endpoint and shows five columns through the Column helper.
 * OnInitializedAsync sets a two-level breadcrumb, first the sale entry and then discounts.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The saved discount campaigns, as the wizard posts them to discountwizardmanager.
    /// </summary>
    [Route("/Discounts")]
    public class Discounts : BaseGridComponent<CreateDiscountWizardModel>
    {
        /// <summary>
        /// No edit settings or toolbar are added, so the grid only displays, sorts and pages the
        /// records.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, Local["NewDiscount_Discounts"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body");
            builder.OpenComponent<SfGrid<CreateDiscountWizardModel>>(9);
            builder.AddAttribute(10, "ID", "Grid");
            builder.AddAttribute(11, "AllowPaging", true);
            builder.AddAttribute(12, "AllowSorting", true);
            // The nested fragments are lambdas, each with its own builder, so their sequence
            // numbers start afresh rather than continuing from the outer ones.
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<SfDataManager>(14);
                // The URL is recomputed on every render: a BasePath of "/b2b/" yields
                // "/b2b/api/discountwizardmanager".
                grid.AddAttribute(15, "Url", Configuration["BasePath"] + "api/discountwizardmanager");
                grid.AddAttribute(16, "Headers", HeaderData);
                grid.AddAttribute(17, "Adaptor", Adaptors.ODataV4Adaptor);
                grid.CloseComponent();
                grid.OpenComponent<GridColumns>(18);
                grid.AddAttribute(19, "ChildContent", (RenderFragment)(columns =>
                {
                    // The header texts are literal strings rather than localizer lookups, so they
                    // stay the same in every culture.
                    Column(columns, "DiscountName", "Naziv", null);
                    Column(columns, "StickerText", "Sticker", null);
                    // "d" is the .NET standard short-date format, so both dates are shown without
                    // a time part.
                    Column(columns, "DiscountDurationFrom", "Od", "d");
                    Column(columns, "DiscountDurationTo", "Do", "d");
                    Column(columns, "DiscountValue", "Procenat popusta", null);
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Every call reuses sequence numbers 0 to 3, so the columns are diffed like iterations of
        /// a loop. Format is added only when one is given, otherwise the grid's default formatting
        /// applies.
        /// </summary>
        private static void Column(RenderTreeBuilder builder, string field, string header, string format)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "HeaderText", header);
            if (format != null) builder.AddAttribute(3, "Format", format);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The first breadcrumb entry links to "#", so only the second one leads to this page.
            BreadcrumbService.SetBreadcrumbPath(new()
            {
                new BreadcrumbPages() { Name = Local["NewDiscount_Sale"], Uri = "#" },
                new BreadcrumbPages() { Name = Local["NewDiscount_Discounts"], Uri = "/Discounts" },
            });
        }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }
    }
}
