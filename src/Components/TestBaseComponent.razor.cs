/*
 * Base component whose own output is just a "Base" heading. It also exposes a ChildContent
 * parameter and an InfoPanelContent fragment, which derived components can place anywhere in their
 * own render trees.
 */
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using B2BAdmin.ViewModels;

using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.FileProviders;

using System.Net.Http.Json;
using System.Linq;
using System.Text.Json;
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
    public class TestBaseComponent : ComponentBase
    {

        [Inject] Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// A public field set per instance, so a derived component or its owner can replace it
        /// before rendering. Its markup uses sequence number 1 within whichever builder renders it.
        /// </summary>
        public RenderFragment InfoPanelContent =
            builder => builder.AddMarkupContent(1, "<span>Rendered from base</span>");

        /// <summary>
        /// A derived class that overrides this method without calling base does not render this
        /// heading.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h4>Base</h4>");
        }
    }    
}
