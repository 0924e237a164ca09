/*
 * Hand-built Blazor component that walks an administrator through a vertical wizard for sales
 * lists. In step 1 the user picks an action. In step 2 they either choose an existing list or name
 * a new one. Step 3 shows the panel for that action: rename, empty or delete confirmation, or
 * product picking for a new list. The ShowStep methods set the Step flags and CurrentStep
 * together, and BuildRenderTree reads them to hide panels and mark tabs; rename and create pass
 * their HTTP response to showNotification, which shows a toast and resets the wizard through
 * CancelEdit.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Primitives;
using Syncfusion.Blazor.Notifications;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    /// <summary>
    /// Builds its markup in code by overriding BuildRenderTree, so every element and attribute
    /// carries an explicit sequence number that the renderer uses to diff one render against the
    /// next.
    /// </summary>
    public class PowerEditorSalesList : ComponentBase
    {
        /// <summary>
        /// Member names matter beyond the code: RenderActionSelection lists every member as an
        /// option and builds each option's localization key from the name, and OnChangeAction
        /// parses the chosen option back with Enum.Parse.
        /// </summary>
        public enum enAction
        {
            None = 0,
            CreateNew = 1,
            ChangeName = 2,
            Empty = 3,
            Delete = 4,
            ChangeSalesItems = 5
        }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Indexer results are cast to string before rendering, which yields the localized value
        /// for the key.
        /// </summary>
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        /// <summary>
        /// Supplies the "BasePath" value that prefixes every API address built by the HTTP methods.
        /// </summary>
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Raised with true through FinishAdministrationSalesLists when the close icon in the card
        /// header is clicked.
        /// </summary>
        [Parameter]
        public EventCallback<bool> FinishAdministration { get; set; }

        /// <summary>
        /// A list chosen by the parent; OnInitializedAsync copies it into SalesListUid so that the
        /// list-selection step is skipped.
        /// </summary>
        [Parameter]
        public Guid? ListUid { get; set; }

        /// <summary>
        /// Item objects passed to ProductSelector; OnItemAdded and OnItemRemoved keep it in step
        /// with the uids in NewSalesList.SalesItemUids, with no duplicate uids in either.
        /// </summary>
        private ObservableCollection<SalesItem> SalesItems = new ObservableCollection<SalesItem>();

        private ProductSelector productSelector;

        /// <summary>
        /// Assigned by the component reference capture at the end of BuildRenderTree, so it only
        /// refers to the toast after the first render.
        /// </summary>
        private SfToast ToastObj;
        private string ToastContent { get; set; } = "";

        /// <summary>
        /// A false flag means that step's panels are rendered visible; the ShowStep methods leave
        /// exactly one flag false.
        /// </summary>
        public bool Step1 = false;
        public bool Step2 = true;
        public bool Step3 = true;
        public bool Step4 = true;

        /// <summary>
        /// Drives the tab CSS classes: the current tab gets "current" and earlier tabs get "done".
        /// </summary>
        public int CurrentStep = 1;

        /// <summary>
        /// Null until the user picks an action; while null, only the first tab is drawn.
        /// </summary>
        public enAction? SelectedAction;
        public bool SelectActionShow = true;


        /// <summary>
        /// Replaced by a fresh instance with an empty uid list each time CreateNew is chosen, so
        /// items from an earlier attempt are dropped.
        /// </summary>
        public CommandCreateSalesList NewSalesList = new CommandCreateSalesList();
        /// <summary>
        /// Guid.Empty means no list has been chosen yet; OnChangeAction checks this to decide
        /// between step 2 and step 3.
        /// </summary>
        public Guid SalesListUid = Guid.Empty;
        public string NewListName = "";


        /// <summary>
        /// Write-only: assigning any value raises FinishAdministration with that value and blocks
        /// until the callback's task completes.
        /// </summary>
        public bool FinishAdministrationSalesLists
        {
            set
            {
                FinishAdministration.InvokeAsync(value).Wait();
            }
        }


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Chooses both the tab labels and which step 2 and step 3 panels are left visible.
            bool isCreateNew = SelectedAction == enAction.CreateNew;

            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "id", "vertical-wizard");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-header");
            builder.OpenElement(6, "h4");
            builder.AddAttribute(7, "class", "card-title");
            builder.AddContent(8, (string)Local["POWEREDITOR_SALESLIST_Title"]);
            builder.CloseElement();
            builder.AddMarkupContent(9, " ");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "heading-elements");
            builder.OpenElement(12, "ul");
            builder.AddAttribute(13, "class", "list-inline mb-0");
            builder.OpenElement(14, "li");
            builder.OpenElement(15, "a");
            builder.AddAttribute(16, "data-action", "close");
            // The close icon calls Exit, which ends administration through the
            // FinishAdministration callback.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Exit));
            builder.AddMarkupContent(18, "<i class=\"bx bx-x\"></i>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(19, " ");

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "card-content");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "card-body");
            builder.OpenElement(24, "form");
            builder.AddAttribute(25, "action", "#");
            builder.AddAttribute(26, "class", "wizard-vertical wizard clearfix vertical");
            builder.AddAttribute(27, "role", "application");
            builder.AddAttribute(28, "id", "steps-uid-2");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "steps clearfix");
            builder.OpenElement(31, "ul");
            builder.AddAttribute(32, "role", "tablist");

            // The first tab shows "first current" on step 1 and "first done" on any later step.
            RenderStepTab(builder, 33, "first " + (CurrentStep == 1 ? "current" : "done"), 1, Local["POWEREDITOR_SALESLIST_Step1"], null);

            // Example: on step 3 the second tab gets "done" and the third gets "current"; on step
            // 1 both get an empty class. The third tab never receives "done".
            string secondTabClass = CurrentStep == 2 ? "current" : CurrentStep > 2 ? "done" : "";
            string thirdTabClass = CurrentStep == 3 ? "current" : "";

            // Each branch uses its own sequence numbers (34–36 and 37–39), so switching actions
            // makes the renderer replace the tabs instead of patching them.
            if (isCreateNew)
            {
                RenderStepTab(builder, 34, secondTabClass, 2, "Napravi novu listu", null);
                builder.AddMarkupContent(35, " ");
                // The only tab with a click handler; clicking it jumps to step 3 through
                // ShowStep3.
                RenderStepTab(builder, 36, thirdTabClass, 3, "Dodaj proizvode u listu", ShowStep3);
            }
            else if (SelectedAction.HasValue)
            {
                RenderStepTab(builder, 37, secondTabClass, 2, Local["POWEREDITOR_SALESLIST_Step2b"], null);
                builder.AddMarkupContent(38, " ");
                RenderStepTab(builder, 39, thirdTabClass, 3, Local["POWEREDITOR_SALESLIST_Step3b"], null);
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(40, " ");

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "content clearfix");

            // The action picker is hidden whenever Step1 is true, that is, on every step but the
            // first.
            RenderPanel(builder, 43, "pt-0 body current", 0, "false", Step1, RenderActionSelection);

            // The step 2 panels are only emitted while Step2 is false. The hidden argument then
            // picks between them: the list picker for every action except CreateNew, and the name
            // form only for CreateNew.
            if (!Step2)
            {
                RenderPanel(builder, 44, "pt-0 body", 1, "true", isCreateNew, RenderSalesListSelection);
                RenderPanel(builder, 45, "pt-0 body", 2, "true", !isCreateNew, RenderNewListName);
            }

            // At most one of these four panels is visible, based on SelectedAction. With Delete,
            // only the delete confirmation is shown. With CreateNew, only the product selector is
            // shown.
            if (!Step3)
            {
                RenderPanel(builder, 46, "pt-0 body", 2, "true", SelectedAction != enAction.ChangeName, RenderRenameList);
                RenderPanel(builder, 47, "pt-0 body", 2, "true", SelectedAction != enAction.Empty, RenderEmptyList);
                RenderPanel(builder, 48, "pt-0 body", 2, "true", SelectedAction != enAction.Delete, RenderDeleteList);
                RenderPanel(builder, 49, "pt-0 body", 2, "true", !isCreateNew, RenderProductSelection);
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(50, " ");

            // The toast is always part of the tree; showNotification sets ToastContent and calls
            // Show to display it for 5000 ms in the top right corner.
            builder.OpenComponent<SfToast>(51);
            builder.AddAttribute(52, "Title", (string)Local["TOAST_Title"]);
            builder.AddAttribute(53, "Timeout", 5000);
            builder.AddAttribute(54, "Content", ToastContent);
            builder.AddAttribute(55, "CssClass", "e-toast-success");
            builder.AddAttribute(56, "ChildContent", (RenderFragment)(positionBuilder =>
            {
                positionBuilder.OpenComponent<ToastPosition>(0);
                positionBuilder.AddAttribute(1, "X", "Right");
                positionBuilder.AddAttribute(2, "Y", "Top");
                positionBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(57, value => ToastObj = (SfToast)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the tab in a region, so its inner sequence numbers start at 0 independently of the
        /// caller; each call site passes a distinct outer sequence.
        /// </summary>
        private void RenderStepTab(RenderTreeBuilder builder, int sequence, string cssClass, int stepNumber, string title, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.AddAttribute(1, "role", "tab");
            builder.AddAttribute(2, "aria-disabled", "false");
            builder.AddAttribute(3, "class", cssClass);
            // Only the first tab is marked aria-selected and carries the "current step" audible
            // label, whatever the current step is.
            if (stepNumber == 1)
            {
                builder.AddAttribute(4, "aria-selected", "true");
            }
            builder.OpenElement(5, "a");
            // Ids are zero-based: step 2 produces "steps-uid-2-t-1", matching the panel id
            // "steps-uid-2-p-1".
            builder.AddAttribute(6, "id", "steps-uid-2-t-" + (stepNumber - 1));
            builder.AddAttribute(7, "aria-controls", "steps-uid-2-p-" + (stepNumber - 1));
            // When onClick is null, no handler attribute is added and clicking the tab does
            // nothing.
            if (onClick != null)
            {
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            }
            if (stepNumber == 1)
            {
                builder.AddMarkupContent(9, "<span class=\"current-info audible\">current step: </span>");
            }
            builder.AddMarkupContent(10, "<span class=\"number\">" + stepNumber + ".</span> ");
            builder.AddMarkupContent(11, "<span class=\"fonticon-wrap mr-1\"><i class=\"bx bxl-slack-old\"></i></span> ");
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "icon-title");
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "class", "d-block");
            builder.AddContent(16, title);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits one wizard panel inside a region; the content fragment is rendered even while the
        /// panel is hidden.
        /// </summary>
        private void RenderPanel(RenderTreeBuilder builder, int sequence, string cssClass, int panelIndex, string ariaHidden, bool hidden, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            builder.AddAttribute(2, "id", "steps-uid-2-p-" + panelIndex);
            builder.AddAttribute(3, "role", "tabpanel");
            builder.AddAttribute(4, "aria-labelledby", "steps-uid-2-h-" + panelIndex);
            builder.AddAttribute(5, "aria-hidden", ariaHidden);
            // Blazor renders a true boolean attribute as a bare hidden attribute and leaves it out
            // entirely when false, so only false makes the panel visible.
            builder.AddAttribute(6, "hidden", hidden);
            builder.AddContent(7, content);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Every action form ends with this pair: the confirm button runs onConfirm, and the cancel
        /// button always runs CancelEdit, which returns to step 1.
        /// </summary>
        private void RenderFormActions(RenderTreeBuilder builder, int sequence, string confirmKey, EventCallback<MouseEventArgs> onConfirm)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-actions d-flex justify-content-end");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "btn btn-primary mr-1");
            builder.AddAttribute(4, "onclick", onConfirm);
            builder.AddContent(5, (string)Local[confirmKey]);
            builder.CloseElement();
            builder.AddMarkupContent(6, " ");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "btn btn-light-primary");
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelEdit));
            builder.AddContent(10, (string)Local["POWEREDITOR_SALESLIST_btnCancel"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Two-way binding written out by hand: the current value is formatted into the input, and
        /// each change event pushes the new string through setValue.
        /// </summary>
        private void RenderNameInput(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "text");
            builder.AddAttribute(2, "id", "feedback1");
            builder.AddAttribute(3, "class", "form-control");
            builder.AddAttribute(4, "placeholder", "Name");
            builder.AddAttribute(5, "name", "name");
            builder.AddAttribute(6, "value", BindConverter.FormatValue(value));
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, setValue, value));
            // Tells the renderer that the onchange handler updates "value", so the diff keeps the
            // DOM value and the field in sync after the user types.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderActionSelection(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h6");
            builder.AddAttribute(1, "class", "pb-50");
            builder.AddContent(2, (string)Local["POWEREDITOR_SALESLIST_Step1_Title"]);
            builder.CloseElement();
            builder.AddMarkupContent(3, " ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-sm-12");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "form-group");
            builder.OpenElement(10, "select");
            builder.AddAttribute(11, "class", "form-control");
            builder.AddAttribute(12, "id", "step01");
            builder.AddAttribute(13, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeAction));
            // Selects the option that matches the current action; while SelectedAction is null, no
            // value is set.
            builder.AddAttribute(14, "value", (object)SelectedAction);
            // Every option reuses sequence numbers 15–17; repeating a sequence inside a loop is
            // allowed and is diffed by position.
            foreach (enAction action in Enum.GetValues(typeof(enAction)))
            {
                builder.OpenElement(15, "option");
                builder.AddAttribute(16, "value", (object)action);
                // Example: Delete produces the key "POWEREDITOR_SALESLIST_enAction_Delete".
                builder.AddContent(17, (string)Local["POWEREDITOR_SALESLIST_enAction_" + action]);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderSalesListSelection(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h6");
            builder.AddAttribute(1, "class", "py-50");
            builder.AddContent(2, (string)Local["POWEREDITOR_SALESLIST_SelectSaleslList_Title"]);
            builder.CloseElement();
            builder.AddMarkupContent(3, " ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            builder.OpenComponent<B2BAdmin50.Components.SalesItems.SalesListList>(6);
            // The SalesListList child reports the picked list's uid back through ChangedSalesList,
            // which moves the wizard to step 3.
            builder.AddAttribute(7, "OnSelectSalesList", EventCallback.Factory.Create<Guid>(this, ChangedSalesList));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderNewListName(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h6 class=\"py-50\">Pravljenje nove liste proizvoda</h6> ");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "form");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "form-body");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "form-group");
            builder.AddMarkupContent(7, "<label for=\"feedback1\" class=\"sr-only\">Unesite naziv liste proizvoda</label> ");
            // Binds straight to NewSalesList.SalesListName, which CreateSalesList later sends as
            // part of the command.
            RenderNameInput(builder, 8, NewSalesList.SalesListName, value => NewSalesList.SalesListName = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(9, " ");
            // Saving the name makes no request; it only advances to step 3, where products are
            // picked and the list is actually created.
            RenderFormActions(builder, 10, "POWEREDITOR_SALESLIST_btnSave", EventCallback.Factory.Create<MouseEventArgs>(this, ShowStep3));
            builder.CloseElement();
        }

        private void RenderRenameList(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h6");
            builder.AddAttribute(1, "class", "py-50");
            builder.AddContent(2, (string)Local["POWEREDITOR_SALESLIST_enAction_ChangeName_Title"]);
            builder.CloseElement();
            builder.AddMarkupContent(3, " ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "form");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "form-body");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "form-group");
            builder.OpenElement(10, "label");
            builder.AddAttribute(11, "for", "feedback1");
            builder.AddAttribute(12, "class", "sr-only");
            builder.AddContent(13, (string)Local["POWEREDITOR_SALESLIST_enAction_ChangeName_Text"]);
            builder.CloseElement();
            builder.AddMarkupContent(14, " ");
            // Binds to NewListName, which is separate from the new-list name, so renaming and
            // creating do not share input state.
            RenderNameInput(builder, 15, NewListName, value => NewListName = value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(16, " ");
            // Submits the rename for the list held in SalesListUid.
            RenderFormActions(builder, 17, "POWEREDITOR_SALESLIST_btnSubmit", EventCallback.Factory.Create<MouseEventArgs>(this, UpdateSalesListName));
            builder.CloseElement();
        }

        private void RenderEmptyList(RenderTreeBuilder builder)
        {
            RenderConfirmation(builder, "POWEREDITOR_SALESLIST_enAction_Empty_Title", "POWEREDITOR_SALESLIST_enAction_Empty_Text", EmptySalesList);
        }

        private void RenderDeleteList(RenderTreeBuilder builder)
        {
            RenderConfirmation(builder, "POWEREDITOR_SALESLIST_enAction_Delete_Title", "POWEREDITOR_SALESLIST_enAction_Delete_Text", DeleteSalesList);
        }

        /// <summary>
        /// Shared layout for the empty and delete steps: a localized title, a localized
        /// explanation, and confirm and cancel buttons. onConfirm runs the matching HTTP call.
        /// </summary>
        private void RenderConfirmation(RenderTreeBuilder builder, string titleKey, string textKey, Func<Task> onConfirm)
        {
            builder.OpenElement(0, "h6");
            builder.AddAttribute(1, "class", "py-50");
            builder.AddContent(2, (string)Local[titleKey]);
            builder.CloseElement();
            builder.AddMarkupContent(3, " ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "form");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "form-body");
            builder.AddContent(8, (string)Local[textKey]);
            builder.CloseElement();
            builder.AddMarkupContent(9, " ");
            RenderFormActions(builder, 10, "POWEREDITOR_SALESLIST_btnSubmit", EventCallback.Factory.Create<MouseEventArgs>(this, onConfirm));
            builder.CloseElement();
        }

        private void RenderProductSelection(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h6 class=\"py-50\">Pravljenje nove liste proizvoda</h6> ");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "form");
            builder.OpenComponent<ProductSelector>(3);
            // Passes the same collection instance the add and remove handlers update, so the
            // selector sees the current picks.
            builder.AddAttribute(4, "salesItems", SalesItems);
            builder.AddAttribute(5, "ItemAdded", EventCallback.Factory.Create<SalesItem>(this, OnItemAdded));
            builder.AddAttribute(6, "ItemRemoved", EventCallback.Factory.Create<SalesItem>(this, OnItemRemoved));
            builder.AddComponentReferenceCapture(7, value => productSelector = (ProductSelector)value);
            builder.CloseComponent();
            builder.AddMarkupContent(8, " ");
            // The request goes out only on this save; adding or removing items just edits the
            // local command.
            RenderFormActions(builder, 9, "POWEREDITOR_SALESLIST_btnSave", EventCallback.Factory.Create<MouseEventArgs>(this, CreateSalesList));
            builder.CloseElement();
        }


        /// <summary>
        /// Called by ProductSelector when an item is picked; writes the item's uid to the console
        /// before recording it.
        /// </summary>
        private void OnItemAdded(SalesItem item)
        {
            Console.WriteLine(item.uid.ToString());

            // The uid check keeps both collections free of duplicates, so picking the same item
            // twice has no further effect.
            if (!NewSalesList.SalesItemUids.Any(ex => ex == item.uid))
            {
                NewSalesList.SalesItemUids.Add(item.uid);
            }

            if (!SalesItems.Any(x => x.uid == item.uid))
            {
                this.SalesItems.Add(item);
            }
        }

        /// <summary>
        /// Reverses OnItemAdded; each removal is skipped when the uid is not present, so removing
        /// an item that was never added does nothing.
        /// </summary>
        private void OnItemRemoved(SalesItem item)
        {
            if (NewSalesList.SalesItemUids.Any(ex => ex == item.uid))
            {
                NewSalesList.SalesItemUids.Remove(item.uid);
            }

            if (SalesItems.Any(x => x.uid == item.uid))
            {
                this.SalesItems.Remove(item);
            }

        }



        /// <summary>
        /// Each ShowStep method sets all four flags and CurrentStep together, and the four must
        /// stay consistent for the tabs and panels to agree.
        /// </summary>
        private void ShowStep1()
        {
            Step1 = false;
            Step2 = true;
            Step3 = true;
            Step4 = true;

            CurrentStep = 1;
        }


        private void ShowStep2()
        {
            Step1 = true;
            Step2 = false;
            Step3 = true;
            Step4 = true;

            CurrentStep = 2;
        }

        private void ShowStep3()
        {
            Step1 = true;
            Step2 = true;
            Step3 = false;
            Step4 = true;

            CurrentStep = 3;
        }

        /// <summary>
        /// Sets CurrentStep to 4, which makes the second tab "done" and leaves the third tab
        /// without a class.
        /// </summary>
        private void ShowStep4()
        {
            Step1 = true;
            Step2 = true;
            Step3 = true;
            Step4 = false;

            CurrentStep = 4;
        }


        /// <summary>
        /// Only copies the parent's list uid; nothing is loaded here.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            if(ListUid.HasValue)
            {
                SalesListUid = ListUid.Value;
            }

        }

        //Step2
        public void ChangedSalesList(Guid ListUid)
        {
            // Stores the picked list so the later rename, empty and delete requests target it.
            SalesListUid = ListUid;
            StateHasChanged();
            ShowStep3();
        }


        //Step1
        private void OnChangeAction(ChangeEventArgs e)
        {

            // Reads the select's new value as text; an empty value leaves the action and the step
            // unchanged.
            if (!String.IsNullOrEmpty(e.Value.ToString()))
            {
                // Enum.Parse accepts either a member name or its numeric text, so "Delete" and "4"
                // both give enAction.Delete.
                SelectedAction = (enAction)Enum.Parse(typeof(enAction), e.Value.ToString());
                if (SelectedAction == enAction.CreateNew)
                {
                    NewSalesList = new CommandCreateSalesList();
                    NewSalesList.SalesItemUids = new List<Guid>();
                }

                // A list already known, from ListUid or an earlier pick, skips the list-selection
                // step. Example: with ListUid set, choosing ChangeName goes straight to the rename
                // form.
                if(SalesListUid != Guid.Empty)
                {
                    ShowStep3();
                }
                else
                {
                    ShowStep2();
                }

            }
        }



        private async Task UpdateSalesListName()
        {
            // BasePath is joined to the route by plain concatenation, so it must end in a slash
            // for the address to be valid.
            var Result = await this.Http.PostAsJsonAsync(Configuration["BasePath"] + "api/RenameSalesList", new CommandUpdateSalesListName(){ SalesListUid = this.SalesListUid , SalesListName = NewListName});

            // Success or failure, showNotification resets the wizard to step 1 afterwards.
            showNotification(Result, this.Local["POWEREDITOR_SALESLIST_Result_UpdateSalesListName"]);
        }
        private async Task DeleteSalesList()
        {
            // Sends a DELETE with the list uid in the path, written in the default hyphenated Guid
            // format.
            var Result = await this.Http.DeleteAsync(Configuration["BasePath"] + "api/DeleteSalesList/" + SalesListUid.ToString());
        }
        //Brisati svaku stavku vezanu za listu proizvoda komandom
        private async Task EmptySalesList()
        {
            var Result = await this.Http.DeleteAsync(Configuration["BasePath"] + "api/EmptySalesList/" + SalesListUid.ToString());
        }
        //Napraviti listu i pozvati prikaz
        private async Task CreateSalesList()
        {
            // Sends the whole command, including the name and the picked item uids, as JSON in a
            // PUT request.
            var Result = await this.Http.PutAsJsonAsync(Configuration["BasePath"] + "api/CreateSalesList", NewSalesList);
            showNotification(Result, "Lista proizvoda uspesno napravljena");
        }



        /// <summary>
        /// Returns to step 1 and clears both the chosen action and the chosen list, so the next
        /// action starts from list selection again.
        /// </summary>
        private async Task CancelEdit()
        {
            ShowStep1();
            SelectedAction = enAction.None;
            SalesListUid = Guid.Empty;
        }

        /// <summary>
        /// The property setter blocks on the parent's FinishAdministration callback before
        /// returning.
        /// </summary>
        private void Exit()
        {
            FinishAdministrationSalesLists = true;
        }


        /// <summary>
        /// Puts a message in the toast and resets the wizard; both branches end the same way and
        /// differ only in the message text.
        /// </summary>
        private void showNotification(HttpResponseMessage Result, string Message)
        {
            // Only status 200 counts as success; any other code, including other 2xx codes, shows
            // the localized failure message.
            if (Result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                this.ToastContent = Message;

                // Re-rendering first passes the new ToastContent to the toast as a parameter
                // before Show displays it.
                StateHasChanged();
                ToastObj.Show();

                // Called without awaiting its task; its body only sets fields, so the reset takes
                // effect before this method returns.
                this.CancelEdit();
            }
            else
            {
                // The same failure key is used for every operation that reports through this
                // method, not only renaming.
                this.ToastContent = this.Local["POWEREDITOR_SALESLIST_Result_UpdateSalesListName_404"];
                StateHasChanged();
                ToastObj.Show();

                this.CancelEdit();
            }

        }

    }
}
