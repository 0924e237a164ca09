/*
 * Shows the document-type settings page at /Settings/DocumentTypes as a Syncfusion tab strip with
 * two tabs, each holding a DocumentTypeGrid. The two grids differ only in the DocumentOwner value
 * passed in: 0 in the first tab and 1 in the second. Both tab headers take their text from the
 * localizer. On initialization the page awaits its base component and then sets a one-entry
 * breadcrumb that points back to its own route.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Pages.Config.Documents
{
    [Route("/Settings/DocumentTypes")]
    public class DocumentType : BaseComponent
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Each frame gets a fixed sequence number that Blazor's diff uses to match frames between
        /// renders, so the numbers must stay constant and increasing; reusing or reordering them
        /// can make updates mismatch or rebuild content.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Navigations.SfTab>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Syncfusion.Blazor.Navigations.TabItems>(2);
                __builder2.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Syncfusion.Blazor.Navigations.TabItem>(4);
                    __builder3.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabHeader>(6);
                        __builder4.AddAttribute(7, "Text", (string)(Local["MENU_ITEM_DocumentTypes"]));
                        __builder4.CloseComponent();
                    }));
                    // ContentTemplate holds the tab body, while the ChildContent above only fills
                    // in the header.
                    __builder3.AddAttribute(8, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<B2BAdmin50.Components.DocumentTypeGrid>(9);
                        // TypeCheck only forces the literal to be a short when the code is built;
                        // this grid receives 0, and the one in the second tab receives 1.
                        __builder4.AddAttribute(10, "DocumentOwner", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<short>((short)0));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                    // Adds only whitespace between the two tab items and renders no visible
                    // content.
                    __builder3.AddMarkupContent(11, "\n\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Navigations.TabItem>(12);
                    __builder3.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<Syncfusion.Blazor.Navigations.TabHeader>(14);
                        __builder4.AddAttribute(15, "Text", (string)(Local["MENU_ITEM_ExternalDocumentTypes"]));
                        __builder4.CloseComponent();
                    }));
                    __builder3.AddAttribute(16, "ContentTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<B2BAdmin50.Components.DocumentTypeGrid>(17);
                        __builder4.AddAttribute(18, "DocumentOwner", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<short>((short)1));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // The breadcrumb label reuses the first tab's header key, so both show the same
            // localized text.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() {
                            new BreadcrumbPages{ Name = Local["MENU_ITEM_DocumentTypes"], Uri = "/Settings/DocumentTypes" },

                        });
        }
    }
}
