/*
 * Shows a centered card with an animated loading image while its ShowLoader flag is set, and
 * renders nothing otherwise. A parent that holds a reference to the instance calls Show and Hide,
 * and each of these flips the flag and then requests a re-render.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Components.Reports
{
    public class LoadingReport : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (ShowLoader)
            {
                builder.AddMarkupContent(0,
                    "<div class=\"row\">" +
                    "<div class=\"col-lg-7 col-md-8 col-sm-12 mx-auto\">" +
                    "<div class=\"card text-center mt-2\">" +
                    "<div class=\"card-content\">" +
                    "<div class=\"card-body py-1\">" +
                    "<img class=\"full-width\" src=\"/images/image_processing20190904-16718-1vcx7rn.gif\">" +
                    "</div></div></div></div></div>");
            }
        }

        public bool ShowLoader { get; set; }=false;
        public void Show()
        {
            // Setting ShowLoader alone does not redraw the component. StateHasChanged queues the
            // render that makes the change visible.
            ShowLoader = true;
            StateHasChanged();
        }
        public void Hide()
        {
            ShowLoader =false;
            StateHasChanged();
        }


        [Inject]
        IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        IConfiguration Configuration { get; set; }
    }
}
