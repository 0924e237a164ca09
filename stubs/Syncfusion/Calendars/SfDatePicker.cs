// Stand-in for Syncfusion.Blazor.Calendars' date picker: an input of type date bound to a DateTime or DateTime? Value.
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Calendars
{
    public class ChangedEventArgs<T>
    {
        public T Value { get; set; }
    }

    public class DatePickerEvents<TValue> : ComponentBase
    {
        [CascadingParameter] private SfDatePicker<TValue> Owner { get; set; }
        [Parameter] public EventCallback<ChangedEventArgs<TValue>> ValueChange { get; set; }
        protected override void OnInitialized() { if (Owner != null) Owner.Events = this; }
    }

    public class SfDatePicker<TValue> : ComponentBase
    {
        [Parameter] public TValue Value { get; set; }
        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public RenderFragment ChildContent { get; set; }
        [CascadingParameter] private EditContext EditContext { get; set; }
        internal DatePickerEvents<TValue> Events;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfDatePicker<TValue>>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "input");
            builder.AddAttribute(5, "type", "date");
            builder.AddAttribute(6, "class", "e-input e-datepicker");
            builder.AddAttribute(7, "placeholder", Placeholder);
            builder.AddAttribute(8, "disabled", !Enabled);
            // A native date input is used, so the shown format is the browser's and the value is
            // always yyyy-MM-dd; the real picker is a text box with a calendar popup that follows
            // its Format parameter.
            builder.AddAttribute(9, "value", Value is DateTime d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "");
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Changed(e.Value as string)));
            builder.CloseElement();
        }

        private async Task Changed(string text)
        {
            Value = DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? (TValue)(object)d : default;
            await ValueChanged.InvokeAsync(Value);
            DropDowns.Values.Notify(EditContext, ValueExpression);
            if (Events != null) await Events.ValueChange.InvokeAsync(new ChangedEventArgs<TValue> { Value = Value });
        }
    }
}
