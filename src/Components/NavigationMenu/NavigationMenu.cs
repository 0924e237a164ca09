/*
 * Renders the side menu's container: a single div with the main-menu-content class, holding
 * whatever sections the caller passes as child content. It keeps no state of its own, and with no
 * child content it renders the div empty.
 */
namespace B2BAdmin50.Components.NavigationMenu
{
    #region using

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    #endregion

    /// <summary>
    /// The side menu's body; its sections come as child content.
    /// </summary>
    public class NavigationMenu : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "main-menu-content");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }
}
