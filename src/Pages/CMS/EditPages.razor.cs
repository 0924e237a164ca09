/*
 * Blazor page for editing one CMS path's settings, reached with an application id and a path id
 * taken from the route. On initialisation it sets the breadcrumb trail, requests an access token
 * and then loads the path model from the API, sending that token as a Bearer header. A valid form
 * submission posts the edited model back and forces a full reload of the pages list. The token
 * string and the loaded model are shared fields, so the token must be obtained before `LoadModel`
 * runs.
 */
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages.CMS
{
    [Route("/CMS/Pages/Edit/{ApplicationId:guid}/{PathId:guid}")] 
    public partial class EditPages : BaseComponent
    {

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }


        [Inject]
        private IConfiguration Configuration { get; set; }

        private string Name { get; set; }


        [Parameter]
        public Guid ApplicationId { get; set; }

        [Parameter]
        public Guid PathId { get; set; }

        /// <summary>
        /// Set by `LoadModel` from the configured base path and the two route ids.
        /// </summary>
        private string uriGetContentHeader { get; set; }

        public string curentPageUrl { get; set; }

        public AccessTokenResult accessTokenResult { get; set; }

        private AspnetPathModel aspnetPathModel;

        public DateTime TodayDateValue = DateTime.Now;

        /// <summary>
        /// Holds the access token value once `OnInitializedAsync` obtains it; both API calls send
        /// it as the Bearer credential.
        /// </summary>
        private string tokenString = "";

        private IDictionary<string, string> HeaderData { get; set; } = new Dictionary<string, string>();

        private EditContext _editContext;
        private string LastSubmitResult;

        /// <summary>
        /// Serializes the whole `aspnetPathModel` as UTF-8 JSON, posts it to `PostPathSettings` and
        /// waits for the reply before leaving the page.
        /// </summary>
        public async Task ValidFormSubmitted(EditContext editContext)
        {
            string url = Configuration["BasePath"] + "api/PostPathSettings/";
            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Post, url);
            httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenString); 
            httpRequestMessage.Content = new StringContent(JsonSerializer.Serialize(aspnetPathModel), Encoding.UTF8, "application/json");
            using var response = await Http.SendAsync(httpRequestMessage);

            StateHasChanged();
            // Navigation happens only after the awaited POST, so the request is finished before
            // the page unloads.
            ViewContent();
        }
        private void InvalidFormSubmitted(EditContext editContext)
        {
            LastSubmitResult = "OnInvalidSubmit was executed";
        }

        /// <summary>
        /// The raw file arrives as a data URL, for example "data:image/png;base64,AAAA", which
        /// splits into "data:image/png" and "AAAA". Element 1 is decoded, so a string without the
        /// ";base64," marker gives a one-element array and indexing throws.
        /// </summary>
        private void uploadStart(UploadingEventArgs args)
        {

            string[] arr = new string[] { ";base64," };

            var data = Convert.FromBase64String(args.FileData.RawFile.ToString().Split(arr, 2, System.StringSplitOptions.RemoveEmptyEntries)[1]);
            var stream = new MemoryStream(data);

            StateHasChanged();

            Console.WriteLine("saved image");
        }

        public void ViewContent() 
        {
            // The `true` argument forces a full browser load instead of client-side routing.
            NavigationManager.NavigateTo("/CMS/Pages", true);
        }

        /// <summary>
        /// Order matters: the token must be in `tokenString` before `LoadModel` builds its
        /// authorised request.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbPath(
                new List<BreadcrumbPages>(){
                    new BreadcrumbPages{Name = Local["Breadcrumb_Pages"], Uri = "/CMS/Pages" },
                    new BreadcrumbPages{Name = Local["Breadcrumb_EditPage"], Uri = "/CMS/Pages/Edit/" + ApplicationId.ToString() + "/" + PathId.ToString() }
                }
            );

            var tokenResult = await TokenProvider.RequestAccessToken();
            accessTokenResult = tokenResult;
            // If no token is granted, `tokenString` keeps its initial value.
            if (accessTokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }

            await LoadModel();
        }

        private async Task LoadModel()
        {
            // The URL puts `PathId` before `ApplicationId`, which is the reverse of the page
            // route.
            uriGetContentHeader = Configuration["BasePath"] + "api/GetPathByUid/" + PathId.ToString() + "/" + ApplicationId.ToString();

            var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, uriGetContentHeader);

            httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenString);
            using var httpResponse = await Http.SendAsync(httpRequestMessage);

            // The form binds to this model, which stays null until the response body has been
            // deserialized.
            aspnetPathModel = await httpResponse.Content.ReadFromJsonAsync<AspnetPathModel>();


        }
    }
}
