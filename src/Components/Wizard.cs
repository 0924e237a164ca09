/*
 * Runs a multi-step form whose steps are added through AddStep, with list order being step order.
 * Child content receives this wizard as a fixed cascading value. Only ActiveStepIx moves: tabs
 * jump back to earlier steps and Back goes down one step. Next awaits OnNext before advancing, so
 * the parent can clear CanContinue to stay put, and on the last step the primary button raises
 * OnFinished instead.
 */
namespace B2BAdmin50.Components
{
    #region using

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Localization;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    #endregion

    /// <summary>
    /// Steps through its WizardSteps one at a time. Next moves on only while CanContinue holds;
    /// the last step's button raises OnFinished.
    /// </summary>
    public class Wizard : ComponentBase
    {
        [Parameter] public string Id { get; set; }
        [Parameter] public EventCallback OnFinished { get; set; }
        [Parameter] public EventCallback OnNext { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        /// <summary>
        /// The wizard never resets this; a parent that sets it false must set it true again before
        /// a later Next can advance.
        /// </summary>
        public bool CanContinue { get; set; } = true;
        /// <summary>
        /// False disables every tab and both action buttons at once.
        /// </summary>
        public bool TabsActive { get; set; } = true;
        public int ActiveStepIx { get; private set; }
        /// <summary>
        /// Null when the index is past the list, such as before any step has been added.
        /// </summary>
        public WizardStep ActiveStep => ActiveStepIx < Steps.Count ? Steps[ActiveStepIx] : null;

        private List<WizardStep> Steps { get; } = new List<WizardStep>();

        public void AddStep(WizardStep step)
        {
            Steps.Add(step);
            // Re-renders only on the first registration so the tab bar and buttons appear; steps
            // added later show at the next render that happens for another reason.
            if (Steps.Count == 1)
                StateHasChanged();
        }

        /// <summary>
        /// Returns -1 for a step that was never added.
        /// </summary>
        public int StepsIndex(WizardStep step) => Steps.IndexOf(step);

        public void GoToStart() => GoTo(0);

        private void GoTo(int index)
        {
            // There is no range check here; Next is wired only when a later step exists, so
            // advancing never passes the last index.
            ActiveStepIx = index;
            StateHasChanged();
        }

        private async Task Next()
        {
            await OnNext.InvokeAsync();
            if (CanContinue)
                GoTo(ActiveStepIx + 1);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "wizard");
            builder.OpenElement(3, "ul");
            builder.AddAttribute(4, "class", "nav nav-tabs");
            for (var i = 0; i < Steps.Count; i++)
            {
                // Copies the loop variable, since the lambdas would otherwise share i and all
                // navigate to Steps.Count.
                var index = i;
                builder.OpenElement(5, "li");
                builder.AddAttribute(6, "class", index == ActiveStepIx ? "nav-item active" : "nav-item");
                builder.OpenElement(7, "button");
                builder.AddAttribute(8, "type", "button");
                builder.AddAttribute(9, "class", "btn btn-link");
                // Tabs after the active one are disabled, so the user can only jump back; for
                // example, on step 3 of 5, tabs 4 and 5 are off.
                builder.AddAttribute(10, "disabled", !TabsActive || index > ActiveStepIx);
                builder.AddAttribute(11, "onclick", EventCallback.Factory.Create(this, () => GoTo(index)));
                builder.AddContent(12, $"{index + 1}. {Steps[index].Name}");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenComponent<CascadingValue<Wizard>>(13);
            builder.AddAttribute(14, "Value", this);
            builder.AddAttribute(15, "IsFixed", true);
            builder.AddAttribute(16, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "wizard-actions");
            if (ActiveStepIx > 0)
            {
                builder.OpenElement(19, "button");
                builder.AddAttribute(20, "type", "button");
                builder.AddAttribute(21, "class", "btn btn-secondary");
                builder.AddAttribute(22, "disabled", !TabsActive);
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create(this, () => GoTo(ActiveStepIx - 1)));
                builder.AddContent(24, Local["BTN_BACK"]);
                builder.CloseElement();
            }
            // With 3 steps, index 2 gives last; with no steps Count-1 is -1, so the save button
            // shows at once.
            var last = ActiveStepIx >= Steps.Count - 1;
            builder.OpenElement(25, "button");
            builder.AddAttribute(26, "type", "button");
            builder.AddAttribute(27, "class", "btn btn-primary");
            builder.AddAttribute(28, "disabled", !TabsActive);
            builder.AddAttribute(29, "onclick", last ? EventCallback.Factory.Create(this, () => OnFinished.InvokeAsync()) : EventCallback.Factory.Create(this, Next));
            builder.AddContent(30, last ? Local["BTN_SAVE"] : Local["BTN_NEXT"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
