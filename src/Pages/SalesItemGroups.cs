/*
 * Shows the category grid for one level of the sales item group tree. The optional Guid in the
 * route selects the parent group and is passed to the grid. OnParametersSet rebuilds the
 * breadcrumb on every navigation. The root name AllCategories gives a single entry, and any other
 * name gives two.
 */
using System;
using System.Collections.Generic;
using B2BAdmin50.Components;
using B2BAdmin50.Components.SalesItems;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The trailing ? makes the parent id optional, so a URL with only a name still matches and
    /// ParentSalesItemGroupUid stays null.
    /// </summary>
    [Route("/Settings/SalesItemGroups/{SalesItemGroupName}/{ParentSalesItemGroupUid:guid?}")]
    public class SalesItemGroups : BaseComponent
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SalesItemGroupGrid>(0);
            // The parent id is passed on unchanged, and it can be null when the URL has no id
            // segment.
            builder.AddAttribute(1, "ParentSalesItemGroupUid", ParentSalesItemGroupUid);
            builder.CloseComponent();
        }

        [Parameter]
        public Guid? ParentSalesItemGroupUid { get; set; }

        [Parameter]
        public string SalesItemGroupName { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override void OnParametersSet()
        {
            // AllCategories is the name that marks the root. There is no parent entry to link, so
            // the trail has only the root crumb.
            if (SalesItemGroupName == "AllCategories")
            {
                BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
                {
                     new BreadcrumbPages() { Name = Local["Breadcrumb_SalesItemsCategories"], Uri = "/Settings/SalesItemGroups/AllCategories"}
                });
            }
            else
            {
                // The group name from the URL is used as a localizer key. The standard
                // IStringLocalizer returns the key itself when no resource matches. On a null
                // Guid?, ToString gives an empty string, so a URL without an id produces a link
                // ending in a slash.
                BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
                {
                    new BreadcrumbPages() { Name = Local["Breadcrumb_SalesItemsCategories"], Uri = "/Settings/SalesItemGroups/AllCategories"},
                    new BreadcrumbPages() { Name = Local[SalesItemGroupName], Uri = "/Settings/SalesItemGroups/" + SalesItemGroupName + "/" + ParentSalesItemGroupUid.ToString()}
                });
            }
        }
    }
}
