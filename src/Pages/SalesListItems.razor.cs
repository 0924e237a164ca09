/*
 * Shows the items of one sales list on a card page, taking the list's Guid and display name from
 * the route. Only the Guid is passed to the nested SalesItems.SalesListItems component, whose
 * instance is captured into a public field. The name is used only for the breadcrumb trail, which
 * links back to the sales lists overview and then to this page.
 */
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// Because of the guid constraint, a URL whose first segment doesn't parse as a Guid doesn't
    /// match this route. The second segment is bound as plain text to SalesListName.
    /// </summary>
    [Route("/SalesListItems/{SalesListUid:guid}/{SalesListName}")]
    public class SalesListItems : BaseComponent
    {
        [Parameter]
        public Guid SalesListUid { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Null until the nested component has been created during the first render, because the
        /// reference capture assigns it only at that point.
        /// </summary>
        public Components.SalesItems.SalesListItems SalesListItemsComponent;

        [Parameter]
        public string SalesListName { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "id", "basic-datatable");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-content");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-body card-dashboard");
            builder.AddMarkupContent(12, "<p class=\"card-text\"></p>\n                        ");

            builder.OpenComponent<Components.SalesItems.SalesListItems>(13);
            builder.AddAttribute(14, "SalesListUid", SalesListUid);
            builder.AddComponentReferenceCapture(15, value => SalesListItemsComponent = (Components.SalesItems.SalesListItems)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // The second entry rebuilds this page's own URL from both route values. For example,
            // the Guid 0f8fad5b-d9cb-469f-a165-70867728950e with the name Spring gives
            // /SalesListItems/0f8fad5b-d9cb-469f-a165-70867728950e/Spring, with the Guid in its
            // default hyphenated form and the name inserted as it stands.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() {
                new BreadcrumbPages
                {
                    Name = Local["SALESLISTS_Subject"],
                    Uri = "/SalesLists"
                },
                 new BreadcrumbPages
                {
                    Name = SalesListName,
                    Uri = $"/SalesListItems/{SalesListUid}/{SalesListName}"
                }
            });
        }
    }
}
