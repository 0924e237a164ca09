/*
 * Serves the media import page at /Config/ImportMedia by rendering the ImportMedia component with
 * no parameters, so all import behaviour lives in that component. After the base component
 * initializes, the page sets a one-entry breadcrumb that points at this route.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;

namespace B2BAdmin50.Pages.Config
{
    [Route("/Config/ImportMedia")]
    public class ImportImage : BaseComponent
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<B2BAdmin50.Components.ImportMedia>(0);
            __builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // The label is a fixed English string rather than one read through Local, so it stays
            // the same in every culture.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
                        {
                            new BreadcrumbPages{ Name = "Import media", Uri = "/Config/ImportMedia" },
                        });
        }
    }
}
