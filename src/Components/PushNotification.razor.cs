/*
 * Renders one Syncfusion toast in the bottom-right corner of the page and keeps a reference to it
 * in ToastObj, so other members can set its content and show it. The class also holds a SignalR
 * hub connection, a notification model and the IncomingQuote type, and reports the connection's
 * state through IsConnected. Initialization only defers to the base component.
 */
using System;
using System.Threading.Tasks;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Syncfusion.Blazor.Notifications;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.SignalR.Client;

namespace B2BAdmin50.Components
{
    public class PushNotification : BaseComponent
    {
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }
        
        private HubConnection hubConnection;
        public PushNotificationModel NewNotification;
        SfToast ToastObj;
        /// <summary>
        /// True only while the hub connection is in the Connected state; any other state, such as
        /// connecting, reconnecting or disconnected, yields false.
        /// </summary>
        public bool IsConnected => hubConnection.State == HubConnectionState.Connected;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfToast>(0);
            builder.AddAttribute(1, "ID", "toast_default");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<ToastPosition>(3);
                childBuilder.AddAttribute(4, "X", "Right");
                childBuilder.AddAttribute(5, "Y", "Bottom");
                childBuilder.CloseComponent();
            }));
            // The capture assigns ToastObj when the toast component is created during rendering,
            // so ToastObj is null before the first render and any code that shows a toast must run
            // after it.
            builder.AddComponentReferenceCapture(6, value => ToastObj = (SfToast)value);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// A pair of settable strings with no behaviour of its own, usable as a target for JSON
        /// deserialization.
        /// </summary>
        public class IncomingQuote
        {
            public string Author { get; set; }
            public string Quote { get; set; }
        }
    }
}
