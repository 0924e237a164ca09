/*
 * One step of a Wizard. Each step registers itself with the cascading Wizard parent when it
 * initializes. It renders its ChildContent only while it is the parent's ActiveStep, wrapped in a
 * div whose id is step- plus its position.
 */
namespace B2BAdmin50.Components
{
    #region using

    using B2BAdmin50.Models;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using Microsoft.JSInterop;
    using Newtonsoft.Json;
    #endregion


    public class WizardStep : ComponentBase
    {
        [CascadingParameter]
        protected internal Wizard Parent { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public string Name { get; set; }

        protected override void OnInitialized()
        {
            // Requires an enclosing Wizard that cascades itself; otherwise Parent is null and this
            // throws.
            Parent.AddStep(this);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Parent.ActiveStep == this)
            {
                __builder.OpenElement(0, "div");
                // Adds one to what StepsIndex returns, so an index of 2 gives the id step-3.
                __builder.AddAttribute(1, "id", "step-" + (Parent.StepsIndex(this) + 1));
                __builder.AddContent(2, ChildContent);
                __builder.CloseElement();
            }

        }
        [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }
    }
}
