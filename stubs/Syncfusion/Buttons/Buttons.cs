// Stand-in for Syncfusion.Blazor.Buttons: button, check box and switch as plain HTML.
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Buttons
{
    public enum Variant { Filled }

    /// <summary>
    /// Only OnClick and child content are taken here; the real SfButton also has Content, IconCss
    /// and Disabled parameters.
    /// </summary>
    public class SfButton : ComponentBase
    {
        [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "e-btn");
            builder.AddAttribute(3, "onclick", OnClick);
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }

    public class SfCheckBox<TChecked> : ComponentBase
    {
        [Parameter] public TChecked Checked { get; set; }
        [Parameter] public EventCallback<TChecked> CheckedChanged { get; set; }
        [Parameter] public Expression<Func<TChecked>> CheckedExpression { get; set; }
        [Parameter] public string Label { get; set; }
        [CascadingParameter] private EditContext EditContext { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", GetType().Name.StartsWith("SfSwitch") ? "e-switch-wrapper" : "e-checkbox-wrapper");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "type", "checkbox");
            builder.AddAttribute(4, "checked", Checked is true);
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, async e =>
            {
                // Only true or false is set here; the real SfCheckBox with EnableTriState can also
                // cycle to null.
                Checked = (TChecked)(object)(e.Value is true || e.Value as string == "true");
                await CheckedChanged.InvokeAsync(Checked);
                DropDowns.Values.Notify(EditContext, CheckedExpression);
            }));
            builder.CloseElement();
            builder.AddContent(6, Label);
            builder.CloseElement();
        }
    }

    public class SfSwitch<TChecked> : SfCheckBox<TChecked> { }
}
