/*
 * Routed page that embeds a Power BI report in an 800-pixel-high div. It points the inherited
 * ReportUrl at the api/SearchPowerBIReport endpoint under the configured BasePath, then lets the
 * base report component run its own initialization. The base component gets the div through
 * PowerBIElement.
 */
using System;
using System.Threading.Tasks;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using B2BAdmin.ViewModels;
using Microsoft.PowerBI.Api.Models;
using B2BAdmin50.Models;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components
{
    [Route("/analitic/seller/SearchPowerBIReport")]
    public class SearchPowerBIReport : BasePowerBiReportComponent<B2BAdmin50.Models.EmbedParams>, IAsyncDisposable
    {
        [Inject] Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "height:800px");
            // PowerBIElement holds the div's reference only after this element has been rendered.
            builder.AddElementReferenceCapture(2, value => PowerBIElement = value);
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Set before the base initializer is awaited, so the value is already in place for
            // anything that initializer reads. BasePath is joined without adding a separator, so
            // it needs its own trailing slash: '/app/' gives '/app/api/SearchPowerBIReport'.
            ReportUrl = Configuration["BasePath"] +  "api/SearchPowerBIReport";
            await base.OnInitializedAsync();
            // Asks for a re-render once the awaited base initialization has finished.
            StateHasChanged();
        }

    }
}
