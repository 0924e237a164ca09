/*
 * Hosts a five-step wizard for creating a discount, with every step bound to the same
 * CreateDiscountWizardModel instance. Whenever that model raises DataChanged, the whole model is
 * written to browser local storage, so an unfinished draft survives a reload. On the next visit, a
 * non-default stored draft opens a modal asking whether to continue it. Finishing the wizard posts
 * the model to the discount wizard API; on success it clears the stored draft, resets the model
 * and navigates to the discounts list. A spinner and the wizard's TabsActive flag bracket the
 * post, and a red line under the wizard shows any failure message.
 */
namespace B2BAdmin50.Pages
{
    using B2BAdmin50.Components;
    using B2BAdmin50.Components.Discounts.Wizard;

    using B2BAdmin.ViewModels;

    using Blazored.LocalStorage;

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;

    using Syncfusion.Blazor.Popups;
    using Syncfusion.Blazor.Spinner;

    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Helpers;
    using Localization;
    using Models;

    [Route("/newdiscount")]
    public class NewDiscount : BaseComponent
    {
        #region Fields

        #region Accessors

        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private ILocalStorageService localStore { get; set; }
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        #endregion Accessors

        /// <summary>
        /// Local storage key for the draft model: checked at start-up, written on every change, and
        /// removed on cancel or successful submit.
        /// </summary>
        private string storageKey = "DiscountWizard";
        /// <summary>
        /// A single instance shared by every step. It is updated in place with CopyFrom rather than
        /// replaced, because the DataChanged subscription made on first render is tied to this
        /// object and would not follow a new one.
        /// </summary>
        CreateDiscountWizardModel WizardModel = new CreateDiscountWizardModel();
        /// <summary>
        /// Drives the continue-draft modal; it is set to true only when a non-default draft is
        /// found in storage.
        /// </summary>
        private bool ContinueDialogVisible;
        /// <summary>
        /// Stays empty when no access token could be obtained, and is then sent as is with the
        /// final post.
        /// </summary>
        private string tokenString = "";
        private string uriPostWizardData;
        /// <summary>
        /// Captured by reference during rendering, so it is null until the first render completes.
        /// It is read only from wizard event handlers, which fire after that.
        /// </summary>
        private Wizard discountWizard;

        #endregion Fields

        #region Properties, Indexers

        /// <summary>
        /// Captured reference to the first step, used to validate it when the wizard leaves step
        /// index 0.
        /// </summary>
        private NewDiscountStepOne StepOne { get; set; }
        private string errorMessage { get; set; }

        private bool SpinnerVisible { get; set; }
        /// <summary>
        /// Visibility changes show only on the next render; the wizard callbacks are created with
        /// this component as receiver, which triggers that render.
        /// </summary>
        private void StartSpinner() => SpinnerVisible = true;
        private void StopSpinner() => SpinnerVisible = false;
        #endregion Properties, Indexers

        #region Methods

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<link href=\"assets/css/wizard.css\" rel=\"stylesheet\">");

