/*
 * Page at /analitic/seller/CarrierServicesPowerBIReport that shows the carrier services Power BI
 * report. It points ReportUrl at the API under the configured BasePath and renders an
 * 800-pixel-high div, which the base class fills with the report. It declares IAsyncDisposable,
 * and the inherited DisposeAsync lets the framework release the JavaScript module when the page is
 * removed.
 */
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;
using B2BAdmin50.Models;

namespace B2BAdmin50.Components
{
    [Route("/analitic/seller/CarrierServicesPowerBIReport")]
    public class CarrierServicesPowerBIReport : BasePowerBiReportComponent<EmbedParams>, IAsyncDisposable
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "height:800px");
            // Stores the div in PowerBIElement, the element the base class passes to embedReport.
            builder.AddElementReferenceCapture(2, value => PowerBIElement = value);
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Any ReportUrl passed as a parameter is replaced; the base class reads this value
            // during the first render.
            ReportUrl = Configuration["BasePath"] + "api/CarrierServicesPowerBIReport";

            await base.OnInitializedAsync();

            StateHasChanged();

        }
    }
}
