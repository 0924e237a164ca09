/*
 * Shows a card with a localized title and an uploader for archives, spreadsheets, PDFs and images
 * between 1 and 100,000,000 bytes. Files post straight to the configured api/UploadImage/Zip
 * endpoint. OnInitializedAsync builds that URL and fetches a bearer token. onFileSelect attaches
 * the token to each selection's request. A successful upload shows a localized toast through
 * ToastObj.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using System.Security.Claims;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Inputs;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.Authorization;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public class ImportMedia: ComponentBase
    {
        string SaveUploadUri;

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// SuccessFileUpload sets this toast's content and shows it, so the field must be assigned
        /// before any upload succeeds.
        /// </summary>
        public Syncfusion.Blazor.Notifications.SfToast ToastObj;

        string tokenString = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, Local["MENU_ITEM_ImportMedia"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n    ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-content mt-2");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-body");

            builder.OpenComponent<SfUploader>(12);
            builder.AddAttribute(13, "AllowedExtensions", ".zip,.xls,.xlsx,.pdf,.jpg,.jpeg,.png,.gif,.webp");
            // File size limits in bytes, passed as boxed double values: at least 1 byte and at
            // most 100,000,000 bytes.
            builder.AddAttribute(14, "MinFileSize", (object)1d);
            builder.AddAttribute(15, "MaxFileSize", (object)100000000d);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<UploaderEvents>(17);
                content.AddAttribute(18, "FileSelected", EventCallback.Factory.Create<SelectedEventArgs>(this, onFileSelect));
                content.AddAttribute(19, "Success", EventCallback.Factory.Create<SuccessEventArgs>(this, SuccessFileUpload));
                content.CloseComponent();
                content.AddMarkupContent(20, "\n                ");
                content.OpenComponent<UploaderAsyncSettings>(21);
                // Read on every render. OnInitializedAsync assigns SaveUploadUri before its first
                // await, so the first render already has the URL.
                content.AddAttribute(22, "SaveUrl", SaveUploadUri);
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // No separator is inserted, so BasePath must end with "/".
            SaveUploadUri = Configuration["BasePath"] +  "api/UploadImage/Zip";

            AccessTokenResult result = await TokenProvider.RequestAccessToken();

            // Reset to empty first, so a failed token request leaves an empty bearer value rather
            // than a stale one.
            tokenString = string.Empty;
            if (result.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }
        }

        void onFileSelect(SelectedEventArgs args)
        {
            // Sets the current selection's request headers to one Authorization entry holding the
            // token fetched at initialization.
            args.CurrentRequest = new List<dynamic> { { new { Authorization = "bearer " + tokenString } } };
        }

        public void SuccessFileUpload()
        {
            // The localized string converts to plain text for the toast content.
            ToastObj.Content = Local["Notification_File_Uploaded"];
            ToastObj.Show();
        }
    }
}
