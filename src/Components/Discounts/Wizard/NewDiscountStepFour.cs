/*
 * Renders one wizard step where the user can attach the discount to an existing sales-discount
 * campaign, picked from a Syncfusion drop-down, or type the name of a new one into the shared
 * wizard model. OnInitializedAsync requests an access token, adds it to the shared HeaderData
 * dictionary as a bearer header, and builds the campaign URL from the BasePath setting.
 * BuildRenderTree hands both to an SfDataManager that queries the endpoint through the OData v4
 * adaptor. Because initialization awaits the token, the first render can run with an empty URL and
 * no header; ComponentBase renders again once OnInitializedAsync completes. Choosing, clearing and
 * typing all write straight into Model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using B2BAdmin.Models;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;


namespace B2BAdmin50.Components.Discounts.Wizard
{
    public class NewDiscountStepFour:ComponentBase
    {
        /// <summary>
        /// Shared with the rest of the wizard; this step writes SelectedCampaignId and CampaignName
        /// into it.
        /// </summary>
        [Parameter] public CreateDiscountWizardModel Model { get; set; }
        [CascadingParameter] protected internal B2BAdmin50.Components.Wizard wizard { get; set; }
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private LocalState localState { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        /// <summary>
        /// Inline style of the new-campaign block. It starts hidden and only ShowNewCampaign
        /// changes it.
        /// </summary>
        private string ShowHideNewCampaignStyle = "display:none";
        private GuidNameModel[] discounts;
        private ODataV4Result odres;
        private string uriGetCampaigns = "";
        private string uriGetCampaignsQuery = "";
        private string jsonData;
        private string tokenString = "";
        /// <summary>
        /// Sent with every drop-down request: it limits the fields to uid and name, which match the
        /// Value and Text field settings below, and asks the server for a total count.
        /// </summary>
        public Query Query = new Query().Select(new List<string>() { "uid", "name" }).RequiresCount();
        /// <summary>
        /// Filled once in OnInitializedAsync and passed to the data manager by reference, so it
        /// holds the Authorization header once the token has arrived.
        /// </summary>
        private IDictionary<string, string> HeaderData = new Dictionary<string, string>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed per source position so the renderer can diff
            // successive renders; they must stay unique and must not depend on runtime values.
            builder.OpenElement(0, "fieldset");
            builder.AddAttribute(1, "id", "steps-uid-0-p-3");
            builder.AddAttribute(2, "role", "tabpanel");
            builder.AddAttribute(3, "aria-labelledby", "steps-uid-0-h-3");
            builder.AddAttribute(4, "class", "body");
            builder.AddAttribute(5, "aria-hidden", "true");
            builder.AddMarkupContent(6, "<div class=\"row\"><label for=\"firstName3\">\n            Kampanje u koje treba dodati popuste\n            <a role=\"button\" data-toggle=\"tooltip\" data-placement=\"top\" title data-original-title=\"Pojavljuje se samo ukoliko je čekirano polje.\"><i class=\"bx bxs-info-circle\"></i></a></label>\n\n        <p>Kampanja u kojoj će se pojaviti definisani popust. Ova opcija se koristi ukoliko želite da u istoj listi, na istom linku, prikažete više različitih popusta i da pratite njihove performanse.</p></div>\n\n    ");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-md-6");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-group");

            // Lets the drop-down identify the bound model property, as it would with @bind-Value.
            Expression<Func<Guid>> campaignIdExpression = () => Model.SelectedCampaignId;
            RenderFragment campaignContent = content =>
            {
                // The data manager runs the remote queries for the drop-down, using the URL and
                // headers current at render time.
                content.OpenComponent<SfDataManager>(23);
                content.AddAttribute(24, "Url", uriGetCampaigns);
                content.AddAttribute(25, "Headers", HeaderData);
                content.AddAttribute(26, "Adaptor", Adaptors.ODataV4Adaptor);
                content.AddAttribute(27, "CrossDomain", true);
                content.CloseComponent();
                content.AddMarkupContent(28, "\n\n                    ");
                content.OpenComponent<DropDownListFieldSettings>(29);
                content.AddAttribute(30, "Text", "name");
                content.AddAttribute(31, "Value", "uid");
                content.CloseComponent();
            };

            builder.OpenComponent<SfDropDownList<Guid, GuidNameModel>>(13);
            builder.AddAttribute(14, "Query", Query);
            builder.AddAttribute(15, "FilterType", FilterType.StartsWith);
            builder.AddAttribute(16, "Placeholder", "Odaberite akciju");
            builder.AddAttribute(17, "Value", Model.SelectedCampaignId);
            // Writes each selection straight into the model, so a later wizard step sees it
            // without any extra copy.
            builder.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<Guid>(this, value => Model.SelectedCampaignId = value));
            builder.AddAttribute(19, "ValueExpression", campaignIdExpression);
            builder.AddAttribute(20, "Index", selectedCampaignIndex);
            // Two-way binds the selected index, so OnCampaignClear can reset it to -1.
            builder.AddAttribute(21, "IndexChanged", EventCallback.Factory.Create<int?>(this, value => selectedCampaignIndex = value));
            builder.AddAttribute(22, "ChildContent", campaignContent);
            // Stores the component instance for OnCampaignClear. It is only set after this render
            // has run.
            builder.AddComponentReferenceCapture(32, value => dropdownCampaigns = (SfDropDownList<Guid, GuidNameModel>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(33, "\n\n                ");

            builder.OpenElement(34, "button");
            builder.AddAttribute(35, "class", "btn btn-primary btn-sm");
            builder.AddAttribute(36, "type", "button");
            // An EventCallback created with this as receiver re-renders this component after the
            // handler runs.
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCampaignClear));
            builder.AddMarkupContent(38, "\n                    Poništi\n                ");
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(39, "\n\n            <br>");
            builder.CloseElement();
            builder.AddMarkupContent(40, "\n\n        <div class=\"col-md-2\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(41, "\n\n\n    ");

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "row");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "col-md-6");
            builder.OpenElement(46, "button");
            builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowNewCampaign));
            builder.AddAttribute(48, "class", "btn btn-primary btn-sm");
            builder.AddContent(49, "Dodaj novu kampanju");
            builder.CloseElement();
            builder.AddMarkupContent(50, "\n\n            <br>\n            <br>");
            builder.CloseElement();
            builder.AddMarkupContent(51, "\n\n        <div class=\"col-md-12\"></div>");
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n\n    ");

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "row");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "col-md-6");
            // An empty string removes the display:none style, which shows the block.
            builder.AddAttribute(57, "style", ShowHideNewCampaignStyle);
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "form-group");
            builder.AddMarkupContent(60, "<label for=\"firstName3\">\n                    Naziv kampanje\n                    <a role=\"button\" data-toggle=\"tooltip\" data-placement=\"top\" title data-original-title=\"Naziv kampanje\"><i class=\"bx bxs-info-circle\"></i></a></label>\n                ");
            builder.OpenElement(61, "input");
            builder.AddAttribute(62, "type", "text");
            builder.AddAttribute(63, "class", "form-control required");
            builder.AddAttribute(64, "id", "firstName3");
            builder.AddAttribute(65, "name", "firstName");
            builder.AddAttribute(66, "placeholder", "Naziv kampanje");
            // BindConverter formats the current name, and CreateBinder writes the changed text
            // back on onchange, that is when the input loses focus, not on each keystroke.
            builder.AddAttribute(67, "value", BindConverter.FormatValue(Model.CampaignName));
            builder.AddAttribute(68, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Model.CampaignName = value, Model.CampaignName));
            // Tells the renderer that the onchange handler updates the value attribute, keeping
            // the diff in step with what the browser shows.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // If no token is available, HeaderData stays empty and the campaign requests go out
            // without an Authorization header.
            var tokenResult = await TokenProvider.RequestAccessToken();

            tokenString = string.Empty;

            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;

                // Add throws on a duplicate key. OnInitializedAsync runs once per component
                // instance, so only one header is ever added.
                HeaderData.Add("Authorization", "bearer " + tokenString);
            }

        
            // The path is appended directly, so BasePath needs its trailing slash: a value ending
            // in "/" gives ".../api/salesdiscount".
            uriGetCampaigns = Configuration["BasePath"] + "api/salesdiscount";
            uriGetCampaignsQuery = Configuration["BasePath"] + "api/salesdiscount/?$select=uid,name";
            // This step never blocks the wizard, since choosing a campaign is optional.
            wizard.CanContinue = true;
        }

        private SfDropDownList<Guid, GuidNameModel> dropdownCampaigns { get; set; }
        private Guid selectedCampaignId;
        private int? selectedCampaignIndex;


        /// <summary>
        /// There is no matching handler that hides the block again.
        /// </summary>
        private void ShowNewCampaign()
        {
            ShowHideNewCampaignStyle = "";
        }

        /// <summary>
        /// Resets both the model and the control: Guid.Empty marks "no campaign", Clear empties the
        /// drop-down's displayed value, and -1 clears the bound index.
        /// </summary>
        private void OnCampaignClear()
        {
            Model.SelectedCampaignId = default(Guid);
            dropdownCampaigns.Clear();
            selectedCampaignIndex = -1;
        }

    }
}
