/*
 * Uploads .zip, .xls and .xlsx files straight from the uploader to a per-client URL built from
 * configuration, with a bearer token attached. OnInitializedAsync fetches the access token once.
 * OnParametersSet rebuilds the save URL each time parameters are set. onFileSelect attaches the
 * Authorization header value when a file is chosen, and a successful upload raises UploadFinished.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Inputs;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.Authorization;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public class ImportClientTargetBonuses: ComponentBase
    {
        string SaveUploadUri;

        [Parameter]
        public Guid ClientUid { get; set; }

        [Parameter]
        public string ClientName { get; set; }

        [Parameter]
        public bool Deactivate { get; set; }

        [Parameter]
        public EventCallback UploadFinished { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Stays empty until OnInitializedAsync gets a token. A file picked before that, or when no
        /// token is available, is sent with "bearer " and nothing after it.
        /// </summary>
        string tokenString = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfUploader>(0);
            builder.AddAttribute(1, "AllowedExtensions", ".zip,.xls,.xlsx");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<UploaderEvents>(3);
                content.AddAttribute(4, "FileSelected", EventCallback.Factory.Create<SelectedEventArgs>(this, onFileSelect));
                content.AddAttribute(5, "Success", EventCallback.Factory.Create<SuccessEventArgs>(this, SuccessFileUpload));
                content.CloseComponent();
                content.AddMarkupContent(6, "\n    ");
                content.OpenComponent<UploaderAsyncSettings>(7);
                content.AddAttribute(8, "SaveUrl", SaveUploadUri);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // If TryGetToken fails, tokenString stays empty; no redirect or error is raised here.
            AccessTokenResult result = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;
            if (result.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }
        }
        protected override void OnParametersSet()
        {
            // No separator is added, so BasePath must end with "/". For example, Deactivate true
            // gives ".../api/UploadClientTargetBonuses/Zip(<guid with hyphens>)/True", because
            // bool.ToString yields "True" or "False".
            SaveUploadUri = Configuration["BasePath"] + "api/UploadClientTargetBonuses/Zip(" + ClientUid.ToString() + ")/" + Deactivate.ToString();
        }

        void onFileSelect(SelectedEventArgs args)
        {
            // Sets the request headers for the current selection to a single Authorization entry
            // holding the stored token.
            args.CurrentRequest = new List<dynamic> { { new { Authorization = "bearer " + tokenString } } };
        }



        /// <summary>
        /// Called on the uploader's Success event; it notifies the parent without passing any data.
        /// </summary>
        public async Task SuccessFileUpload()
        {
            await UploadFinished.InvokeAsync();
        }
    }
}
