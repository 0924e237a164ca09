/*
 * Renders an uploader that accepts only .zip, .xls and .xlsx files and posts them to a URL built
 * from the configured base path and the SalesListUid parameter. OnInitializedAsync builds that URL
 * and requests an access token, keeping its value, or an empty string, in tokenString. When the
 * user selects a file, onFileSelect sends the token with the upload as extra request data. A
 * successful upload navigates to the sales lists page.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    public class ImportSalesListItems : ComponentBase
    {
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }

        /// <summary>
        /// Stays empty until OnInitializedAsync obtains a token, and stays empty if no token is
        /// granted, so a file selected before then is sent with "bearer " alone.
        /// </summary>
        private string tokenString = "";
        [Inject]
        IConfiguration Configuration { get; set; }

        /// <summary>
        /// Assigned in OnInitializedAsync and passed as SaveUrl on each render.
        /// </summary>
        string SaveUploadUri;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Inputs.SfUploader>(0);
            __builder.AddAttribute(1, "AllowedExtensions", ".zip,.xls,.xlsx");
            __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<Syncfusion.Blazor.Inputs.UploaderEvents>(3);
                __builder2.AddAttribute(4, "FileSelected", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.SelectedEventArgs>(this, onFileSelect));
                __builder2.AddAttribute(5, "Success", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Syncfusion.Blazor.Inputs.SuccessEventArgs>(this, SuccessFileUpload));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(6, "\r\n                ");
                __builder2.OpenComponent<Syncfusion.Blazor.Inputs.UploaderAsyncSettings>(7);
                __builder2.AddAttribute(8, "SaveUrl", SaveUploadUri);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        [Parameter]
        public Guid SalesListUid { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // Plain concatenation with no separator added, so BasePath must end with a slash:
            // BasePath B gives B + "api/UploadSalesListItems/Zip(" + guid + ")".
            SaveUploadUri = Configuration["BasePath"] + "api/UploadSalesListItems/Zip(" + SalesListUid.ToString() + ")";
           

            AccessTokenResult tokenResult = await TokenProvider.RequestAccessToken();
            // Reset before TryGetToken so that a failed token request leaves an empty value rather
            // than an earlier one.
            tokenString = string.Empty;

            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }
                
        }


        private void onFileSelect(Syncfusion.Blazor.Inputs.SelectedEventArgs args)
        {
            // The list is replaced on each selection, so exactly one entry with the current token
            // goes with each upload, for example "bearer " followed by the token value.
            args.CurrentRequest = new List<object>
            {
                new { FileAuth = "bearer " + tokenString }
            };

        }

        [Inject] NavigationManager nav { get; set; }
        public void SuccessFileUpload()
        {
            // With forceLoad false the app navigates within the client without reloading the page.
            nav.NavigateTo("/SalesLists", false);
        }

    }
}