            builder.OpenComponent<SfSpinner>(1);
            builder.AddAttribute(2, "Visible", SpinnerVisible);
            // Two-way binding: when the spinner itself reports a visibility change, the field is
            // updated so both stay in agreement.
            builder.AddAttribute(3, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => SpinnerVisible = value));
            builder.CloseComponent();

            builder.OpenComponent<SfDialog>(5);
            builder.AddAttribute(6, "Width", "300px");
            builder.AddAttribute(7, "IsModal", true);
            builder.AddAttribute(8, "Visible", ContinueDialogVisible);
            builder.AddAttribute(9, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ContinueDialogVisible = value));
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(11);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogTemplates>(13);
                dialog.AddAttribute(14, "Content", (RenderFragment)(content =>
                {
                    content.OpenElement(15, "p");
                    content.AddContent(16, Local["NewDiscount_Continue"].Value);
                    content.CloseElement();
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<DialogButtons>(18);
                dialog.AddAttribute(19, "ChildContent", (RenderFragment)(buttons =>
                {
                    // The first button restores the stored draft through OnDialogOK; the second
                    // discards it through OnDialogCancel.
                    buttons.OpenComponent<DialogButton>(20);
                    buttons.AddAttribute(21, "Content", "Da");
                    buttons.AddAttribute(22, "IsPrimary", true);
                    buttons.AddAttribute(23, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDialogOK));
                    buttons.CloseComponent();
                    buttons.AddMarkupContent(24, "\n");
                    buttons.OpenComponent<DialogButton>(25);
                    buttons.AddAttribute(26, "Content", "Ne");
                    buttons.AddAttribute(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDialogCancel));
                    buttons.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(29, "section");
            builder.AddAttribute(30, "id", "basic-datatable");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "row");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "col-12");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "card");

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "card-header");
            builder.OpenElement(39, "h4");
            builder.AddAttribute(40, "class", "card-title");
            builder.AddContent(41, Local["NewDiscount_NewDiscounts"].Value);
            builder.CloseElement();
            builder.OpenElement(43, "p");
            builder.AddAttribute(44, "class", "card-text");
            builder.AddContent(45, Local[""].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "card-content");
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "card-body card-dashboard");
            builder.AddMarkupContent(51, "<p class=\"card-text\"></p>");

            builder.OpenComponent<Wizard>(52);
            builder.AddAttribute(53, "Id", "NewDiscountWizard");
            // Both handlers run as event callbacks on this component, so it re-renders after them;
            // that is how spinner, tab, error and dialog changes become visible.
            builder.AddAttribute(54, "OnFinished", EventCallback.Factory.Create(this, WizardFinishedHandler));
            builder.AddAttribute(55, "OnNext", EventCallback.Factory.Create(this, WizardNextHandler));
            builder.AddAttribute(56, "ChildContent", (RenderFragment)(steps =>
            {
                steps.OpenComponent<WizardStep>(57);
                steps.AddAttribute(58, "Name", Local["NewDiscount_DiscountInfo"].Value);
                steps.AddAttribute(59, "ChildContent", (RenderFragment)(step =>
                {
                    step.OpenElement(60, "div");
                    step.AddAttribute(61, "class", "row");
                    step.OpenElement(62, "p");
                    step.AddContent(63, Local["NewDiscount_DefiningDiscount"].Value);
                    step.CloseElement();
                    step.CloseElement();
                    step.OpenComponent<NewDiscountStepOne>(65);
                    step.AddAttribute(66, "WizardModel", WizardModel);
                    // Keeps a reference to the step-one component so WizardNextHandler can call
                    // its Validate method.
                    step.AddComponentReferenceCapture(67, component => StepOne = (NewDiscountStepOne)component);
                    step.CloseComponent();
                }));
                steps.CloseComponent();

                steps.OpenComponent<WizardStep>(69);
                steps.AddAttribute(70, "Name", "Uslovi");
                steps.AddAttribute(71, "ChildContent", (RenderFragment)(step =>
                {
                    step.OpenElement(72, "div");
                    step.AddAttribute(73, "class", "row");
                    step.OpenElement(74, "p");
                    step.AddContent(75, Local["NewDiscount_DiscountTerms"].Value);
                    step.CloseElement();
                    step.CloseElement();
                    step.OpenComponent<NewDiscountStepTwo>(77);
                    step.AddAttribute(78, "Model", WizardModel);
                    step.CloseComponent();
                }));
                steps.CloseComponent();

                steps.OpenComponent<WizardStep>(80);
                steps.AddAttribute(81, "Name", Local["NewDiscount_Products"].Value);
                steps.AddAttribute(82, "ChildContent", (RenderFragment)(step =>
                {
                    step.OpenElement(83, "div");
                    step.AddAttribute(84, "class", "row");
                    step.OpenElement(85, "p");
                    step.AddContent(86, Local["NewDiscount_Products"].Value);
                    step.CloseElement();
                    step.CloseElement();
                    step.OpenComponent<NewDiscountStepThree>(88);
                    step.AddAttribute(89, "Model", WizardModel);
                    step.CloseComponent();
                }));
                steps.CloseComponent();

                steps.OpenComponent<WizardStep>(91);
                steps.AddAttribute(92, "Name", Local["NewDiscount_Campaign"].Value);
                steps.AddAttribute(93, "ChildContent", (RenderFragment)(step =>
                {
                    step.OpenElement(94, "div");
                    step.AddAttribute(95, "class", "row");
                    step.OpenElement(96, "p");
                    step.AddContent(97, Local["NewDiscount_Campaign"].Value);
                    step.CloseElement();
                    step.CloseElement();
                    step.OpenComponent<NewDiscountStepFour>(99);
                    step.AddAttribute(100, "Model", WizardModel);
                    step.CloseComponent();
                }));
                steps.CloseComponent();

                steps.OpenComponent<WizardStep>(102);
                steps.AddAttribute(103, "Name", Local["NewDiscount_Confirmation"].Value);
                steps.AddAttribute(104, "ChildContent", (RenderFragment)(step =>
                {
                    // Unlike the first four steps, the confirmation step has no intro paragraph.
                    step.OpenComponent<NewDiscountStepFive>(105);
                    step.AddAttribute(106, "Model", WizardModel);
                    step.CloseComponent();
                }));
                steps.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(107, component => discountWizard = (Wizard)component);
            builder.CloseComponent();

            builder.OpenElement(109, "div");
            builder.AddAttribute(110, "style", "color:red");
            // Null or empty shows nothing. A failed submit sets it; a cancelled draft or a
            // successful submit clears it.
            builder.AddContent(111, errorMessage);
            builder.CloseElement();

            // Closes, innermost first, the card body, card content, card, column, row and section
            // opened above.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Built once here from the configured BasePath, which must end with a slash for the
            // path to join correctly.
            uriPostWizardData = Configuration["BasePath"] + "api/discountwizardmanager";
            // The token is requested up front. If TryGetToken fails, the page still loads and
            // tokenString stays empty.
            var tokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;
            if (tokenResult.TryGetToken(out var token))
            {
                tokenString = token.Value;
            }
            // A stored draft equal to the defaults is deleted silently instead of prompting, so an
            // untouched earlier visit does not raise the dialog.
            if (await localStore.ContainKeyAsync(storageKey))
            {
                CreateDiscountWizardModel tempModel = await localStore.GetItemAsync<CreateDiscountWizardModel>(storageKey);
                if (tempModel.IsDefault())
                {
                    await localStore.RemoveItemAsync(storageKey);
                }
                else
                {
                    ContinueDialogVisible = true;
                }
            }
            await base.OnInitializedAsync();

            // Three-level breadcrumb in which only the middle entry links to a page; the outer two
            // use "#".
            BreadcrumbService.SetBreadcrumbPath(new()
            {
                new BreadcrumbPages() { Name = Local["NewDiscount_Sale"], Uri = "#" },
                new BreadcrumbPages() { Name = Local["NewDiscount_Discounts"], Uri = "/Discounts" },
                new BreadcrumbPages() { Name = Local["NewDiscount_NewDiscounts"], Uri = "#" },
            });
        }

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // OnAfterRenderAsync runs after every render, so subscribing only on the first one
                // avoids attaching the handler again, which would save the model several times per
                // change.
                WizardModel.DataChanged += OnDataChange;
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        void OnDataChange()
        {
            // Saves the whole model on each change. The returned task is not awaited, so the
            // handler returns before the write finishes.
            localStore.SetItemAsync(storageKey, WizardModel);
        }

        async Task OnDialogOK()
        {
            // Reads the draft back from storage and copies it into the existing model, keeping the
            // instance that the steps and the DataChanged handler already hold.
            var data = await localStore.GetItemAsync<CreateDiscountWizardModel>(storageKey);
            WizardModel.CopyFrom(data);
            ContinueDialogVisible = false;
        }

        void OnDialogCancel()
        {
            ContinueDialogVisible = false;
            // The removal is started without awaiting; the wizard carries on with the model's
            // default values.
            localStore.RemoveItemAsync(storageKey);
            errorMessage = "";
        }

        public async Task WizardNextHandler()
        {
            // Validation runs only when leaving the first step; the other steps advance with no
            // check from this page.
            if (discountWizard.ActiveStepIx == 0) StepOne.Validate();
        }

        public async Task WizardFinishedHandler()
        {
            // Tabs are switched off for the duration of the post and switched back on in both
            // outcomes, so the user cannot change step mid-submit.
            discountWizard.TabsActive = false;
            StartSpinner();
            // The third argument carries the token string obtained at initialisation, empty if
            // none was granted. The response is disposed when the block ends.
            using (var response = await Http.PostAsJsonAsync(uriPostWizardData, WizardModel, tokenString))
            {
                if (response.IsSuccessStatusCode)
                {
                    // On success the draft is deleted first. The model is then reset in place to a
                    // fresh default instance, so the steps and the change handler keep working
                    // with the same object.
                    await localStore.RemoveItemAsync(storageKey);
                    CreateDiscountWizardModel tempModel = new CreateDiscountWizardModel();
                    WizardModel.CopyFrom(tempModel);
                    discountWizard.GoToStart();
                    errorMessage = "";
                    StopSpinner();
                    discountWizard.TabsActive = true;
                    // A relative URI, resolved against the application's base address.
                    NavManager.NavigateTo("discounts");
                }
                else
                {
                    // Any non-success status shows the same localised message. The model and the
                    // stored draft are kept, so the user can retry the submit.
                    errorMessage = Local["DOCUMENT_TYPE_ERROR_MESSAGE"];
                    StopSpinner();
                    discountWizard.TabsActive = true;
                }
            }
        }
        #endregion Methods
    }
}
