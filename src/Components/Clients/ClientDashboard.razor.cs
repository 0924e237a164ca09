/*
 * Shows one client's dashboard. On initialization it builds a per-client URL from ApiInfoUrl and
 * ClientId and fetches a ClientInfoModel over HTTP. BuildRenderTree then renders that model by
 * hand as a row of localized info cards, followed by a card that hosts a VisitList child. After
 * the first render it calls the JavaScript function InitDashboard.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using B2BAdmin50.Localization;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using B2BAdmin.ViewModels;
using Newtonsoft.Json;


namespace B2BAdmin50.Components.Clients
{
    public class ClientDashboard : BaseComponent
    {

        /// <summary>
        /// Added as raw markup rather than escaped text, so every info card gets the same badge
        /// icon.
        /// </summary>
        private const string BadgeMarkup = "<div class=\"badge-circle badge-circle-lg badge-circle-light-info mx-auto my-1\"><i class=\"bx bx-edit-alt font-medium-5\"></i></div>";
        private const string LabelClass = "text-muted mb-0 line-ellipsis";

        [Parameter]
        public string ApiInfoUrl { get; set; }
        [Parameter]
        public string ApiLastCommentsUrl { get; set; }
        [Parameter]
        public string ApiAllCommentsUrl { get; set; }
        [Parameter]
        public string ApiSendReplyUrl { get; set; }
        [Parameter]
        public string ApiVisitsUrl { get; set; }
        private string InfoUrl { get; set; }
        [Parameter]
        public Guid ClientId { get; set; }
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // For example, ApiInfoUrl "api/info" gives "api/info/" followed by the Guid in its
            // default hyphenated form.
            InfoUrl = ApiInfoUrl + "/" + ClientId.ToString();

            // Until this request completes, rendering reads the empty model set at its
            // declaration; the fetched model then replaces it and the component re-renders.
            model = await Http.GetFromJsonAsync<ClientInfoModel>(InfoUrl, clv);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs the script once per component instance, after the dashboard's elements first
            // exist in the DOM.
            if (firstRender)
            {
                await JsRuntime.InvokeAsync<bool>("InitDashboard");
            }  
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so Blazor's diffing can match frames
            // between renders; they must not be generated at run time.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mt-1");
            builder.AddAttribute(2, "draggable-area", "true");
            builder.AddAttribute(3, "id", "card-drag-area");

            // The format "0,0.0" groups thousands and keeps one decimal and at least two integer
            // digits: 1234.56 becomes "1,234.6" and 5 becomes "05.0", with separators taken from
            // the current culture.
            AddInfoCard(builder, 4, "col-3", string.Format("{0:0,0.0}", model.Zaduzenja), "ClientDashboard_Liabilities", LabelClass);
            AddInfoCard(builder, 5, "col-3", string.Format("{0:0,0.0}", model.Uplate), "ClientDashboard_Payments", LabelClass);
            AddInfoCard(builder, 6, "col-3", string.Format("{0:0,0.0}", model.SaldoValuta), "ClientDashboard_CurrencyBalance", LabelClass);
            AddInfoCard(builder, 7, "col-3", string.Format("{0:0,0.0}", model.SaldoVanValute), "ClientDashboard_OutCurrencyBalance", LabelClass);

            // When there is no value, null is passed and the card's heading is left empty.
            string daysWithoutVisit = model.DaniBezPosjete.HasValue
                ? model.DaniBezPosjete.Value.ToString() + " " + Local["ClientDashboard_Days"].Value
                : null;
            AddInfoCard(builder, 8, "col-5ths", daysWithoutVisit, "ClientDashboard_WithoutVisitPeriod", LabelClass);
            // For example, a value of 12.345 shows as "12.3 %".
            AddInfoCard(builder, 9, "col-5ths", string.Format("{0:0.0}", model.OsnovniRabat) + " %", "ClientDashboard_BasicRebate", LabelClass);
            AddInfoCard(builder, 10, "col-5ths", model.ValutaPlacanja, "ClientDashboard_CurrencyPayments", LabelClass);

            // "d" is the current culture's short date pattern.
            string lastPurchase = model.PosljednjeTrebovanje.HasValue
                ? model.PosljednjeTrebovanje.Value.ToString("d")
                : null;
            // Uses a label class without line-ellipsis, unlike the other cards.
            AddInfoCard(builder, 11, "col-5ths", lastPurchase, "ClientDashboard_LastPurchase", "text-muted mb-0");

            // Numbering continues at 12 because the eight cards above used sequence numbers 4 to
            // 11.
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-12");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "card-header");
            builder.OpenElement(18, "h4");
            builder.AddAttribute(19, "class", "card-title");
            builder.AddContent(20, Local["ClientDashboard_LastVisit"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(21, "<a class=\"heading-elements-toggle\"><i class=\"bx bx-dots-vertical font-medium-3\"></i></a>");
            builder.CloseElement();
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "card-content");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "card-body");
            // The child component receives only the visits URL and the client id, not the fetched
            // model.
            builder.OpenComponent<VisitList>(26);
            builder.AddAttribute(27, "ApiVisitsUrl", ApiVisitsUrl);
            builder.AddAttribute(28, "ClientId", ClientId);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the outer row opened at sequence 0.
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one column holding a card with the badge, the value as a heading and a localized
        /// label looked up by labelKey.
        /// </summary>
        private void AddInfoCard(RenderTreeBuilder builder, int sequence, string columnClass, object value, string labelKey, string labelClass)
        {
            // The region gives the card its own sequence-number space, so the numbers 0 to 14
            // below can repeat for every card without clashing with the caller's numbers.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card text-center");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            builder.AddMarkupContent(8, BadgeMarkup);
            builder.OpenElement(9, "h4");
            builder.AddAttribute(10, "class", "mb-0");
            builder.AddContent(11, value);
            builder.CloseElement();
            builder.OpenElement(12, "p");
            builder.AddAttribute(13, "class", labelClass);
            builder.AddContent(14, Local[labelKey].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Starts as an empty instance, so the render before the fetch finishes has a model to
        /// read.
        /// </summary>
        ClientInfoModel model { get; set; } = new ClientInfoModel();
    }
}
