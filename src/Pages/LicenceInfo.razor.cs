/*
 * Fetches the client's licence summary from the API when the component initialises and renders it
 * as a two-column row. The left column shows the package name and the user and order totals. The
 * right column has one block per application, showing its name and domain. Show stores the
 * response in Licence and calls StateHasChanged. BuildRenderTree emits nothing while Licence is
 * null, so the page stays blank until the request completes.
 */
namespace B2BAdmin50.Pages
{
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;

    using B2BAdmin.ViewModels;

    using B2BAdmin50.Components;
    using B2BAdmin50.Localization;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Localization;

    [Route("/LicenceInfo")]
    public class LicenceInfo : BaseComponent
    {
        #region Properties, Indexers

        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }

        #endregion Properties, Indexers

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Licence stays null until the GET in Show finishes, so renders before then produce no
            // markup at all, not even the heading.
            if (Licence == null)
            {
                return;
            }

            builder.AddMarkupContent(0, "<h3>Podaci o licence</h3>");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-6");
            builder.OpenElement(5, "div");
            builder.AddContent(6, Local["LicenceInfo_Licence"].Value);
            builder.AddContent(7, ": ");
            builder.AddContent(8, Licence.PackageName);
            builder.CloseElement();
            builder.OpenElement(10, "div");
            builder.AddContent(11, Local["LicenceInfo_UsersPackage"].Value);
            builder.AddContent(12, ": ");
            builder.AddContent(13, Licence.TotalUsers);
            builder.CloseElement();
            builder.OpenElement(15, "div");
            builder.AddContent(16, Local["LicenceInfo_OrdersPackage"].Value);
            builder.AddContent(17, ": ");
            builder.AddContent(18, Licence.TotalOrders);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-6");
            // Each pass through the loop reuses sequence numbers 22 to 27. Blazor sequence numbers
            // mark source positions, not individual items, so repeating them in a loop is
            // expected.
            foreach (LicenceInfoApplications application in Licence.Applications)
            {
                builder.OpenElement(22, "div");
                builder.OpenElement(23, "div");
                builder.AddContent(24, application.ApplicationName);
                builder.CloseElement();
                builder.OpenElement(26, "div");
                builder.AddContent(27, application.Domain);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            
            await Show();
        }

        private async Task Show()
        {
            // The URL is the configured BasePath with the API path appended directly, so BasePath
            // must end with a slash: "/app/" gives "/app/api/GetClientLicenceInfo". The result is
            // deserialised into the view-model LicenceInfo, not this page class of the same name.
            Licence = await Http.GetFromJsonAsync<B2BAdmin.ViewModels.LicenceInfo>($"{Configuration["BasePath"]}api/GetClientLicenceInfo", clv);            
            StateHasChanged();
        }

        /// <summary>
        /// Holds the fetched licence; null means not loaded yet and suppresses all rendering.
        /// </summary>
        public B2BAdmin.ViewModels.LicenceInfo Licence { get; set; }
    }
}
