/*
 * Product list page: it renders an add button and the sales item grid inside nested card markup.
 * OnInitializedAsync sets the breadcrumb and builds the grid's API URL once from the configured
 * BasePath. Access requires the General authorization policy.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Components.SalesItems;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// Only users who meet the General policy can reach this route. Other users are handled by the
    /// app's authorization setup.
    /// </summary>
    [Authorize(Policy = "General")]
    [Route("/SalesItemsGrid")]
    public class SalesItems : BaseGridComponent<SalesItemModel>
    {
        /// <summary>
        /// Opens five nested divs (row, column, card, card content, card body). They hold the add
        /// link and the grid, and are closed in reverse order at the end.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-content");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-body card-dashboard");
            builder.AddMarkupContent(10, "<p class=\"card-text\"></p>");

            builder.OpenElement(11, "a");
            builder.AddAttribute(12, "class", "btn btn-primary mb-1");
            // A relative href, so the browser resolves it against the document's base URI.
            builder.AddAttribute(13, "href", "salesitemadd");
            builder.AddContent(14, "+ ");
            builder.AddContent(15, (string)Local["BTN_ADD"]);
            builder.CloseElement();

            // The grid gets the collection endpoint computed in OnInitializedAsync.
            builder.OpenComponent<SalesItemsGrid>(17);
            builder.AddAttribute(18, "ApiUrl", ApiUrl);
            builder.CloseComponent();

            // These five CloseElement calls match the five OpenElement calls for the divs.
            // Removing one would leave the tree unbalanced.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private string ApiUrl { get; set; }

        /// <summary>
        /// Runs only once per component instance, unlike the details page. The breadcrumb and
        /// ApiUrl are therefore fixed for as long as this page stays on screen.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // breadcrumb
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages() { Name = (string)Local["SalesItems_Products"], Uri = "/salesitems" }
            });

            // Uses the same api/salesitemmodels endpoint that the details page passes to its
            // variants tab.
            ApiUrl = Configuration["BasePath"] + "api/salesitemmodels";

        }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }
    }
}
