/*
 * Renders a fixed "page not found" message with an image and a button back to the site root, as
 * one static markup block with no state or lifecycle code.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Shared
{
    public class NotFound : ComponentBase
    {
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The whole page is a single markup frame, so any text change means editing this one
            // string; the image path is relative to the page's base address, and the button links
            // to "/".
            builder.AddMarkupContent(0, "<section class=\"row flexbox-container\"><div class=\"col-xl-6 col-md-7 col-9\"><div class=\"card bg-transparent shadow-none\"><div class=\"card-content\"><div class=\"card-body text-center bg-transparent miscellaneous\"><h1 class=\"error-title\">Page Not Found :(</h1>\n                    <p class=\"pb-3\">\n                        we couldn't find the page you are looking for\n                    </p>\n                    <img class=\"img-fluid\" src=\"../../../app-assets/images/pages/404.png\" alt=\"404 error\">\n                    <a href=\"/\" class=\"btn btn-primary round glow mt-3\">\n                        BACK\n                        TO\n                        HOME\n                    </a></div></div></div></div></section>");
        }
    }
}
