/*
 * Renders a fixed maintenance notice with an image, an apology, a contact link and a button back
 * to the site root. The page is a single markup block with no state, parameters or lifecycle code,
 * so it renders the same way every time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Shared
{
    public class Maintenance : ComponentBase
    {
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Emitted as one markup frame, so the renderer never diffs inside it and any text
            // change means editing this string; the image path is resolved against the page's base
            // address, while the home button goes to "/".
            builder.AddMarkupContent(0, "<section class=\"row flexbox-container\"><div class=\"col-xl-7 col-md-8 col-12\"><div class=\"card bg-transparent shadow-none\"><div class=\"card-content\"><div class=\"card-body text-center bg-transparent miscellaneous\"><img src=\"../../../app-assets/images/pages/maintenance-2.png\" class=\"img-fluid\" alt=\"under maintenance\" width=\"400\">\n                    <h1 class=\"error-title my-1\">Under Maintenance!</h1>\n                    <p class=\"px-2\">\n                        Sorry for the inconvenience but we're performing some maintenance at the moment. If you need you\n                        can always <a href=\"mailto:support@helpdesk.example\">contact us</a>, otherwise we'll be back online shortly!\n                    </p>\n                    <a href=\"/\" class=\"btn btn-primary round glow mt-2\">BACK TO HOME</a></div></div></div></div></section>");
        }
    }
}
