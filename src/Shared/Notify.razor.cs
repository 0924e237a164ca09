/*
 * Shows a bell icon with an unread-count badge and a dropdown listing notifications, each linking
 * to its own Notification page. The list is fetched from the API at initialization and again every
 * time parameters are set, and each fetch stores the list and its count, then re-renders. Clicking
 * the read-all text calls the API and, if it answers true, sets the list to null so the dropdown
 * falls back to the no-notifications message. Subjects and messages are looked up as localizer
 * keys before display.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Shared
{
    public class Notify : BaseComponent
    {
        string getNotificationUrl;

        /// <summary>
        /// Null until the first fetch and again after a successful read-all; the render treats null
        /// differently from an empty list.
        /// </summary>
        List<NotificationModel> Notifications;
        /// <summary>
        /// The count from the last fetch decides whether the read-all text is shown, and only
        /// GetNotifications changes it.
        /// </summary>
        int notificationsCount = 0;
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "class", "dropdown-toggle nav-link nav-link-label");
            builder.AddAttribute(2, "href", "#");
            builder.AddAttribute(3, "role", "button");
            builder.AddAttribute(4, "data-toggle", "dropdown");
            builder.AddAttribute(5, "aria-expanded", "false");
            builder.AddMarkupContent(6, "<i class=\"ficon bx bx-bell bx-tada bx-flip-horizontal\"></i>");
            // The badge appears only for a non-empty list, so zero and null both show a bare bell.
            if (Notifications != null && Notifications.Count > 0)
            {
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "badge badge-pill badge-danger badge-up");
                builder.AddContent(9, Notifications.Count);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n");

            builder.OpenElement(11, "ul");
            builder.AddAttribute(12, "class", "dropdown-menu dropdown-menu-media dropdown-menu-right");

            builder.OpenElement(13, "li");
            builder.AddAttribute(14, "class", "dropdown-menu-header");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "dropdown-header px-1 py-75 d-flex justify-content-between");
            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "class", "notification-title");
            // For example, 3 notifications render "3 " followed by the localized title, and a null
            // list renders 0.
            builder.AddContent(19, Notifications != null ? Notifications.Count : 0);
            builder.AddContent(20, " ");
            builder.AddContent(21, Local["NOTIFY_NewNotifications"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n                ");
            builder.OpenElement(23, "span");
            builder.AddAttribute(24, "class", "text-bold-400 cursor-pointer");
            // The click handler is attached even when the read-all text is hidden, so the span
            // stays clickable while empty.
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ReadAll));
            if (notificationsCount > 0)
            {
                builder.AddContent(26, Local["NOTIFY_ReadAll"].Value);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n    ");

            builder.OpenElement(28, "li");
            builder.AddAttribute(29, "class", "scrollable-container media-list ps");
            // An empty but non-null list renders neither items nor a message; only a null list
            // shows the "no new notifications" text.
            if (Notifications != null)
            {
                foreach (var notification in Notifications)
                {
                    // Sequence numbers 30 to 47 repeat on every loop pass and no key is set, so
                    // the renderer matches items by position.
                    builder.OpenElement(30, "div");
                    builder.AddAttribute(31, "class", "d-flex justify-content-between read-notification cursor-pointer");
                    builder.OpenElement(32, "div");
                    builder.AddAttribute(33, "class", "media d-flex align-items-center");
                    builder.OpenComponent<NavLink>(34);
                    builder.AddAttribute(35, "class", "nav-link");
                    // A notification links to "Notification/" followed by its Uid, a route
                    // relative to the base address.
                    builder.AddAttribute(36, "href", "Notification/" + notification.Uid.ToString());
                    RenderFragment linkContent = linkBuilder =>
                    {
                        linkBuilder.AddMarkupContent(38, "<div class=\"media-left pr-0\"></div>\n                            ");
                        linkBuilder.OpenElement(39, "div");
                        linkBuilder.AddAttribute(40, "class", "media-body");
                        linkBuilder.OpenElement(41, "h6");
                        linkBuilder.AddAttribute(42, "class", "media-heading");
                        // A subject with no resource entry comes back from the localizer as the
                        // key text itself, and the same holds for the message below.
                        linkBuilder.AddContent(43, Local[notification.Subject].Value);
                        linkBuilder.CloseElement();
                        linkBuilder.AddMarkupContent(44, "\n                                ");
                        linkBuilder.OpenElement(45, "small");
                        linkBuilder.AddAttribute(46, "class", "notification-text");
                        linkBuilder.AddContent(47, Local[notification.Message].Value);
                        linkBuilder.CloseElement();
                        linkBuilder.CloseElement();
                    };
                    builder.AddAttribute(37, "ChildContent", linkContent);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            else
            {
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "style", " padding: 20px; text-align: center;");
                builder.AddContent(50, Local["NOTIFY_GENERAL_No_new_notifications"].Value);
                builder.CloseElement();
            }
            // Fixed markup for the scrollbar rails of the scrollable list.
            builder.AddMarkupContent(51, "<div class=\"ps__rail-x\" style=\"left: 0px; bottom: 0px;\"><div class=\"ps__thumb-x\" tabindex=\"0\" style=\"left: 0px; width: 0px;\"></div></div>");
            builder.AddMarkupContent(52, "<div class=\"ps__rail-y\" style=\"top: 0px; right: 0px;\"><div class=\"ps__thumb-y\" tabindex=\"0\" style=\"top: 0px; height: 0px;\"></div></div>");
            builder.CloseElement();
            builder.AddMarkupContent(53, "\n    ");

            builder.OpenElement(54, "li");
            builder.AddAttribute(55, "class", "dropdown-menu-footer");
            builder.OpenElement(56, "a");
            builder.AddAttribute(57, "class", "dropdown-item p-50 text-primary justify-content-center");
            builder.AddAttribute(58, "href", "javascript:void(0)");
            builder.AddContent(59, Local["NOTIFY_GENERAL_No_new_notifications"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// OnParametersSetAsync runs right after initialization and fetches again, so the first
        /// display makes two GetAll requests.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetNotifications();
        }
        /// <summary>
        /// Only a true reply clears the list; a false reply leaves both the list and
        /// notificationsCount as they were.
        /// </summary>
        private async Task ReadAll(MouseEventArgs e)
        {
            if (await Http.GetFromJsonAsync<bool>(Configuration["BasePath"] + "api/Notification/ReadAll"))
            {
                Notifications = null;
                StateHasChanged();
            }
        }

        private async Task GetNotifications()
        {
            // This request passes clv along with the URL, while ReadAll's request passes nothing
            // else.
            Notifications = await Http.GetFromJsonAsync<List<NotificationModel>>(Configuration["BasePath"] + "api/Notification/GetAll", clv);

            // Count is read straight from the result, so the response has to be a JSON array
            // rather than null.
            notificationsCount = Notifications.Count;
            StateHasChanged();
        }

        /// <summary>
        /// Runs after initialization and again whenever the parent supplies parameters, fetching
        /// the list each time.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            await GetNotifications();
        }
    }
}
