// Stand-in for Syncfusion.Blazor.Popups' dialog: a fixed-position panel shown while Visible, with its templates and buttons.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Popups
{
    /// <summary>
    /// Takes no parameters and raises no events; Syncfusion's DialogEvents carries callbacks such
    /// as the dialog's open and close events.
    /// </summary>
    public class DialogEvents : ComponentBase { }

    public class DialogTemplates : ComponentBase
    {
        [Parameter] public RenderFragment Content { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, Content);
    }

    public class DialogButtons : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-footer-content");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class DialogButton : ComponentBase
    {
        [Parameter] public string Content { get; set; }
        [Parameter] public bool IsPrimary { get; set; }
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", IsPrimary ? "e-btn e-primary" : "e-btn");
            builder.AddAttribute(3, "onclick", OnClick);
            builder.AddContent(4, Content);
            builder.CloseElement();
        }
    }

    public class SfDialog : ComponentBase
    {
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
        [Parameter] public bool IsModal { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        public void Show() => _ = SetVisible(true);

        private async Task SetVisible(bool visible)
        {
            Visible = visible;
            await InvokeAsync(StateHasChanged);
            await VisibleChanged.InvokeAsync(visible);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Visible && IsModal)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "e-dlg-overlay");
                builder.AddAttribute(2, "style", "position:fixed;inset:0;background:rgba(0,0,0,.3);z-index:1000");
                builder.CloseElement();
            }
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "e-dialog");
            builder.AddAttribute(5, "role", "dialog");
            builder.AddAttribute(6, "style", (Visible ? "" : "display:none;") + "position:fixed;top:10%;left:50%;transform:translateX(-50%);z-index:1001;"
                + "max-height:80vh;overflow:auto;background:#fff;border:1px solid #999;padding:1em;width:" + (Width ?? "auto"));
            // The close button is always drawn here; Syncfusion's dialog draws it only when
            // ShowCloseIcon is true.
            builder.OpenElement(7, "button");
            builder.AddAttribute(8, "type", "button");
            builder.AddAttribute(9, "class", "e-dlg-closeicon-btn");
            builder.AddAttribute(10, "style", "float:right");
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create(this, () => SetVisible(false)));
            builder.AddContent(12, "\u00D7");
            builder.CloseElement();
            builder.AddContent(13, ChildContent);
            builder.CloseElement();
        }
    }
}
