/*
 * Parses a notification's JSON Content and renders its rows as a table. The rows are the root if
 * it is an array, otherwise the first array-valued property of the root object. Each object row
 * gives one cell per property value, in order, and any other row gives a single cell.
 */
namespace B2BAdmin50.Components.NotificationType
{
    #region using

    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using System.Linq;
    using System.Text.Json;
    #endregion

    /// <summary>
    /// Shows the result of a bulk import that a notification carries as JSON: each entry of its
    /// list as a table row.
    /// </summary>
    public class NotificationBulkImageResult : ComponentBase
    {
        [Parameter] public string Content { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Content must be valid JSON whose root is an array or an object; otherwise Parse or
            // EnumerateObject throws. Elements stay usable only while the document is alive, so
            // nothing read from it may be kept past this method.
            using var document = JsonDocument.Parse(Content);
            var root = document.RootElement;
            var rows = root.ValueKind == JsonValueKind.Array ? root
                : root.EnumerateObject().Select(p => p.Value).FirstOrDefault(v => v.ValueKind == JsonValueKind.Array);
            // With no array property, FirstOrDefault yields a default element of kind Undefined,
            // so the raw text is shown instead.
            if (rows.ValueKind != JsonValueKind.Array)
            {
                builder.AddContent(0, Content);
                return;
            }
            builder.OpenElement(1, "table");
            builder.AddAttribute(2, "class", "table");
            foreach (var row in rows.EnumerateArray())
            {
                builder.OpenElement(3, "tr");
                foreach (var cell in row.ValueKind == JsonValueKind.Object ? row.EnumerateObject().Select(p => p.Value) : new[] { row })
                {
                    builder.OpenElement(4, "td");
                    builder.AddContent(5, cell.ToString());
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
