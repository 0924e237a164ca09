/*
 * Fetches live notifications once at initialization from the API under "BasePath" and renders them
 * as a scrollable list. SelectedUserUid limits the list to one user's notifications, and null
 * shows everyone's. Items created in the last 15 minutes get warning colors and an animated bell.
 * SetUserUid re-renders from the cached Data without fetching again, and Get can be called again
 * to replace the data.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Components.Reports.LiveTracking
{
    public class Notifications : BaseComponent
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Inject] private System.Net.Http.HttpClient http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        public List<NotificationModel> Data { get; set; }
        public Guid? SelectedUserUid { get; set; } = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Nothing is rendered until Get has stored a list. The first render can run while the
            // fetch is still pending.
            if (Data == null)
                return;

            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", "notification-container list-group list-group-flush");
            builder.AddAttribute(2, "style", " height: 60vh; overflow:auto ");
            foreach (var item in Data)
            {
                // Notifications with a null or empty message are skipped.
                if (string.IsNullOrEmpty(item.Message))
                    continue;
                // A null filter keeps every item. Otherwise only items whose UserUid equals the
                // selected uid are kept.
                if (SelectedUserUid != null && SelectedUserUid != item.UserUid)
                    continue;

                // Compared with the local clock. For example, at 10:00 an item created at 09:50 is
                // recent, but one created at 09:40 is not.
                bool isRecent = item.CreateDate >= DateTime.Now.AddMinutes(-15);

                builder.OpenElement(3, "li");
                builder.AddAttribute(4, "class", "list-group-item list-group-item-action border-0 d-flex align-items-center justify-content-start px-1");

                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "list-left d-flex");
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "list-icon mr-1");
                builder.OpenElement(9, "div");
                // Recent items get warning colors, and older ones get primary colors.
                builder.AddAttribute(10, "class", "avatar m-0 p-25 " + (isRecent ? "bg-rgba-warning" : "bg-rgba-primary"));
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "avatar-content");
                builder.OpenElement(13, "i");
                builder.AddAttribute(14, "class", "bx bx-bell font-medium-5 " + (isRecent ? "bx-tada text-warning" : "text-primary"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(15, "\n                    ");

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "list-content");
                builder.OpenElement(18, "span");
                builder.AddAttribute(19, "class", "list-title");
                builder.AddContent(20, item.Message);
                builder.CloseElement();
                builder.AddMarkupContent(21, "\n                        ");
                builder.OpenElement(22, "small");
                builder.AddAttribute(23, "class", "text-muted d-block");
                // Shows the 24-hour time, a slash, then day.month.year followed by a trailing dot.
                builder.AddContent(24, item.CreateDate.ToString("HH:mm / dd.MM.yyyy."));
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();
        }

        public void SetUserUid(Guid? UserId)
        {
            SelectedUserUid = UserId;
            // Only re-renders. Data is not fetched again, so the filter applies to the list
            // already loaded.
            StateHasChanged();
        }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await Get();
        }
        public async Task Get()
        {
            // Replaces Data as a whole and calls StateHasChanged, so calling Get again refreshes
            // the list.
            Data = await http.GetFromJsonAsync<List<NotificationModel>>(Configuration["BasePath"] + "api/report/GetLiveNotifications", clv);
            StateHasChanged();
        }
    }
}
