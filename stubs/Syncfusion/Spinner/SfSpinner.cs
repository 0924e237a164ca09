// Stand-in for Syncfusion.Blazor.Spinner: shows a "Loading..." element while Visible.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Spinner
{
    public class SfSpinner : ComponentBase
    {
        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible) return;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-spinner-pane");
            builder.AddAttribute(2, "role", "status");
            // Plain text, where Syncfusion's spinner draws an animated indicator.
            builder.AddContent(3, "Loading...");
            builder.CloseElement();
        }
    }
}
