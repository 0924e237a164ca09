/*
 * Displays a heading and the SalesItemId taken from the /newtestpage/{id} route. Because of the
 * :guid constraint, only a well-formed GUID segment matches this page, and the router binds it to
 * SalesItemId by name; other segments fall through to other routes or to not-found handling.
 */
namespace B2BAdmin50.Pages
{
    using B2BAdmin50.Localization;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;

    using System;

    [Route("/newtestpage/{SalesItemId:guid}")]
    public class NewTestPage : ComponentBase
    {
        #region Accessors

        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        #endregion Accessors

        #region Properties, Indexers

        [Parameter] public Guid SalesItemId { get; set; }

        #endregion Properties, Indexers

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>NewTestPage</h3>");
            builder.OpenElement(1, "div");
            builder.AddMarkupContent(3, "<span>ID</span>\n");
            builder.OpenElement(4, "span");
            // Rendered in the Guid's default string form: 32 hex digits in hyphen-separated
            // groups.
            builder.AddContent(5, SalesItemId);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
