// Stand-in for Syncfusion.Blazor.RichTextEditor: an HTML textarea bound to Value, plus an image upload that posts to SaveUrl and inserts an <img>.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace Syncfusion.Blazor.RichTextEditor
{
    public enum ToolbarType { Expand, MultiRow }

    public enum ToolbarCommand
    {
        Alignments, BackgroundColor, Bold, Copy, CreateLink, CreateTable, FontColor, FontName, FontSize, FormatPainter,
        Formats, FullScreen, Image, Indent, InsertImage, InsertLink, Italic, LowerCase, OrderedList, Outdent, PasteFromWord, Print, Redo, Separator, SourceCode,
        StrikeThrough, SubScript, SuperScript, Underline, Undo, UnorderedList, UpperCase
    }

    public class ToolbarItemModel
    {
        public ToolbarCommand Command { get; set; }
    }

    public class ImageSuccessEventArgs
    {
        public HttpResponseMessage Response { get; set; }
    }

    public class SfRichTextEditor : ComponentBase
    {
        [Inject] private IServiceProvider Services { get; set; }
        [Parameter] public string Value { get; set; }
        [Parameter] public EventCallback<string> ValueChanged { get; set; }
        [Parameter] public Expression<Func<string>> ValueExpression { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal RichTextEditorImageSettings ImageSettings;
        internal RichTextEditorEvents Events;
        private string error;

        internal void Refresh() => InvokeAsync(StateHasChanged);

        private async Task SetValue(string value)
        {
            Value = value;
            await ValueChanged.InvokeAsync(value);
        }

        private async Task UploadImage(InputFileChangeEventArgs e)
        {
            error = null;
            var file = e.File;
            using var content = new MultipartFormDataContent();
            var part = new StreamContent(file.OpenReadStream(50 * 1024 * 1024));
            part.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType);
            content.Add(part, "UploadFiles", file.Name);
            var http = Services.GetService<HttpClient>() ?? new HttpClient();
            var response = await http.PostAsync(ImageSettings.SaveUrl, content);
            if (!response.IsSuccessStatusCode) { error = "Image upload failed: " + (int)response.StatusCode; return; }
            // The image tag is appended at the end of Value; Syncfusion's editor inserts the image
            // at the caret.
            await SetValue((Value ?? "") + "<img src=\"" + WebUtility.HtmlEncode((ImageSettings.Path ?? "") + file.Name) + "\" />");
            if (Events != null) await Events.OnImageUploadSuccess.InvokeAsync(new ImageSuccessEventArgs { Response = response });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-richtexteditor");
            builder.OpenComponent<CascadingValue<SfRichTextEditor>>(2);
            builder.AddAttribute(3, "Value", this);
            builder.AddAttribute(4, "IsFixed", true);
            builder.AddAttribute(5, "ChildContent", ChildContent);
            builder.CloseComponent();
            if (!string.IsNullOrEmpty(ImageSettings?.SaveUrl))
            {
                builder.OpenElement(6, "label");
                builder.AddAttribute(7, "class", "e-rte-toolbar e-insert-image");
                builder.AddContent(8, "Insert image ");
                builder.OpenComponent<InputFile>(9);
                builder.AddAttribute(10, "accept", "image/*");
                builder.AddAttribute(11, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadImage));
                builder.CloseComponent();
                builder.CloseElement();
                if (error != null)
                {
                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "e-error");
                    builder.AddContent(14, error);
                    builder.CloseElement();
                }
            }
            // The content is edited as raw HTML in a textarea and updated on every input;
            // Syncfusion's editor shows the formatted content in an editable area.
            builder.OpenElement(15, "textarea");
            builder.AddAttribute(16, "class", "e-rte-content form-control");
            builder.AddAttribute(17, "style", "width:100%;height:" + (Height ?? "auto"));
            builder.AddAttribute(18, "value", Value);
            builder.AddAttribute(19, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValue(e.Value?.ToString())));
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Items and Type are accepted but nothing reads them, so no toolbar is drawn; Syncfusion's
    /// editor builds its toolbar from these items.
    /// </summary>
    public class RichTextEditorToolbarSettings : ComponentBase
    {
        [Parameter] public List<ToolbarItemModel> Items { get; set; }
        [Parameter] public ToolbarType Type { get; set; }
    }

    public class RichTextEditorImageSettings : ComponentBase
    {
        [CascadingParameter] private SfRichTextEditor Editor { get; set; }
        [Parameter] public string SaveUrl { get; set; }
        [Parameter] public string Path { get; set; }

        protected override void OnParametersSet()
        {
            if (Editor == null || ReferenceEquals(Editor.ImageSettings, this)) return;
            Editor.ImageSettings = this;
            Editor.Refresh();
        }
    }

    public class RichTextEditorEvents : ComponentBase
    {
        [CascadingParameter] private SfRichTextEditor Editor { get; set; }
        [Parameter] public EventCallback<ImageSuccessEventArgs> OnImageUploadSuccess { get; set; }

        protected override void OnInitialized() { if (Editor != null) Editor.Events = this; }
    }
}
