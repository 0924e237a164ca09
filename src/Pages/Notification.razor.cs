/*
 * Routes /Notification/{guid} to the NotificationDetails component, passing the GUID from the URL
 * as its NotificationUid parameter; all loading and display happen in that component. The :guid
 * constraint stops non-GUID segments from matching this page.
 */
namespace B2BAdmin50.Pages
{
    using B2BAdmin50.Components;
    using B2BAdmin50.Localization;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;

    using System;

    [Route("/Notification/{NotificationUid:guid}")]
    public class Notification : ComponentBase
    {
        #region Accessors

        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        #endregion Accessors

        #region Properties, Indexers

        [Parameter]
        public Guid NotificationUid { get; set; }

        #endregion Properties, Indexers

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<NotificationDetails>(0);
            // When the route value changes, the new GUID flows through here to the child on the
            // next render.
            builder.AddAttribute(1, "NotificationUid", NotificationUid);
            builder.CloseComponent();
        }
    }
}
