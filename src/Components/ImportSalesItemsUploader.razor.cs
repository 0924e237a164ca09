/*
 * Renders a card holding a Syncfusion uploader limited to .zip, .xls and .xlsx files, plus a
 * success toast placed outside the card. OnInitializedAsync builds the uploader's save address
 * from configuration and fetches an access token. onFileSelect attaches that token to each
 * selected file's upload request. When an upload succeeds, SuccessFileUpload shows the toast
 * through the reference captured during rendering.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Notifications;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public class ImportSalesItemsUploader : ComponentBase
    {
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }

        /// <summary>
        /// Null until the first render finishes, when the reference capture at the end of
        /// BuildRenderTree assigns it; SuccessFileUpload depends on it being set.
        /// </summary>
        public SfToast ToastObj;

        public string ToastContent = "File je uspesno uplodovan. Bicete obavesteni nakon sto se import zavrsi.";

        /// <summary>
        /// Stays empty when no token could be obtained, so an upload sent then carries only the
        /// "bearer " prefix.
        /// </summary>
        private string tokenString = "";
        [Inject]
        IConfiguration Configuration { get; set; }

        string SaveUploadUri;

        /// <summary>
        /// The sequence numbers 1000 to 1025 must stay constant and unique for each source
        /// position, because Blazor's diffing matches frames by them across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {

            __builder.OpenElement(1000, "div");
            __builder.AddAttribute(1001, "class", "card");
            __builder.AddMarkupContent(1002, "<div class=\"card-header\"><h4 class=\"card-title\">Importovanje proizvoda</h4></div>\r\n    ");
            __builder.OpenElement(1003, "div");
            __builder.AddAttribute(1004, "class", "card-content mt-2");
            __builder.OpenElement(1005, "div");
            __builder.AddAttribute(1006, "class", "card-body");
            __builder.OpenComponent<Syncfusion.Blazor.Inputs.SfUploader>(1007);
            __builder.AddAttribute(1008, "AllowedExtensions", ".zip,.xls,.xlsx");
            // Both the event bindings and the async settings go into the uploader's ChildContent;
            // the uploader reads them from there rather than from plain attributes.
            __builder.AddAttribute(1009, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<Syncfusion.Blazor.Inputs.UploaderEvents>(1010);
                // Creating the callbacks with this as the receiver makes the component re-render
                // after each handler runs.
                __builder2.AddAttribute(1011, "FileSelected", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.SelectedEventArgs>(this, onFileSelect));
                __builder2.AddAttribute(1012, "Success", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.SuccessEventArgs>(this, SuccessFileUpload));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(1013, "\r\n                ");
                __builder2.OpenComponent<Syncfusion.Blazor.Inputs.UploaderAsyncSettings>(1014);
                // Read at render time; OnInitializedAsync sets it before its first await, so even
                // the first render already has the address.
                __builder2.AddAttribute(1015, "SaveUrl", SaveUploadUri);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(1016, "\n\r\n");
            __builder.OpenComponent<Syncfusion.Blazor.Notifications.SfToast>(1017);
            __builder.AddAttribute(1018, "Title", (string)Local["TOAST_Title"]);
            // Milliseconds, so the toast closes after five seconds.
            __builder.AddAttribute(1019, "Timeout", 5000);
            __builder.AddAttribute(1020, "CssClass", "e-toast-success");
            __builder.AddAttribute(1021, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<Syncfusion.Blazor.Notifications.ToastPosition>(1022);
                __builder2.AddAttribute(1023, "X", "Right");
                __builder2.AddAttribute(1024, "Y", "Top");
                __builder2.CloseComponent();
            }
            ));
            __builder.AddComponentReferenceCapture(1025, (__value) => { ToastObj = (SfToast)__value; });
            __builder.CloseComponent();
        }

        [Parameter]
        public Guid SalesListUid { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Plain concatenation, so BasePath must end with a slash: "/b2b/" gives
            // "/b2b/api/UploadSalesItems/Zip". A missing key concatenates as empty and leaves the
            // relative path "api/UploadSalesItems/Zip".
            SaveUploadUri = Configuration["BasePath"] + "api/UploadSalesItems/Zip";

            // The component can render while this await is pending, so a file picked that early is
            // sent with the empty token.
            AccessTokenResult tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            // TryGetToken returns false when no token is available; the empty string set above is
            // then kept.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }
        }

        private void onFileSelect(Syncfusion.Blazor.Inputs.SelectedEventArgs args)
        {
            // Replaced on every selection, so the token is read when the file is chosen: a token
            // "abc" gives "bearer abc".
            args.CurrentRequest = new List<object>
            {
                new { FileAuth = "bearer " + tokenString }
            };

        }

        /// <summary>
        /// Runs once per successful upload and resets the content each time before showing the
        /// toast.
        /// </summary>
        public void SuccessFileUpload()
        {
            ToastObj.Content = "File je uspesno uplodovan. Bicete obavesteni nakon sto se import zavrsi.";
            ToastObj.Show();
        }

    }
}
