// Stand-in for Syncfusion.Blazor.Inputs' uploader: an InputFile that raises the uploader events and posts each file to SaveUrl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Inputs
{
    public class FileInfo
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public string Type { get; set; }
        public object RawFile { get; set; }
    }

    public class UploadFiles
    {
        public MemoryStream Stream { get; set; }
        public FileInfo FileInfo { get; set; }
    }

    public class SelectedEventArgs { public List<object> CurrentRequest { get; set; } }
    public class UploadingEventArgs { public FileInfo FileData { get; set; } }
    public class UploadChangeEventArgs { public List<UploadFiles> Files { get; set; } }
    public class RemovingEventArgs { public List<FileInfo> FilesData { get; set; } }
    public class SuccessEventArgs { }
    public class ActionCompleteEventArgs { }
    public class FailureEventArgs { }

    public class UploaderEvents : ComponentBase
    {
        [CascadingParameter] private SfUploader Owner { get; set; }
        [Parameter] public EventCallback<SelectedEventArgs> FileSelected { get; set; }
        [Parameter] public EventCallback<UploadingEventArgs> OnUploadStart { get; set; }
        [Parameter] public EventCallback<UploadChangeEventArgs> ValueChange { get; set; }
        [Parameter] public EventCallback<SuccessEventArgs> Success { get; set; }
        [Parameter] public EventCallback<FailureEventArgs> OnFailure { get; set; }
        [Parameter] public EventCallback<ActionCompleteEventArgs> OnActionComplete { get; set; }
        /// <summary>
        /// Any other event parameter, such as OnRemove, is accepted here and never raised;
        /// RemovingEventArgs is defined but no event uses it.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> Unmatched { get; set; }
        protected override void OnInitialized() { if (Owner != null) Owner.Events = this; }
    }

    public class UploaderAsyncSettings : ComponentBase
    {
        [CascadingParameter] private SfUploader Owner { get; set; }
        [Parameter] public string SaveUrl { get; set; }
        [Parameter] public string RemoveUrl { get; set; }
        protected override void OnParametersSet() { if (Owner != null) Owner.Settings = this; }
    }

    public class SfUploader : ComponentBase
    {
        [Inject] private IServiceProvider Services { get; set; }
        [Parameter] public string AllowedExtensions { get; set; }
        /// <summary>
        /// AutoUpload and DirectoryUpload are never read, unlike Syncfusion: files are posted as
        /// soon as they are picked, no upload button appears, and folders cannot be chosen.
        /// </summary>
        [Parameter] public bool AutoUpload { get; set; } = true;
        [Parameter] public bool DirectoryUpload { get; set; }
        [Parameter] public string Multiple { get; set; } = "true";
        [Parameter] public double MinFileSize { get; set; }
        [Parameter] public double MaxFileSize { get; set; } = 30000000;
        [Parameter] public RenderFragment ChildContent { get; set; }

        internal UploaderEvents Events;
        internal UploaderAsyncSettings Settings;
        private readonly List<(FileInfo Info, byte[] Bytes, string Status)> files = new();

        public Task ClearAllAsync()
        {
            files.Clear();
            StateHasChanged();
            return Task.CompletedTask;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<SfUploader>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "e-upload");
            builder.OpenComponent<InputFile>(6);
            builder.AddAttribute(7, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, Chosen));
            builder.AddAttribute(8, "accept", AllowedExtensions);
            builder.AddAttribute(9, "multiple", Multiple == "true");
            builder.CloseComponent();
            builder.OpenElement(10, "ul");
            builder.AddAttribute(11, "class", "e-upload-files");
            for (int i = 0; i < files.Count; i++)
            {
                var file = files[i];
                builder.OpenElement(12, "li");
                builder.AddContent(13, file.Info.Name + " " + file.Status);
                // The delete button appears only when RemoveUrl is set, and removing a file raises
                // no event.
                if (Settings?.RemoveUrl != null)
                {
                    builder.OpenElement(14, "button");
                    builder.AddAttribute(15, "type", "button");
                    builder.AddAttribute(16, "class", "e-file-delete-btn");
                    builder.AddAttribute(17, "onclick", EventCallback.Factory.Create(this, () => Remove(file)));
                    builder.AddContent(18, "\u00D7");
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        private async Task Chosen(InputFileChangeEventArgs e)
        {
            var picked = new List<(FileInfo Info, byte[] Bytes, string Status)>();
            var allowed = (AllowedExtensions ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            // GetMultipleFiles throws when more than 100 files are picked at once, a limit that
            // only this stub has.
            foreach (var f in Multiple == "true" ? e.GetMultipleFiles(100) : new[] { e.File })
            {
                var info = new FileInfo { Name = f.Name, Id = f.Name, Type = f.ContentType };
                if (allowed.Length > 0 && !allowed.Contains(Path.GetExtension(f.Name), StringComparer.OrdinalIgnoreCase))
                { files.Add((info, null, "File type is not allowed")); continue; }
                if (f.Size < MinFileSize || f.Size > MaxFileSize)
                { files.Add((info, null, "File size is not allowed")); continue; }
                var ms = new MemoryStream();
                await using (var s = f.OpenReadStream((long)MaxFileSize)) await s.CopyToAsync(ms);
                var bytes = ms.ToArray();
                info.RawFile = "data:" + f.ContentType + ";base64," + Convert.ToBase64String(bytes);
                picked.Add((info, bytes, "Ready to upload"));
            }
            if (picked.Count == 0) return;
            // SelectedEventArgs has no Cancel or file list here, so a FileSelected handler cannot
            // stop or change the upload as it can in Syncfusion. Only CurrentRequest is read back,
            // and it is used as request headers.
            var selected = new SelectedEventArgs();
            if (Events != null)
            {
                await Events.FileSelected.InvokeAsync(selected);
                await Events.ValueChange.InvokeAsync(new UploadChangeEventArgs
                {
                    Files = picked.Select(p => new UploadFiles { Stream = new MemoryStream(p.Bytes), FileInfo = p.Info }).ToList()
                });
            }
            if (Settings?.SaveUrl == null) { files.AddRange(picked); return; }
            foreach (var p in picked)
            {
                if (Events != null) await Events.OnUploadStart.InvokeAsync(new UploadingEventArgs { FileData = p.Info });
                var ok = await Post(Settings.SaveUrl, p.Info, p.Bytes, selected.CurrentRequest);
                files.Add((p.Info, p.Bytes, ok ? "File uploaded successfully" : "File failed to upload"));
                if (Events == null) continue;
                // These arguments are empty, unlike Syncfusion's, which carry the file, the
                // operation and the server response.
                if (ok) await Events.Success.InvokeAsync(new SuccessEventArgs());
                else await Events.OnFailure.InvokeAsync(new FailureEventArgs());
            }
            if (Events != null) await Events.OnActionComplete.InvokeAsync(new ActionCompleteEventArgs());
        }

        private async Task Remove((FileInfo Info, byte[] Bytes, string Status) file)
        {
            files.Remove(file);
            await Post(Settings.RemoveUrl, file.Info, Array.Empty<byte>(), null);
        }

        private async Task<bool> Post(string url, FileInfo info, byte[] bytes, List<object> headers)
        {
            try
            {
                var http = (HttpClient)Services.GetService(typeof(HttpClient));
                using var request = new HttpRequestMessage(HttpMethod.Post, url);
                var part = new ByteArrayContent(bytes);
                if (!string.IsNullOrEmpty(info.Type)) part.Headers.ContentType = MediaTypeHeaderValue.Parse(info.Type);
                request.Content = new MultipartFormDataContent { { part, "UploadFiles", info.Name } };
                foreach (var h in Headers(headers)) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var response = await http.SendAsync(request);
                return response.IsSuccessStatusCode;
            }
            catch (Exception e) { Console.WriteLine(e.Message); return false; }
        }

        private static IEnumerable<KeyValuePair<string, string>> Headers(List<object> headers)
        {
            foreach (var h in headers ?? new List<object>())
            {
                if (h is IDictionary<string, object> d)
                    foreach (var kv in d) yield return new(kv.Key, kv.Value?.ToString());
                else if (h is IDictionary nd)
                    foreach (DictionaryEntry kv in nd) yield return new(kv.Key.ToString(), kv.Value?.ToString());
                else if (h != null)
                    foreach (var p in h.GetType().GetProperties()) yield return new(p.Name, p.GetValue(h)?.ToString());
            }
        }
    }
}
