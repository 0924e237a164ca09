/*
 * Renders a daily GPS report page with a date picker, a salesperson drop-down and a show button
 * above a card that holds a map container. On initialization it sets the breadcrumb, loads the
 * salesperson list from the API under the configured BasePath and calls the JavaScript function
 * initMap. The button runs Show, which fetches that day's GPS data and client pins for the chosen
 * salesperson and passes each to a JavaScript map function. The date and salesperson properties
 * are the state shared between the render tree and Show, and the controls' ValueChanged callbacks
 * keep them current.
 */
#pragma warning disable 1591

namespace B2BAdmin50.Pages.Reports.Demo
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using Microsoft.JSInterop;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using B2BAdmin.Models;
    using B2BAdmin.ViewModels;
    using System.Web;
    using System.Text.Json;
    using Newtonsoft.Json;
    using B2BAdmin50.Models;
    using B2BAdmin50.Components;
    using System.Net.Http.Headers;
    using B2BAdmin50.Helpers;
    using Syncfusion.Blazor.DropDowns;
    using Syncfusion.Blazor.Calendars;

    [Route("/analitic/dailygps")]
    public class Demo4 : BaseComponent
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private HttpClient http { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Stays null until OnInitializedAsync finishes loading, so the drop-down gets a null
        /// DataSource on any render before that.
        /// </summary>
        public List<User> Users { get; set; }
        /// <summary>
        /// Starts at the current time minus one day; only the date part reaches the API, because
        /// Show formats it as yyyy-MM-dd.
        /// </summary>
        public DateTime DateValueFrom { get; set; } = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Guid.Empty, the default, means no salesperson is chosen, and Show then does nothing.
        /// </summary>
        public Guid SelectedUserUid { get; set; }

        /// <summary>
        /// Each sequence number is fixed for its position so Blazor's diffing can match frames
        /// between renders; renumbering or reusing them would break incremental updates.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row align-items-center row-gap-1 mb-1");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
            builder.OpenComponent<SfDatePicker<DateTime>>(4);
            builder.AddAttribute(5, "Placeholder", "Choose a Date");
            builder.AddAttribute(6, "Value", DateValueFrom);
            // ValueChanged writes the picked value back, and ValueExpression tells the control
            // which property it is bound to, giving two-way binding.
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { DateValueFrom = value; }));
            builder.AddAttribute(8, "ValueExpression", (System.Linq.Expressions.Expression<Func<DateTime>>)(() => DateValueFrom));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(9, "\n    ");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-lg-3 col-md-3 col-sm-4 col-xs-12");
            builder.OpenComponent<SfDropDownList<Guid, User>>(12);
            builder.AddAttribute(13, "Placeholder", (string)Local["SelectSalesperson"]);
            builder.AddAttribute(14, "DataSource", (IEnumerable<User>)Users);
            builder.AddAttribute(15, "Value", SelectedUserUid);
            builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<Guid>(this, value => { SelectedUserUid = value; }));
            builder.AddAttribute(17, "ValueExpression", (System.Linq.Expressions.Expression<Func<Guid>>)(() => SelectedUserUid));
            // Maps each User's "uid" to the item value and "Name" to the shown text; the value
            // must fit the Guid type parameter of the drop-down.
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(fieldsBuilder =>
            {
                fieldsBuilder.OpenComponent<DropDownListFieldSettings>(19);
                fieldsBuilder.AddAttribute(20, "Value", "uid");
                fieldsBuilder.AddAttribute(21, "Text", "Name");
                fieldsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(22, "\n    ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-lg-2 col-md-3 col-sm-4 col-xs-12");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "btn btn-primary mr-1");
            // Wrapped as an EventCallback, so the component re-renders once the awaited Show task
            // completes.
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Show));
            builder.AddContent(28, (string)Local["BTN_SHOW"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n\n\n");

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col-12");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "card");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "card-header");
            builder.OpenElement(38, "h4");
            builder.AddAttribute(39, "class", "card-title");
            builder.AddContent(40, (string)Local["Breadcrumb_SalespersonsDailyReport"]);
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n                ");
            builder.OpenElement(42, "p");
            builder.AddAttribute(43, "class", "card-text");
            builder.AddContent(44, (string)Local[""]);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(45, "\n            ");
            // Emitted as one raw HTML string; it includes the div with id map inside the card.
            builder.AddMarkupContent(46, "<div class=\"card-content\"><div class=\"card-body card-dashboard\"><p class=\"card-text\"></p>\n                    <div class=\"row\"><div class=\"col-12\"><div class=\"animated fadeIn delay-1s\" id=\"map\" style=\"width: 100%; height: 60vh; margin-bottom: 12px\"></div></div></div></div></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Makes two GET requests in sequence, the GPS track and then the client pins, each keyed
        /// by date and salesperson. Each result is sent to JavaScript as soon as it arrives.
        /// </summary>
        protected async Task Show()
        {
            Console.WriteLine(SelectedUserUid);
            if (SelectedUserUid != Guid.Empty)
            {
                
                // GetFromJsonAsync throws on a non-success status, which also stops the pin
                // request below.
                var dailyGPS = await http.GetFromJsonAsync<List<dynamic>>(Configuration["BasePath"] + $"api/GetDailyGPSReport/{DateValueFrom.ToString("yyyy-MM-dd")}/{SelectedUserUid}", clv);
                
                // The cast needs the in-process runtime of Blazor WebAssembly; under any other
                // runtime it throws.
                var js = (IJSInProcessRuntime)JSRuntime;
                // Called with whatever was deserialized, including null if the response body is
                // JSON null.
                js.InvokeVoid("AddMapLayers", dailyGPS);               

                
                List<ClientLocation> clientPins = await http.GetFromJsonAsync<List<ClientLocation>>(Configuration["BasePath"] + $"api/GetDailyClientPins/{DateValueFrom.ToString("yyyy-MM-dd")}/{SelectedUserUid}", clv);
                Console.WriteLine(Newtonsoft.Json.JsonConvert.SerializeObject(clientPins));
                // Pins are sent only when the list is non-null and holds at least one entry.
                if (clientPins != null && clientPins.Any())
                {
                    js.InvokeVoid("AddClientPins", clientPins);
                }
            }
        }

        /// <summary>
        /// Runs the base initialization first, then sets the breadcrumb, loads users and calls
        /// initMap, in that order.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            BreadcrumbService.SetBreadcrumbPath(new()
            {
                new()
                {
                    Name = Local["Breadcrumb_SalespersonsDailyReport"],
                    Uri = "/analitic/dailygps"
                }
            });

            Users = await http.GetFromJsonAsync<List<User>>(Configuration["BasePath"] + $"api/report/GetSellermans", clv);
            
            (JSRuntime as IJSInProcessRuntime).InvokeVoid("initMap");

            // Requests a re-render so the drop-down picks up the loaded Users list.
            StateHasChanged();
        }

    }
}
#pragma warning restore 1591
