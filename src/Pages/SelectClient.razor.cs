/*
 * Shows the signed-in user a list of clients and records the one they pick. OnInitializedAsync
 * builds the two API URIs from the BasePath setting, reads the user's "oid" claim and fetches that
 * user's clients into the clients array. BuildRenderTree shows a loading line while that array is
 * null and a table of clients once it is filled. Each row's Select button calls SelectClientId,
 * which posts the choice to the API, copies the id and name into the shared LocalState service,
 * and then reloads the app from its base URI.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The attribute marks the page as needing an authorized user, yet both methods still check
    /// IsAuthenticated and only write to the console when it is false.
    /// </summary>
    [Authorize]
    [Route("/selectclient")]
    public class SelectClient : ComponentBase
    {
        [Inject] private LocalState LocalState { get; set; }
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
		[Inject] private IConfiguration Configuration { get; set; }

		/// <summary>
		/// Both URIs are set in OnInitializedAsync by appending a path directly to BasePath with no
		/// separator added, so BasePath must end in a slash: "/app/" gives "/app/api/SelectClient".
		/// </summary>
		public string uriSelectClient { get; set; }
        public string uriGetClients { get; set; }
        public string LoadingMessage { get; set; }

        /// <summary>
        /// Stays null until the fetch in OnInitializedAsync assigns it, and null selects the
        /// loading branch in BuildRenderTree. If the user lacks an "oid" claim it is never
        /// assigned, so the loading text stays on screen.
        /// </summary>
        ClientModel[] clients;

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor can diff renders; numbers
        /// inside the loop repeat for every row, which the diff accepts.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, Local["SelectClient_SelectCL"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-content");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "card-body");

            if (clients == null)
            {
                builder.OpenElement(12, "p");
                builder.OpenElement(13, "em");
                builder.AddContent(14, Local["SelectClient_Loading"].Value);
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(15, "table");
                builder.AddAttribute(16, "class", "table");

                builder.OpenElement(17, "thead");
                builder.OpenElement(18, "tr");
                builder.OpenElement(19, "th");
                builder.AddContent(20, Local["SelectClient_Name"].Value);
                builder.CloseElement();
                // An empty header cell sits above the button column so the header has as many
                // cells as each row.
                builder.AddMarkupContent(21, "<th></th>");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(23, "tbody");
                foreach (var client in clients)
                {
                    builder.OpenElement(24, "tr");

                    builder.OpenElement(25, "td");
                    if (client.Image != null)
                    {
                        // Builds a data URI inline from the stored bytes. For example, ImageType
                        // "image/png" gives "data:image/png;base64," followed by the Base64 text
                        // of the bytes. A client without an image shows its name instead.
                        var imageSrc = $"data:{client.ImageType};base64,{Convert.ToBase64String(client.Image)}";
                        builder.OpenElement(26, "img");
                        builder.AddAttribute(27, "src", imageSrc);
                        builder.AddAttribute(28, "style", "height: 50px;");
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddContent(29, client.Name);
                    }
                    builder.CloseElement();

                    builder.OpenElement(31, "td");
                    builder.OpenElement(32, "button");
                    builder.AddAttribute(33, "class", "btn btn-primary");
                    // The lambda captures this iteration's client, so each button selects its own
                    // row. Id is nullable, and .Value throws InvalidOperationException at click
                    // time if it is null.
                    builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs e) => SelectClientId(client.Id.Value, client.Name)));
                    builder.AddContent(35, Local["SelectClient_Select"].Value);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Does nothing but log unless the user is authenticated and has an "oid" claim. new Guid
        /// throws FormatException if the claim is not in GUID format.
        /// </summary>
        async Task SelectClientId(Guid clientId, string clientName)
        {
            var userId = "";
            ClaimsPrincipal user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            if(user.Identity.IsAuthenticated)
            {
                if(user.Claims.Any(x => x.Type == "oid"))
                {
                    // FirstOrDefault cannot return null here because the Any check above found a
                    // matching claim.
                    userId = user.Claims.Where(x => x.Type == "oid").FirstOrDefault().Value;
                    var selectClientCommand = new SelectClientCommand
                    {
                        UserId = new Guid(userId),
                        ClientId = clientId
                    };
                    // The POST is awaited before LocalState changes, so the reload below starts
                    // only after the request finishes.
                    await Http.PostAsJsonAsync(uriSelectClient, selectClientCommand);
                    LocalState.SelectedClientId = clientId;
                    LocalState.SelectedClientName = clientName;
                    // forceLoad true reloads the whole app instead of routing inside it, so every
                    // component starts again with the new selection in LocalState.
                    Navigation.NavigateTo(Navigation.BaseUri, true);

                }
                else
                {
                    Console.WriteLine("missing oid attribute");
                }
            }
            else
            {
                Console.WriteLine("You're not logged in.");
            }
        }

        protected override async Task OnInitializedAsync()
        {
            var userId = "";
            LoadingMessage = "Loading...";
            uriSelectClient = Configuration["BasePath"] + "api/SelectClient";
            uriGetClients = Configuration["BasePath"] + "api/GetUserClients";

            ClaimsPrincipal user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            if (user.Identity.IsAuthenticated)
            {
                if (user.Claims.Any(x => x.Type == "oid"))
                {
                    // If TryGetToken fails, accessToken stays an empty string and the fetch below
                    // is still made.
                    var result = await TokenProvider.RequestAccessToken();
                    string accessToken = string.Empty;
                    if (result.TryGetToken(out var token))
                    {
                        accessToken = token.Value;
                    }
                    userId = user.Claims.Where(x => x.Type == "oid").FirstOrDefault().Value;
                    // For an oid of "abc" and a BasePath of "/app/", this gives
                    // "/app/api/GetUserClients?UserId=abc".
                    string qStr = $"{uriGetClients}?UserId={userId}";
                    clients = await Http.GetFromJsonAsync<ClientModel[]>(qStr, accessToken);
                }
            }
            else
            {
                Console.WriteLine("You're not logged in.");
            }
        }

    }
}
