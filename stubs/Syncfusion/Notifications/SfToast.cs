// Stand-in for Syncfusion.Blazor.Notifications' toast: Show() puts Title and Content in a fixed box for Timeout milliseconds.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Notifications
{
    public class ToastPosition : ComponentBase
    {
        [CascadingParameter] private SfToast Owner { get; set; }
        [Parameter] public string X { get; set; }
        [Parameter] public string Y { get; set; }
        protected override void OnParametersSet() { if (Owner != null) (Owner.X, Owner.Y) = (X, Y); }
    }

    public class SfToast : ComponentBase
    {
        [Parameter] public string ID { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public string Content { get; set; }
        [Parameter] public string CssClass { get; set; }
        [Parameter] public int Timeout { get; set; } = 5000;
        [Parameter] public RenderFragment ChildContent { get; set; }
        /// <summary>
        /// Icon is not a parameter here and is never drawn; Syncfusion's toast takes Icon as a
        /// parameter and shows it.
        /// </summary>
        public string Icon { get; set; }

        internal string X, Y;
        private string shownTitle, shownContent, shownClass;
        private bool shown;
        private int shows;

        /// <summary>
        /// Each new Show replaces the box on screen and restarts its timer; Syncfusion's toast
        /// stacks the toasts it shows instead.
        /// </summary>
        public void Show()
        {
            (shown, shownTitle, shownContent, shownClass) = (true, Title, Content, CssClass);
            var show = ++shows;
            _ = InvokeAsync(StateHasChanged);
            if (Timeout > 0) _ = HideLater(show, Timeout);
        }

        private async Task HideLater(int show, int timeout)
        {
            await Task.Delay(timeout);
            if (show != shows) return;
            shown = false;
            await InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfToast>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            if (!shown) return;
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "id", ID);
            builder.AddAttribute(6, "class", "e-toast " + shownClass);
            builder.AddAttribute(7, "role", "alert");
            builder.AddAttribute(8, "style", "position:fixed;z-index:1100;padding:.75em 1em;background:#fff;border:1px solid #999;"
                + (X == "Left" ? "left" : "right") + ":1em;" + (Y == "Bottom" ? "bottom" : "top") + ":1em");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "e-toast-title");
            builder.AddContent(11, shownTitle);
            builder.CloseElement();
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "e-toast-content");
            builder.AddContent(14, shownContent);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
