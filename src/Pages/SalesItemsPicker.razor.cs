/*
 * Renders a card page that shows a picker grid of sales items and, once the grid reports a checked
 * product, swaps it for a grid of the chosen items. The nested picker grid is captured by
 * reference, and its SelectDeselectProduct callback runs HandleCheckProduct, which sets
 * showSalesItemsChosenGrid and reads the selection back through that reference. The next render
 * then draws SalesItemsChosenGrid with selectedSalesItems. On initialization the inherited
 * breadcrumb service gets one entry for the sales items list.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components.SalesItems;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages
{
    [Authorize(Policy = "General")]
    [Route("/SalesItemsPicker")]
    public class SalesItemsPicker : SalesItemsPickerGrid
    {
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }


        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree only after the picker grid is
        /// created, so it is null before the first render.
        /// </summary>
        private SalesItemsPickerGrid salesItemsPickerGridRef;

        List<SalesItemModel> selectedSalesItems = new List<SalesItemModel>();

        bool showSalesItemsChosenGrid = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-12");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-header");
            builder.OpenElement(8, "h4");
            builder.AddAttribute(9, "class", "card-title");
            builder.AddContent(10, Local["SalesItems_Products"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(11, "\n                ");
            builder.OpenElement(12, "p");
            builder.AddAttribute(13, "class", "card-text");
            builder.AddContent(14, Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n            ");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "card-content");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "card-body card-dashboard");
            builder.AddMarkupContent(20, "<p class=\"card-text\"></p>");
            // The two branches use different sequence numbers (21 versus 23), so the renderer
            // treats the chosen grid and the picker grid as different components and replaces one
            // with the other instead of reusing it.
            if (showSalesItemsChosenGrid)
            {
                builder.OpenComponent<SalesItemsChosenGrid>(21);
                builder.AddAttribute(22, "selectedSalesItems", selectedSalesItems);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<SalesItemsPickerGrid>(23);
                // The callback is declared for a SalesItemModel argument but wraps the
                // parameterless HandleCheckProduct, so the checked item is ignored and the whole
                // selection is read back from the grid reference.
                builder.AddAttribute(24, "SelectDeselectProduct",
                    EventCallback.Factory.Create<SalesItemModel>(this, HandleCheckProduct));
                builder.AddComponentReferenceCapture(25, value => salesItemsPickerGridRef = (SalesItemsPickerGrid)value);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Replaces the breadcrumb trail with a single localized entry that points to
            // /salesitems, not to this page's own route.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() {
                new BreadcrumbPages
                {
                    Name = Local["SalesItems_Products"],
                    Uri = "/salesitems"
                }
            });
        }
        public async Task HandleCheckProduct()
        {
            // The flag is set before the selection is fetched. Because the handler runs through an
            // EventCallback, the page re-renders when the handler completes. It also re-renders
            // while the awaited call is still pending, and that render shows the chosen grid with
            // the list it held until then.
            showSalesItemsChosenGrid = true;
            selectedSalesItems = await salesItemsPickerGridRef.GetSelectedItems();
        }

    }
}
