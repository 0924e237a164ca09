/*
 * A Blazor page at /Settings/General lets an administrator pick an application, edit that
 * application's platform configuration, and post it back to the API. OnInitializedAsync reads the
 * user's oid claim, requests an access token, builds every endpoint URL from
 * Configuration["BasePath"] and loads the application list. Choosing an application in the select
 * assigns BoundID, whose setter starts ValueChanged. ValueChanged fetches the configuration and
 * the page paths, then splits the stored BCC and CC strings into lists. BuildRenderTree writes the
 * whole form by hand, and its binders write edits straight into PlatformConfValues. SaveValues
 * joins the mail lists back into strings and posts the object; the GET calls depend on the token
 * and URLs set up during initialization.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.RichTextEditor;
using Blazored.SessionStorage;
using Blazored.LocalStorage;
using Microsoft.JSInterop;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using B2BAdmin50.Localization;
using B2BAdmin.ViewModels;
using B2BAdmin.Models;

namespace B2BAdmin50.Pages

{
    
    /// <summary>
    /// Registers the component with the router, so navigating to /Settings/General renders this
    /// class without a .razor markup file.
    /// </summary>
    [Route("/Settings/General")]
    public class PlatformSettings : ComponentBase
    {
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private LocalState localState { get; set; }
      
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Filled once in OnInitializedAsync; only the extracted string in tokenString is used by
        /// the requests.
        /// </summary>
        protected AccessTokenResult accessTokenResult { get; set; }
        /// <summary>
        /// Stays null until GetApplications returns, which is why BuildRenderTree emits the option
        /// elements only when it is non-null.
        /// </summary>
        public List<AspnetApplicationModel> aplicationGroups;
        /// <summary>
        /// Page paths for the selected application, used as the DataSource of every path drop-down;
        /// null until an application has been chosen.
        /// </summary>
        private List<string> paths;
        private List<SiteSettings> siteSettings;

        [CascadingParameter]
        private Guid SelectedApplication { get; set; }

        /// <summary>
        /// Starts as an empty configuration so the form renders before any selection. ValueChanged
        /// replaces it wholesale, every input binder mutates it in place, and SaveValues posts it
        /// as it stands.
        /// </summary>
        private B2BAdmin.Models.PlatformConfiguration PlatformConfValues= new B2BAdmin.Models.PlatformConfiguration();

        /// <summary>
        /// Static, so these messages belong to the type rather than to one page instance;
        /// OnInitializedAsync resets both to empty.
        /// </summary>
        protected static string ErrorMessage { get; set; } = "";
        protected static string InfoMessage { get; set; } = "";

        protected string UserId { get; set; }
        /// <summary>
        /// Raw bearer token, or empty when none could be obtained; each GET request puts it into
        /// its Authorization header.
        /// </summary>
        private string tokenString;

        public string ApiSettingsUrlBase { get; set; }
        public string ApiSettingsUrlBasePaths { get; set; }

        public string ApiSettingsUrl { get; set; }
        private Syncfusion.Blazor.Grids.SfGrid<SiteSettings> Grid;
      
        
        /// <summary>
        /// Receives an Authorization entry holding the bearer token when OnInitializedAsync obtains
        /// one.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        private int counter = 0;
        private string uriGetApp;
        public Guid _boundID;
        /// <summary>
        /// Bound two-way to the application select. The setter stores the id and discards the Task
        /// from ValueChanged, so it returns at once while the load continues; ValueChanged calls
        /// StateHasChanged itself once the data arrives.
        /// </summary>
        public Guid BoundID
        {
            get =>  _boundID;
            set
            {
                _boundID = value;

                _ = ValueChanged(value);

            }
        }

        private string uriSaveSiteSettings;
        public List<string> BCCMails;
        public List<string> CCMails;

        public Guid SelectedApp { get; set; }

        /// <summary>
        /// Change handler for a drop-down of applications; it ignores Guid.Empty, otherwise it
        /// awaits the settings load and re-renders.
        /// </summary>
        private async void onChangeSelectedApp(ChangeEventArgs<Guid, AspnetApplicationModel> args)
        {
            this.SelectedApp = args.Value;
            if (SelectedApp != Guid.Empty)
            {
                await this.ValueChanged(args.Value);
                StateHasChanged();
            }

        }
        /// <summary>
        /// Value/text pair describing one entry of the toolbar-mode options list.
        /// </summary>
        private class GameFields
        {
            public string value { get; set; }
            public string text { get; set; }
        }

        private SfDropDownList<string, GameFields> DropObj;
        private string DropValue { get; set; }
        /// <summary>
        /// Passed to every rich-text editor's toolbar settings on each render, so a change here
        /// alters all editors at the next render.
        /// </summary>
        private ToolbarType Tooltype = ToolbarType.Expand;
        private List<ToolbarItemModel> Tools
        {
            get;
            set;
        }
        /// <summary>
        /// The value strings here are exactly the cases matched in valueChange; the text is only
        /// what the list displays.
        /// </summary>
        private List<GameFields> Options = new List<GameFields> {
            new GameFields() { value = "Expand", text = "Expand Toolbar" },
            new GameFields() { value = "Multi Row", text = "Multi Row Toolbar" },
        };

        /// <summary>
        /// Maps the chosen option to a toolbar type; any other value leaves Tooltype unchanged.
        /// </summary>
        private void valueChange(ChangeEventArgs<string,
                                  GameFields> args)
        {
            
            //cambia en html el estilo de los botones (menu)
            switch (args.Value)
            {
                case "Expand":
                    this.Tooltype = ToolbarType.Expand;
                    break;
                case "Multi Row":
                    this.Tooltype = ToolbarType.MultiRow;
                    break;
            }
        }

        /// <summary>
        /// Serialises the mail lists back into the configuration and posts the whole
        /// PlatformConfValues object for the currently bound application.
        /// </summary>
        public async Task SaveValues()
        {
            // Rebuilt on every save with the current id, e.g. BasePath + "api/SaveSiteSettings/" +
            // the Guid in its default hyphenated form. BasePath is concatenated directly, so it
            // must end with a slash.
            uriSaveSiteSettings = Configuration["BasePath"] + "api/SaveSiteSettings/" + BoundID.ToString();

            // Each address gets a trailing separator, e.g. ["a","b"] becomes "a;b;". The trailing
            // ';' is harmless because ValueChanged drops empty entries when it reads the string
            // back. A null list leaves the stored string as it was.
            if (BCCMails != null)
            {
                string bccmail = "";
                foreach (var itemmail in BCCMails)
                {
                    bccmail = bccmail + itemmail + ";";
                }

                PlatformConfValues.BCCMail = bccmail;
            }

            // Same joining rule as for BCC, applied to the CC list and CCMail.
            if (CCMails != null)
            {
                string ccmail = "";
                foreach (var itemmail in CCMails)
                {
                    ccmail = ccmail + itemmail + ";";
                }

                PlatformConfValues.CCMail = ccmail;
            }


            // Sends the current configuration as JSON, then re-renders so the page reflects any
            // state changed during the save.
            var myHttpResponse2 = await Http.PostAsJsonAsync<B2BAdmin.Models.PlatformConfiguration>(uriSaveSiteSettings, PlatformConfValues, tokenString);

            StateHasChanged();
        }

        /// <summary>
        /// Runs once per component instance. The order matters: the token and URLs must exist
        /// before GetApplications, and later before ValueChanged, build their requests.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ErrorMessage = "";
            InfoMessage = "";
            var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            var user = authState.User;

            // UserId stays null when the user is anonymous or has no oid claim.
            if (user.Identity.IsAuthenticated)
            {
                // access claims here
                if (user.Claims.Any(x => x.Type == "oid" ))
                {
                    UserId = user.Claims.Where(x => x.Type == "oid" ).FirstOrDefault().Value;
                }
            }


            // When no token can be obtained, tokenString stays empty and HeaderData gets no
            // Authorization entry.
            accessTokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            if (accessTokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

            // Every endpoint is BasePath plus a fixed suffix; the GET bases later receive "/" plus
            // the application id.
            uriGetApp = Configuration["BasePath"] + "api/GetApplications";
            ApiSettingsUrlBase = Configuration["BasePath"] + "api/GetSiteSettings";
            ApiSettingsUrlBasePaths = Configuration["BasePath"] + "api/GetPaths";
            // Set here without an id, but SaveValues rebuilds it with BoundID before posting.
            uriSaveSiteSettings = Configuration["BasePath"] + "api/SaveSiteSettings" ;
            // Awaited, so the application list is in place when the first render after
            // initialization runs.
            await GetApplications();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Sends an authenticated GET and deserialises the body as a list of applications. The
        /// response is disposed by the using block after the body has been read.
        /// </summary>
        private async Task GetApplications()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, uriGetApp);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenString);

            using (var httpResponse = await Http.SendAsync(request))
            {
                List<AspnetApplicationModel> applications = await httpResponse.Content.ReadFromJsonAsync<List<AspnetApplicationModel>>();
                aplicationGroups = applications;
               
            }
        }

        /// <summary>
        /// Loads one application's data in two sequential GETs: the configuration first, then the
        /// page paths. The second request is nested inside the first response's using block, so it
        /// starts only after the configuration has been assigned.
        /// </summary>
        public async Task ValueChanged(Guid value)
        {
           
            // The URL is the settings base, a slash and the id, e.g. ".../api/GetSiteSettings/"
            // followed by the hyphenated Guid.
            var requestsettings = new HttpRequestMessage(HttpMethod.Get, ApiSettingsUrlBase + "/" + value.ToString());
            requestsettings.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenString);

            using (var httpResponse = await Http.SendAsync(requestsettings))
            {
                B2BAdmin.Models.PlatformConfiguration settings = await httpResponse.Content.ReadFromJsonAsync<B2BAdmin.Models.PlatformConfiguration>();

                // Replaced rather than merged, so edits made for a previously selected application
                // are discarded on a switch.
                PlatformConfValues = settings;

                var requestpath = new HttpRequestMessage(HttpMethod.Get, ApiSettingsUrlBasePaths + "/" + value.ToString());
                requestpath.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tokenString);
                using (var httpResponse2 = await Http.SendAsync(requestpath))
                {
                    List<string> paths2 = await httpResponse2.Content.ReadFromJsonAsync<List<string>>();
                    paths = paths2;
                    // Splits the stored strings on ';'. The next two lines drop blank entries and
                    // duplicates, e.g. "a;b;a;" gives ["a","b","a",""] and then ["a","b"].
                    BCCMails = PlatformConfValues.BCCMail.Split(';').ToList();
                    CCMails = PlatformConfValues.CCMail.Split(';').ToList();
                    BCCMails = BCCMails.Where(s => !String.IsNullOrWhiteSpace(s)).Distinct().ToList();
                    CCMails = CCMails.Where(s => !String.IsNullOrWhiteSpace(s)).Distinct().ToList();
                    // Needed because this often runs from the BoundID setter's unawaited call. The
                    // framework's automatic re-render after the change event may already have
                    // happened before the data arrived.
                    StateHasChanged();

                }


            }


        }

        /// <summary>
        /// Only the item whose id is "Grid_excelexport" triggers an Excel export of Grid; other
        /// toolbar items do nothing here.
        /// </summary>
        public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport") //Id is combination of Grid's ID and itemName  
            {
                this.Grid.ExcelExport();
            }
        }

        /// <summary>
        /// Hand-built render tree. Sequence numbers are constants tied to source position so the
        /// diff can match elements between renders. Each section is wrapped in its own region, 41
        /// to 45, so the helpers can restart their numbering at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, Text("PlatformSettings_SelectApp"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-content");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card-body");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-md-4");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "form-group");

            builder.OpenElement(15, "label");
            builder.AddAttribute(16, "for", "firstName3");
            builder.AddContent(17, Text("PlatformSettings_ChApp"));
            builder.AddContent(18, " ");
            builder.OpenElement(19, "a");
            builder.AddAttribute(20, "role", "button");
            builder.AddAttribute(21, "data-toggle", "tooltip");
            builder.AddAttribute(22, "data-placement", "top");
            builder.AddAttribute(23, "title");
            builder.AddAttribute(24, "data-original-title", Text("PlatformSettings_SelectApp"));
            builder.AddMarkupContent(25, "<i class=\"bx bxs-info-circle\"></i>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(26, "select");
            builder.AddAttribute(27, "class", "form-control");
            builder.AddAttribute(28, "id", "basicSelect");
            // The select shows BoundID as its value. The binder parses the chosen option's value
            // as a Guid and assigns BoundID, which starts the settings load.
            builder.AddAttribute(29, "value", BindConverter.FormatValue(BoundID));
            builder.AddAttribute(30, "onchange", EventCallback.Factory.CreateBinder<Guid>(this, value => BoundID = value, BoundID));
            // Tells the renderer that the browser itself updates the value attribute, keeping the
            // diff consistent with the DOM after user input.
            builder.SetUpdatesAttributeName("value");
            if (aplicationGroups != null)
            {
                // A prompt option with value "0" is emitted before the application options.
                builder.OpenElement(31, "option");
                builder.AddAttribute(32, "value", "0");
                builder.AddContent(33, Text("PlatformSettings_Select"));
                builder.CloseElement();
                // Each iteration reuses sequences 34 to 36, as Blazor expects for content produced
                // in a loop; each option's value is the application's id.
                foreach (var application in aplicationGroups)
                {
                    builder.OpenElement(34, "option");
                    builder.AddAttribute(35, "value", application.ApplicationId);
                    builder.AddContent(36, application.ApplicationName);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "card-content");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "card-body");
            // PlatformConfValues starts non-null but takes whatever the settings response
            // deserialises to; when that is null, the sections and the save button are not
            // rendered.
            if (PlatformConfValues != null)
            {
                // Each lambda receives the builder already inside the section's region, so its own
                // indexes 0, 1, 2… only need to be unique within that section.
                RenderSection(builder, 41, "PlatformSettings_CMS", section =>
                {
                    RenderPathDropDown(section, 0, "PlatformSettings_DefaultLoginRedirectPage", PlatformConfValues.DefaultLoginRedirectPage, value => PlatformConfValues.DefaultLoginRedirectPage = value);
                    RenderPathDropDown(section, 1, "PlatformSettings_DefaultMobileLoginRedirectPage", PlatformConfValues.DefaultMobileLoginRedirectPage, value => PlatformConfValues.DefaultMobileLoginRedirectPage = value);
                    RenderSwitch(section, 2, "PlatformSettings_Redirect", "customSwitch23", PlatformConfValues.REDIRECT, value => PlatformConfValues.REDIRECT = value);
                    RenderInput(section, 3, "PlatformSettings_SiteTemplate", "text", PlatformConfValues.SiteTemplate, value => PlatformConfValues.SiteTemplate = value);
                    RenderInput(section, 4, "PlatformSettings_SiteSkin", "text", PlatformConfValues.SiteSkin, value => PlatformConfValues.SiteSkin = value);
                });

                RenderSection(builder, 42, "PlatformSettings_eBusiness", section =>
                {
                    RenderSwitch(section, 0, "PlatformSettings_ShowOnlyItemsOnStock", "customSwitch1", PlatformConfValues.ShowOnlyItemsOnStock, value => PlatformConfValues.ShowOnlyItemsOnStock = value);
                    RenderInput(section, 1, "PlatformSettings_MinimumStockToShow", "number", PlatformConfValues.MinimumStockToShow, value => PlatformConfValues.MinimumStockToShow = value, CultureInfo.InvariantCulture);
                    RenderSwitch(section, 2, "PlatformSettings_ShowPropertyOnList", "customSwitch2", PlatformConfValues.ShowPropertyOnList, value => PlatformConfValues.ShowPropertyOnList = value);
                    RenderSwitch(section, 3, "PlatformSettings_ActionDiscountInList", "customSwitch3", PlatformConfValues.ActionDiscountInList, value => PlatformConfValues.ActionDiscountInList = value);
                    RenderInput(section, 4, "PlatformSettings_listImgSize", "number", PlatformConfValues.listImgSize, value => PlatformConfValues.listImgSize = value, CultureInfo.InvariantCulture);
                    RenderInput(section, 5, "PlatformSettings_detailsImgSize", "number", PlatformConfValues.detailsImgSize, value => PlatformConfValues.detailsImgSize = value, CultureInfo.InvariantCulture);
                    RenderSwitch(section, 6, "PlatformSettings_ClientAccountMoviements", "customSwitch4", PlatformConfValues.ClientAccountMoviements, value => PlatformConfValues.ClientAccountMoviements = value);
                });

                RenderSection(builder, 43, "PlatformSettings_Ecommerce", section =>
                {
                    // These two rows show only a label and an empty column.
                    RenderLabelOnly(section, 0, "PlatformSettings_BCCMail");
                    RenderLabelOnly(section, 1, "PlatformSettings_CCMail");
                    RenderSwitch(section, 2, "PlatformSettings_MailToCreator", "customSwitch5", PlatformConfValues.MailToCreator, value => PlatformConfValues.MailToCreator = value);
                    RenderSwitch(section, 3, "PlatformSettings_MailToAgent", "customSwitch6", PlatformConfValues.MailToAgent, value => PlatformConfValues.MailToAgent = value);
                    // The getter, setter and expression all refer to MailBody, so the editor
                    // reads, writes and identifies the same property.
                    RenderRichText(section, 4, "PlatformSettings_MailBody", () => PlatformConfValues.MailBody, value => PlatformConfValues.MailBody = value, () => PlatformConfValues.MailBody);
                    RenderInput(section, 5, "PlatformSettings_MailSubject", "text", PlatformConfValues.MailSubject, value => PlatformConfValues.MailSubject = value);
                    RenderSwitch(section, 6, "PlatformSettings_ApplySalesRulesOnlyPuchasePage", "customSwitch7", PlatformConfValues.ApplySalesRulesOnlyPuchasePage, value => PlatformConfValues.ApplySalesRulesOnlyPuchasePage = value);
                });

                RenderSection(builder, 44, "PlatformSettings_WebParts", section =>
                {
                    RenderSwitch(section, 0, "PlatformSettings_DisclamerForClient", "customSwitch8", PlatformConfValues.DisclamerForClient, value => PlatformConfValues.DisclamerForClient = value);
                    // Numeric fields pass the invariant culture, so their values are formatted and
                    // parsed with '.' as the decimal separator, the format number inputs use,
                    // whatever the user's culture.
                    RenderInput(section, 1, "PlatformSettings_MaxDevicesPerUser", "number", PlatformConfValues.MaxDevicesPerUser, value => PlatformConfValues.MaxDevicesPerUser = value, CultureInfo.InvariantCulture);
                    RenderInput(section, 2, "PlatformSettings_MaxDevicesPerUserAlertMail", "text", PlatformConfValues.MaxDevicesPerUserAlertMail, value => PlatformConfValues.MaxDevicesPerUserAlertMail = value);
                    RenderInput(section, 3, "PlatformSettings_MaxDevicesPerUserMessage", "text", PlatformConfValues.MaxDevicesPerUserMessage, value => PlatformConfValues.MaxDevicesPerUserMessage = value);
                    RenderInput(section, 4, "PlatformSettings_LoginNotification", "number", PlatformConfValues.LoginNotification, value => PlatformConfValues.LoginNotification = value, CultureInfo.InvariantCulture);
                    RenderInput(section, 5, "PlatformSettings_TOMail", "text", PlatformConfValues.TOMail, value => PlatformConfValues.TOMail = value);
                    RenderInput(section, 6, "PlatformSettings_LoginNotificationBCCMail", "number", PlatformConfValues.LoginNotificationBCCMail, value => PlatformConfValues.LoginNotificationBCCMail = value, CultureInfo.InvariantCulture);
                    RenderSwitch(section, 7, "PlatformSettings_LoginNotificationMailToAgent", "customSwitch9", PlatformConfValues.LoginNotificationMailToAgent, value => PlatformConfValues.LoginNotificationMailToAgent = value);
                    RenderInput(section, 8, "PlatformSettings_DefaultGroupDescription", "text", PlatformConfValues.DefaultGroupDescription, value => PlatformConfValues.DefaultGroupDescription = value);
                    RenderSwitch(section, 9, "PlatformSettings_ShowGroupDescriptionOnlyFirstPage", "customSwitch10", PlatformConfValues.ShowGroupDescriptionOnlyFirstPage, value => PlatformConfValues.ShowGroupDescriptionOnlyFirstPage = value);
                    RenderInput(section, 10, "PlatformSettings_FrontConfigurationSellerman", "text", PlatformConfValues.FrontConfigurationSellerman, value => PlatformConfValues.FrontConfigurationSellerman = value);
                    RenderInput(section, 11, "PlatformSettings_FrontConfiguration", "text", PlatformConfValues.FrontConfiguration, value => PlatformConfValues.FrontConfiguration = value);
                    RenderInput(section, 12, "PlatformSettings_TitlePrefix", "text", PlatformConfValues.TitlePrefix, value => PlatformConfValues.TitlePrefix = value);
                    RenderSwitch(section, 13, "PlatformSettings_SEO", "customSwitch11", PlatformConfValues.SEO, value => PlatformConfValues.SEO = value);
                    RenderInput(section, 14, "PlatformSettings_ItemType", "text", PlatformConfValues.ItemType, value => PlatformConfValues.ItemType = value);
                });

                RenderSection(builder, 45, "PlatformSettings_Other", section =>
                {
                    RenderInput(section, 0, "PlatformSettings_ExportSalesInterval", "number", PlatformConfValues.ExportSalesInterval, value => PlatformConfValues.ExportSalesInterval = value, CultureInfo.InvariantCulture);
                    // Custom CSS is edited in the same rich-text editor as the mail body, with its
                    // getter, setter and expression all pointing at CustomCSS.
                    RenderRichText(section, 1, "PlatformSettings_CustomCSS", () => PlatformConfValues.CustomCSS, value => PlatformConfValues.CustomCSS = value, () => PlatformConfValues.CustomCSS);
                });

                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "col-sm-12 d-flex justify-content-end");
                builder.OpenElement(48, "button");
                builder.AddAttribute(49, "type", "submit");
                // The framework awaits SaveValues as an event callback and re-renders after it
                // completes.
                builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveValues));
                builder.AddAttribute(51, "class", "btn btn-primary mr-1 mb-1");
                builder.AddContent(52, Text("PlatformSettings_SaveBtn"));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Inline style block emitted after the card on every render, scoping the list and
            // control layout classes for this page.
            builder.AddMarkupContent(53, "<style>\n    .property-section table td {\n        width: 50%;\n    }\n\n    .property-section table div {\n        padding-left: 10px;\n        padding-top: 35px;\n    }\n\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n\n    .control_wrapper {\n        width: 350px;\n        margin: 0 auto;\n        padding-top: 70px;\n    }\n</style>");
        }

        /// <summary>
        /// Resolves a localisation key through the injected localizer; the LocalizedString converts
        /// implicitly to its display text.
        /// </summary>
        private string Text(string key) => Local[key];

        /// <summary>
        /// Wraps one titled card section. OpenRegion gives its sequence numbers their own scope,
        /// and the rows fragment is invoked at sequence 15, so its content lands inside the row
        /// div.
        /// </summary>
        private void RenderSection(RenderTreeBuilder builder, int sequence, string titleKey, RenderFragment rows)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-header");
            builder.OpenElement(2, "h4");
            builder.AddAttribute(3, "class", "card-title");
            builder.AddContent(4, Text(titleKey));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "card-content");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body");
            builder.OpenElement(9, "form");
            builder.AddAttribute(10, "class", "form form-horizontal");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-body");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "row");
            builder.AddContent(15, rows);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Uses sequences 0 to 3. Callers therefore start their own numbering at 4, and they must
        /// already have opened a region so these numbers do not clash with neighbouring rows.
        /// </summary>
        private void RenderLabel(RenderTreeBuilder builder, string labelKey)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-4");
            builder.OpenElement(2, "label");
            builder.AddContent(3, Text(labelKey));
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// A row with a label and an empty eight-column cell, kept in its own region so the shared
        /// 0 to 3 label numbering stays unique.
        /// </summary>
        private void RenderLabelOnly(RenderTreeBuilder builder, int sequence, string labelKey)
        {
            builder.OpenRegion(sequence);
            RenderLabel(builder, labelKey);
            builder.AddMarkupContent(4, "<div class=\"col-md-8 form-group\"></div>");
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a Syncfusion drop-down over paths. Before an application is selected, paths is
        /// null and the list has no items. The chosen string goes to the setter through an
        /// EventCallback, which re-renders the component afterwards.
        /// </summary>
        private void RenderPathDropDown(RenderTreeBuilder builder, int sequence, string labelKey, string value, Action<string> setter)
        {
            builder.OpenRegion(sequence);
            RenderLabel(builder, labelKey);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-8 form-group");
            builder.OpenComponent<SfDropDownList<string, string>>(6);
            builder.AddAttribute(7, "Placeholder", Text("PlatformSettings_SelectDef"));
            builder.AddAttribute(8, "DataSource", paths);
            builder.AddAttribute(9, "value", value);
            builder.AddAttribute(10, "valueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The id must be unique on the page because the following label targets it with for; the
        /// callers use customSwitch1 to customSwitch11 and customSwitch23.
        /// </summary>
        private void RenderSwitch(RenderTreeBuilder builder, int sequence, string labelKey, string id, bool value, Action<bool> setter)
        {
            builder.OpenRegion(sequence);
            RenderLabel(builder, labelKey);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-8 form-group");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "custom-control custom-switch custom-control-inline mt-50");
            builder.OpenElement(8, "input");
            builder.AddAttribute(9, "type", "checkbox");
            builder.AddAttribute(10, "class", "custom-control-input");
            builder.AddAttribute(11, "id", id);
            builder.AddAttribute(12, "checked", BindConverter.FormatValue(value));
            // The binder converts the checkbox's checked state to bool and hands it to the setter,
            // which writes into PlatformConfValues.
            builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            // Bootstrap's custom-switch styling draws the toggle on this label, which is linked to
            // the checkbox through for.
            builder.AddMarkupContent(14, "<label class=\"custom-control-label mr-1\" for=\"" + id + "\"></label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Generic row for text or number inputs. The same culture is used to format the value and
        /// to parse the user's entry. With the default null culture, BindConverter falls back to
        /// the current culture.
        /// </summary>
        private void RenderInput<T>(RenderTreeBuilder builder, int sequence, string labelKey, string type, T value, Action<T> setter, CultureInfo culture = null)
        {
            builder.OpenRegion(sequence);
            RenderLabel(builder, labelKey);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-8 form-group");
            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "type", type);
            builder.AddAttribute(8, "class", "form-control");
            builder.AddAttribute(9, "value", BindConverter.FormatValue(value, culture));
            // Parses the input's string back into T with the given culture before calling the
            // setter; the current value is passed as the binder's existing value.
            builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder(this, setter, value, culture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a Syncfusion rich-text editor. getter is called at render time, so the editor
        /// always receives the current property value; edits flow back through setter, and
        /// valueExpression identifies the property.
        /// </summary>
        private void RenderRichText(RenderTreeBuilder builder, int sequence, string labelKey, Func<string> getter, Action<string> setter, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            RenderLabel(builder, labelKey);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-8 control-section");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "control-section");
            builder.OpenComponent<SfRichTextEditor>(8);
            builder.AddAttribute(9, "Value", getter());
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.AddAttribute(11, "ValueExpression", valueExpression);
            // The child content holds the toolbar settings plus a hidden text input bound to the
            // same property through the same getter and setter.
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RichTextEditorToolbarSettings>(13);
                // Type comes from Tooltype and Items from Tools, both read at the time this
                // fragment renders.
                content.AddAttribute(14, "Type", Tooltype);
                content.AddAttribute(15, "Items", Tools);
                content.CloseComponent();
                content.AddMarkupContent(16, "<br>");
                content.OpenElement(17, "input");
                content.AddAttribute(18, "type", "text");
                content.AddAttribute(19, "style", "display:none;");
                content.AddAttribute(20, "value", BindConverter.FormatValue(getter()));
                content.AddAttribute(21, "onchange", EventCallback.Factory.CreateBinder(this, setter, getter()));
                content.SetUpdatesAttributeName("value");
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

    }
}
