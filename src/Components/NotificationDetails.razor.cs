/*
 * Loads one notification by NotificationUid from api/Notification and shows it in a card. The
 * subject and message are used as localizer keys. After loading, the Content string is searched
 * for two marker names. A match picks a fragment that renders the matching NotificationType
 * component with the raw Content, placed under the message. Until the response arrives,
 * NotificationD is null and only an empty div renders.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public class NotificationDetails : BaseComponent
    {
        [Parameter]
        public Guid NotificationUid { get; set; }
        /// <summary>
        /// Left null when Content names neither known result type; AddContent then renders nothing
        /// in its place.
        /// </summary>
        public RenderFragment NotificationArea { get; set; }
        public NotificationModel NotificationD { get; set; }
        [Inject]
        HttpClient Http { get; set; }
        [Inject]
        IStringLocalizer<Localization.Admin> Local { get; set; }



        [Inject]
        IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<div></div>");
            // The first render runs before the awaited fetch completes, so the card is skipped
            // until the data is present.
            if (NotificationD != null)
            {
                __builder.OpenElement(1, "div");
                __builder.AddAttribute(2, "class", "card");
                __builder.OpenElement(3, "div");
                __builder.AddAttribute(4, "class", "card-content");
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "class", "card-body");
                __builder.OpenElement(7, "h4");
                __builder.AddAttribute(8, "class", "card-title");
                // Subject is a resource key; when no resource matches, the localizer returns the
                // key text itself.
                __builder.AddContent(9, (string)Local[NotificationD.Subject]);
                __builder.CloseElement();
                __builder.AddMarkupContent(10, "\n                ");
                __builder.OpenElement(11, "p");
                __builder.AddAttribute(12, "class", "card-text");
                __builder.AddContent(13, (string)Local[NotificationD.Message]);
                __builder.CloseElement();
                __builder.AddMarkupContent(14, "\n                ");
                __builder.AddContent(15, NotificationArea);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Runs BaseComponent's initialization before the request is made.
            await base.OnInitializedAsync();
            NotificationD = await Http.GetFromJsonAsync<NotificationModel>("api/Notification/" + NotificationUid.ToString(), clv);

            // Substring checks run in order, so Content naming both markers gets the bulk image
            // view.
            if (NotificationD.Content.Contains("NotificationBulkImageResult"))
            {
                NotificationArea = BulkImageResultArea();
            }
            else if (NotificationD.Content.Contains("NotificationBulkSalesListItemResult"))
            {
                NotificationArea = BulkSalesListItemResultArea();
            }

        }

        /// <summary>
        /// The fragment reads NotificationD.Content when it is rendered, not when it is created.
        /// </summary>
        private RenderFragment BulkImageResultArea()
        {
            return builder =>
            {
                builder.OpenComponent(0, typeof(NotificationType.NotificationBulkImageResult));
                builder.AddAttribute(1, "Content", NotificationD.Content);
                builder.CloseComponent();
            };
        }

        private RenderFragment BulkSalesListItemResultArea()
        {
            return builder =>
            {
                builder.OpenComponent(0, typeof(NotificationType.NotificationBulkSalesListItemResult));
                builder.AddAttribute(1, "Content", NotificationD.Content);
                builder.CloseComponent();
            };
        }

    }
}
