/*
 * Embeds a Power BI report into the page through a JavaScript module. On first render it imports
 * powerbi-embed.js and fetches EmbedParams as JSON from ReportUrl. Once both are present, each
 * render calls the module's embedReport with the captured element, the first report's id, embed
 * URL and dataset id, and the embed token. ReportUrl and PowerBIElement are expected to be
 * supplied by a derived component.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Text.Json;
using Syncfusion.Blazor.Grids;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Localization;
using System.Linq;
using Microsoft.Extensions.Configuration;
using B2BAdmin50.Models;

namespace B2BAdmin50.Components
{
    public class BasePowerBiReportComponent<TItem> : BaseComponent
    {

        [Inject] private IJSRuntime JS { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        [Parameter] public string ReportUrl { get; set; }

        protected SfGrid<TItem> Grid;
        public ElementReference PowerBIElement;
        public string TokenUrl = $"";
        public IJSObjectReference embedModule;
        public EmbedParams reportViewModel;

        /// <summary>
        /// Shows only the error message; derived components replace this with the element that
        /// hosts the report.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "error");
            builder.AddContent(2, ErrorMessage);
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            TokenUrl = Configuration["BasePath"] + "api/AzureAdToken";
            await base.OnInitializedAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                var module = await JS.InvokeAsync<IJSObjectReference>("import", "./powerbi-embed.js");
                embedModule = module;

                reportViewModel = await this.Http.GetFromJsonAsync<EmbedParams>(ReportUrl);
                // A render now embeds the report below, without waiting for another cause.
                StateHasChanged();
            }

            // This check passes on every render after the first one succeeds, so embedReport is
            // called again on each later render, including the one requested above.
            if (embedModule != null && reportViewModel != null)
            {
                ErrorMessage = string.Empty;
                Console.WriteLine(reportViewModel);
                // Only the first entry of EmbedReport is embedded.
                var embedReport = reportViewModel.EmbedReport.FirstOrDefault();
                Console.WriteLine(embedReport);
                await embedModule.InvokeVoidAsync("embedReport", PowerBIElement, embedReport.ReportId, embedReport.EmbedUrl, reportViewModel.EmbedToken.Token, embedReport.DatasetId);
            }
        }

        /// <summary>
        /// Disposes the imported module if the first render got as far as importing it.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (embedModule != null)
            {
                await embedModule.DisposeAsync();
            }
        }

    }

}
