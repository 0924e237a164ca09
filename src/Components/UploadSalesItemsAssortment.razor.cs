/*
 * Page for uploading an assortment spreadsheet (.xls or .xlsx) to
 * api/UploadSalesItemsAssortment/xls under the configured BasePath and confirming success with a
 * toast. During initialization it builds the upload address and asks once for an access token,
 * which it keeps in tokenString. Each time a file is selected, onFileSelect attaches that token as
 * a bearer Authorization header to the uploader's request. When the uploader reports success,
 * SuccessFileUpload puts a localized message on the captured toast and shows it. Because the token
 * is fetched only at initialization, every later upload on this page reuses it.
 */
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.Json;
using Syncfusion.Blazor.Notifications;
using B2BAdmin.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.FileProviders;


using Syncfusion.Blazor.Notifications;
using Syncfusion.Blazor.Inputs;
using System.Threading.Tasks;

using System.Net.Http;
using System.Text.Json;

using B2BAdmin.Models;
using Microsoft.AspNetCore.Components.Forms;

using Microsoft.JSInterop;

using System.Net.Http.Json;
using System.IO;

using System.Text.Json;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components
{
    [Route("/UploadSalesItemsAssortment")]
    public class UploadSalesItemsAssortment : ComponentBase
    {
        [Inject] AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        IAccessTokenProvider TokenProvider { get; set; }
        
        [Inject] Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }
        
        /// <summary>
        /// Stays empty when no token could be obtained. In that case the header sent is just
        /// "bearer " with no token.
        /// </summary>
        string tokenString = "";

        public SfToast ToastObj;

        /// <summary>
        /// Assigned before the first await in OnInitializedAsync, so it is already set when the
        /// component first renders and passes it to the uploader as SaveUrl.
        /// </summary>
        private string SaveUploadUri;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.AddMarkupContent(2, "<div class=\"card-header\"><h4 class=\"card-title\">Importovanje asortimana</h4></div>\n    ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "card-content mt-2");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "card-body");
            builder.OpenComponent<SfUploader>(7);
            // The uploader accepts only files with these two extensions for selection.
            builder.AddAttribute(8, "AllowedExtensions", ".xls,.xlsx");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(uploaderBuilder =>
            {
                uploaderBuilder.OpenComponent<UploaderEvents>(10);
                uploaderBuilder.AddAttribute(11, "FileSelected",
                    EventCallback.Factory.Create<SelectedEventArgs>(this, onFileSelect));
                uploaderBuilder.AddAttribute(12, "Success",
                    EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.SuccessEventArgs>(this, SuccessFileUpload));
                uploaderBuilder.CloseComponent();
                uploaderBuilder.AddMarkupContent(13, "\n                ");
                uploaderBuilder.OpenComponent<UploaderAsyncSettings>(14);
                uploaderBuilder.AddAttribute(15, "SaveUrl", SaveUploadUri);
                uploaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n\n");
            builder.OpenComponent<SfToast>(17);
            builder.AddAttribute(18, "Title", (string)Local["TOAST_Title"]);
            // The toast hides itself after 5000 milliseconds.
            builder.AddAttribute(19, "Timeout", 5000);
            builder.AddAttribute(20, "CssClass", "e-toast-success");
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(toastBuilder =>
            {
                toastBuilder.OpenComponent<Syncfusion.Blazor.Notifications.ToastPosition>(22);
                toastBuilder.AddAttribute(23, "X", "Right");
                toastBuilder.AddAttribute(24, "Y", "Top");
                toastBuilder.CloseComponent();
            }));
            // ToastObj is null until this toast has been rendered. SuccessFileUpload uses it,
            // which can only happen after the page has rendered and an upload has finished.
            builder.AddComponentReferenceCapture(25, value => ToastObj = (SfToast)value);
            builder.CloseComponent();
        }

        // Sets the upload address and requests the access token.
        protected override async Task OnInitializedAsync()
        {
            SaveUploadUri = Configuration["BasePath"] + "api/UploadSalesItemsAssortment/xls";

            // Awaiting this lets the first render happen, so the page can appear before the token
            // arrives.
            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;

            // If no token is available, TryGetToken returns false and tokenString stays empty.
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }
        }

        // Adds the authorization header to ajax settings.
        private void onFileSelect(SelectedEventArgs args)
        {
            // Replaces the uploader's current request headers with a single entry: the anonymous
            // object's property name becomes the header name and its value becomes the header
            // value.
            args.CurrentRequest = new List<object> { new
            {
                // For a token "abc" the header value is "bearer abc".
                Authorization = "bearer " + tokenString
            } };
        }

        // Successfully file uploaded
        public void SuccessFileUpload()
        {
            // The content must be set before Show so the toast displays this message rather than
            // its previous content.
            ToastObj.Content = Local["Notification_File_Uploaded"];
            ToastObj.Show();
        }
    }
}
