// Stand-in for Syncfusion.Blazor.Inputs' text box and numeric text box: plain input elements bound to Value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Inputs
{
    public enum FloatLabelType { Auto, Always }

    /// <summary>
    /// This class is empty here. Syncfusion's change arguments carry the new and previous values,
    /// so a ValueChange handler must read Value from the component instead.
    /// </summary>
    public class ChangeEventArgs<T> { }

    public class SfTextBox : ComponentBase
    {
        [Parameter] public string Value { get; set; }
        [Parameter] public EventCallback<string> ValueChanged { get; set; }
        [Parameter] public Expression<Func<string>> ValueExpression { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public bool Multiline { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public Dictionary<string, object> HtmlAttributes { get; set; }
        [CascadingParameter] private EditContext EditContext { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, Multiline ? "textarea" : "input");
            builder.AddMultipleAttributes(1, HtmlAttributes);
            builder.AddAttribute(2, "class", "e-input");
            builder.AddAttribute(3, "placeholder", Placeholder);
            builder.AddAttribute(4, "disabled", !Enabled);
            builder.AddAttribute(5, "value", Value);
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, async e =>
            {
                Value = e.Value as string;
                await ValueChanged.InvokeAsync(Value);
                DropDowns.Values.Notify(EditContext, ValueExpression);
            }));
            builder.CloseElement();
        }
    }

    public class NumericTextBoxEvents<TValue> : ComponentBase
    {
        [CascadingParameter] private SfNumericTextBox<TValue> Owner { get; set; }
        [Parameter] public EventCallback<ChangeEventArgs<TValue>> ValueChange { get; set; }
        protected override void OnInitialized() { if (Owner != null) Owner.Events = this; }
    }

    public class SfNumericTextBox<TValue> : ComponentBase
    {
        [Parameter] public TValue Value { get; set; }
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
        [Parameter] public int? Decimals { get; set; }
        /// <summary>
        /// Format and ShowSpinButton are never read. The value shows unformatted in a browser
        /// number input, unlike Syncfusion, which formats it, for example as currency with "c2".
        /// </summary>
        [Parameter] public string Format { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public bool ShowSpinButton { get; set; } = true;
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [CascadingParameter] private EditContext EditContext { get; set; }
        internal NumericTextBoxEvents<TValue> Events;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfNumericTextBox<TValue>>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "input");
            builder.AddAttribute(5, "type", "number");
            builder.AddAttribute(6, "class", "e-input e-numerictextbox");
            builder.AddAttribute(7, "step", Decimals == 0 ? "1" : "any");
            builder.AddAttribute(8, "placeholder", Placeholder);
            builder.AddAttribute(9, "disabled", !Enabled);
            builder.AddAttribute(10, "value", Convert.ToString(Value, CultureInfo.InvariantCulture));
            builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Changed(e.Value as string)));
            builder.CloseElement();
        }

        private async Task Changed(string text)
        {
            object number = null;
            if (decimal.TryParse(text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                number = Decimals is int places ? Math.Round(d, places) : d;
            Value = DropDowns.Values.To<TValue>(number);
            await ValueChanged.InvokeAsync(Value);
            DropDowns.Values.Notify(EditContext, ValueExpression);
            if (Events != null) await Events.ValueChange.InvokeAsync(new ChangeEventArgs<TValue>());
        }
    }
}
