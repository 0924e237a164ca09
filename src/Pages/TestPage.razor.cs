/*
 * Code-behind for the page routed at /testpage, which edits an EditClientModel through an
 * EditContext. On initialization it binds the context to the model and builds six endpoint URLs
 * from the BasePath configuration value. A button click then copies the settings view's JsonData
 * into the json field. The other injected services are held for use by the page's markup.
 */
using Blazored.LocalStorage;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using B2BAdmin50.Components.ConfigSettings;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Pages
{
    [Route("/testpage")]
    public partial class TestPage : BaseComponent
    {

        private EditContext editContext { get; set; }
        private EditForm editForm { get; set; }

        [Inject]
        LocalState localState { get; set; }
        [Inject]
        IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        HttpClient Http { get; set; }
        [Inject]
        ILocalStorageService localStore { get; set; }
        [Inject]
        CreateDiscountWizardModel WizardModel { get; set; }
        [Inject]
        IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        EditClientModel clientModel = new();
        /// <summary>
        /// This property is not injected, so it must already be assigned when OnGetJsonButtonClick
        /// runs, because that handler reads from it.
        /// </summary>
        ConfigSettingsView configSettings { get; set; }
        string json;
        string ApiLastCommentsUrl;
        string ApiAllCommentsUrl;
        string ApiSendReplyUrl;
        string ApiAuthorsUrl;
        string ApiAllAuthorsUrl;
        string ApiFormSubmitUrl;
        [Inject] IConfiguration Configuration { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // The context is created before awaiting the base class so the form has one even if a
            // render happens while that await is pending.
            editContext = new EditContext(clientModel);
            await base.OnInitializedAsync();
            // The URL is built by plain concatenation, so BasePath must end with a slash: "/app/"
            // gives "/app/api/lastclientcomments". A missing key leaves only the relative
            // "api/..." path.
            ApiLastCommentsUrl = Configuration["BasePath"] + "api/lastclientcomments";
            ApiAllCommentsUrl = Configuration["BasePath"] + "api/allclientcomments";
            ApiSendReplyUrl = Configuration["BasePath"] + "api/sendreplycomment";
            ApiAuthorsUrl = Configuration["BasePath"] + "api/author";
            ApiAllAuthorsUrl = Configuration["BasePath"] + "api/allauthors";
            ApiAllAuthorsUrl = Configuration["BasePath"] + "api/allauthors";
            ApiFormSubmitUrl = Configuration["BasePath"] + "api/addclient";
        }

        /// <summary>
        /// The base task is returned unchanged.
        /// </summary>
        protected override Task OnParametersSetAsync()
        {
            return base.OnParametersSetAsync();
        }

        private void OnFormSubmit(EditContext editC)
        {
            
        }

        /// <summary>
        /// The JsonData value is read once per click, so later changes in the settings view do not
        /// appear in json until the next click.
        /// </summary>
        private void OnGetJsonButtonClick(MouseEventArgs args)
        {
            json = configSettings.JsonData;
        }
    }

    
}
