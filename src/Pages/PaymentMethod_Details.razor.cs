/*
 * Shows the details page for one payment method, chosen by the GUID in the route, as a tab strip
 * whose client tab hosts a PaymentMethodByClientGrid for that method. Initialization runs the base
 * grid setup and then replaces the breadcrumb trail. The markup is built by hand in
 * BuildRenderTree, with components nested through ChildContent and ContentTemplate fragments. The
 * route GUID is the only page state the grid receives.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using B2BAdmin50.Components;
using B2BAdmin50.Components.ConfigSettings;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The :guid constraint means only paths whose last segment parses as a GUID reach this page,
    /// and that value binds to PaymentMethodDetailsUid.
    /// </summary>
    [Route("/Settings/PaymentMethodDetails/{PaymentMethodDetailsUid:guid}")]
    public class PaymentMethod_Details : BaseGridComponent<Client>
    {

        [Parameter]
        public Guid PaymentMethodDetailsUid { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private LocalState localState { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }


        protected override async Task OnInitializedAsync()
        {
            // Base initialization finishes before the breadcrumb is set.
            await base.OnInitializedAsync();

            // Replaces the breadcrumb path with one entry that has a fixed name and an empty Uri.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>() {
                new BreadcrumbPages() { Name = "PaymentMethodDetails", Uri = "" },});
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literal constants so Blazor's diff can match each frame across
            // renders; reusing or computing them would let the diff match the wrong frames.
            builder.OpenComponent<SfTab>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(tab =>
            {
                tab.OpenComponent<TabItems>(2);
                tab.AddAttribute(3, "ChildContent", (RenderFragment)(items =>
                {
                    items.OpenComponent<AuthorizeView>(4);
                    items.AddAttribute(5, "Policy", "");
                    // This TabItem renders only when AuthorizeView reports the user as authorized,
                    // and both of its fragments render nothing.
                    items.AddAttribute(6, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
                    {
                        authorized.OpenComponent<TabItem>(7);
                        authorized.AddAttribute(8, "ChildContent", (RenderFragment)(empty => { }));
                        authorized.AddAttribute(9, "ContentTemplate", (RenderFragment)(empty => { }));
                        authorized.CloseComponent();
                    }));
                    items.CloseComponent();
                    items.AddMarkupContent(10, "\n        ");
                    items.OpenComponent<TabItem>(11);
                    items.AddAttribute(12, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(13);
                        // The header text is looked up from the localizer by key on every render.
                        header.AddAttribute(14, "Text", (string)Local["PaymentMethodDetails_PaymentClients"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(15, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<PaymentMethodByClientGrid>(16);
                        // The grid gets the same route GUID twice: once as a Guid and once as its
                        // default string form, hyphenated lowercase hex such as 8-4-4-4-12 digits.
                        content.AddAttribute(17, "PaymentMethodClientUid", PaymentMethodDetailsUid);
                        content.AddAttribute(18, "ApiPaymentMethodClientUid", PaymentMethodDetailsUid.ToString());
                        content.CloseComponent();
                    }));
                    items.CloseComponent();
                }));
                tab.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\n\n\n");
            // The style block is emitted as raw markup after the tab strip on each render.
            builder.AddMarkupContent(20, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
        }

    }
}
