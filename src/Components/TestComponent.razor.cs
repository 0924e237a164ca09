/*
 * Replaces the inherited render tree completely and does not call the base, so the base "Base"
 * heading never appears. It renders its own heading, then a div holding the ChildContent supplied
 * by its parent, then a second div holding the InfoPanelContent fragment inherited from
 * TestBaseComponent.
 */
using System.Net.Http;
using System.Text.Json;
using B2BAdmin.ViewModels;

using System.Net.Http.Json;

using System.Text.Json;

using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.FileProviders;


using B2BAdmin.ViewModels;

using System.Net.Http;
using System.Text.Json;

using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.Json;
using IGrid = Syncfusion.Blazor.Grids.IGrid;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components
{
    public class TestComponent : TestBaseComponent
    {
        
        /// <summary>
        /// The base declares properties with these names as private, so these are separate
        /// properties and each one is injected on its own.
        /// </summary>
        [Inject] Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }              

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h5>TestComponent</h5>\n\n");
            builder.OpenElement(1, "div");
            // If the parent supplies no child content, ChildContent is null and nothing is added,
            // which leaves this div empty.
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
            builder.AddMarkupContent(3, "\n\n");
            builder.OpenElement(4, "div");
            // Renders whatever fragment InfoPanelContent holds when this render runs, which by
            // default is the base's "Rendered from base" span.
            builder.AddContent(5, InfoPanelContent);
            builder.CloseElement();
        }
    }    
}
