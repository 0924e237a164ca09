/*
 * Shows a dialog with title, body and footer areas only while its private open flag is set. A
 * parent holding a reference calls Open and Close to change that flag. Width caps the dialog in
 * pixels and defaults to 500.
 */
namespace B2BAdmin50.Components
{
    #region using

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    #endregion

    /// <summary>
    /// A dialog over the page with title, body and footer areas; hidden until Open is called.
    /// </summary>
    public class Modal : ComponentBase
    {
        [Parameter] public int Width { get; set; } = 500;
        [Parameter] public RenderFragment Title { get; set; }
        [Parameter] public RenderFragment Body { get; set; }
        [Parameter] public RenderFragment Footer { get; set; }

        private bool IsOpen { get; set; }

        public void Open()
        {
            IsOpen = true;
            // Open is called from parent code rather than from this component's own events, so
            // without this call the dialog would not appear until something else re-rendered it.
            StateHasChanged();
        }

        public void Close()
        {
            IsOpen = false;
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rendering nothing while closed removes the components inside Body and Footer, so
            // their state is lost and they start fresh on the next Open.
            if (!IsOpen)
                return;
            builder.OpenElement(0, "div");
            // The backdrop has no click handler, so clicking outside the dialog leaves it open;
            // only Close hides it.
            builder.AddAttribute(1, "class", "modal-backdrop-plain");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "modal-content");
            builder.AddAttribute(4, "style", $"max-width:{Width}px");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "modal-header");
            builder.OpenElement(7, "h5");
            builder.AddAttribute(8, "class", "modal-title");
            builder.AddContent(9, Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-body");
            builder.AddContent(12, Body);
            builder.CloseElement();
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-footer");
            builder.AddContent(15, Footer);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
