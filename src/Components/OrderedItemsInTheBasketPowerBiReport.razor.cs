/*
 * A routed page that sets ReportUrl from the configured base path and renders an 800px-high div.
 * The div's reference is stored in PowerBIElement, and both members belong to
 * BasePowerBiReportComponent.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    [Route("/analitic/seller/OrderedItemsInTheBasketPowerBIReport")]
    public class OrderedItemsInTheBasketPowerBiReport : BasePowerBiReportComponent<Models.EmbedParams>, IAsyncDisposable
    {

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "style", "height:800px");
            // The reference is assigned only after the element is rendered, so PowerBIElement
            // holds nothing during OnInitializedAsync.
            __builder.AddElementReferenceCapture(2, (__value) => { PowerBIElement = __value; });
            __builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Assigned before awaiting the base initialization, so any use of ReportUrl there sees
            // this value.
            ReportUrl = Configuration["BasePath"] + "api/OrderedItemsInTheBasketPowerBIReport";
            await base.OnInitializedAsync();
            // Requests a render once the base initialization has finished.
            StateHasChanged();
        }
    }
}
