/*
 * Renders a breadcrumb list made of a fixed home link followed by one link per page held in the
 * injected breadcrumb service. It re-renders whenever that service raises OnChange. It subscribes
 * in OnInitialized and unsubscribes in Dispose, so the two must stay paired.
 */
namespace B2BAdmin50.Shared
{
    #region using

    using B2BAdmin50.Helpers;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using System;
    #endregion

    /// <summary>
    /// The header's breadcrumb: the trail the current page set in the breadcrumb service.
    /// </summary>
    public class BreadcrumbNew : ComponentBase, IDisposable
    {
        [Inject] IBreadcrumbService BreadcrumbService { get; set; }

        protected override void OnInitialized() => BreadcrumbService.OnChange += Changed;

        /// <summary>
        /// InvokeAsync runs the render on the component's own dispatcher, because the event can be
        /// raised from another component's code or context.
        /// </summary>
        private void Changed() => InvokeAsync(StateHasChanged);

        /// <summary>
        /// Without this unsubscribe, the service would keep calling back into a disposed component.
        /// </summary>
        public void Dispose() => BreadcrumbService.OnChange -= Changed;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "ol");
            builder.AddAttribute(1, "class", "breadcrumb");
            builder.AddMarkupContent(2, "<li class=\"breadcrumb-item\"><a href=\"\"><i class=\"bx bx-home-alt\"></i></a></li>");
            // A null list falls back to an empty one, leaving only the home link. The loop reuses
            // sequences 3 to 7 for every item.
            foreach (var page in BreadcrumbService.GetBreadcrumbPaths() ?? new())
            {
                builder.OpenElement(3, "li");
                builder.AddAttribute(4, "class", "breadcrumb-item");
                builder.OpenElement(5, "a");
                builder.AddAttribute(6, "href", page.Uri);
                builder.AddContent(7, page.Name);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
