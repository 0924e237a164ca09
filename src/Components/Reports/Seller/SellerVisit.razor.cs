/*
 * Renders a fixed heading. On initialization it writes the Data parameter to the console as JSON,
 * where a null list is written as the text null.
 */
using B2BAdmin.Models;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.Reports.Seller
{
    public class SellerVisit : ComponentBase
    {
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }

        [Parameter] public List<QuestionnaireAnswerQuestion> Data { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>SellerVisit</h3>");
        }

        protected override async Task OnInitializedAsync()
        {
            Console.WriteLine(JsonConvert.SerializeObject(Data));
        }

        /// <summary>
        /// The body is empty, so the returned task completes immediately.
        /// </summary>
        public async Task GetData()
        {

        }
    }
}
