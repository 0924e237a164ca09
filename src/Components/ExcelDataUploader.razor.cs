/*
 * Lets the user upload one Excel workbook to UploadUri as multipart form data and shows which
 * product identifiers and GUIDs the server reports as not found. The uploader's value-change event
 * runs OnChange. OnChange shows the spinner, posts the file and fills both not-found lists from
 * the FileUploadResult reply. It then shows or hides the results card through ShowHideListStyle
 * and raises UploadFinished with that same result. The Download button exports the current
 * identifier list as a one-column workbook through a JS interop helper. Reset empties both lists
 * and the uploader's file list.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using B2BAdmin.ViewModels;
using System.IO;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Grids;
using Syncfusion.XlsIO;
using Syncfusion.Blazor.Lists;
using Syncfusion.Blazor.Spinner;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{

    public class ExcelDataUploader : BaseComponent
    {
        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the first render
        /// has completed; Reset depends on it.
        /// </summary>
        SfUploader Uploader { get; set; }

        [Parameter]
        public string UploadUri { get; set; }

        [Parameter]
        public string DeleteUri { get; set; }

        [Parameter]
        public EventCallback<FileUploadResult> UploadFinished { get; set; }

        bool notFoundListVisible { get; set; }
        /// <summary>
        /// Bound to the spinner's Visible attribute. StartSpinner and StopSpinner only flip this
        /// flag, and the spinner changes on the render Blazor runs after an EventCallback handler
        /// finishes.
        /// </summary>
        bool SpinnerVisible { get; set; }

        void StartSpinner()
        {
            SpinnerVisible = true;
        }

        void StopSpinner()
        {
            SpinnerVisible = false;
        }

        /// <summary>
        /// OnChange replaces this with the server's list on each successful upload, so it can
        /// become null if the response leaves it out. OnDownloadClick falls back to an empty list
        /// only for the identifiers.
        /// </summary>
        List<Guid> notFoundGuids { get; set; } = new List<Guid>();

        List<string> notFoundIdentifiers { get; set; } = new List<string>();

        /// <summary>
        /// Inline style for the results card: an empty string shows it and "display:none" hides it.
        /// OnInitializedAsync hides it at start.
        /// </summary>
        string ShowHideListStyle = "";
        string FinishedMessage = "";

        void ShowList()
        {
            ShowHideListStyle = "";
        }

        void HideList()
        {
            ShowHideListStyle = "display:none";
        }

        /// <summary>
        /// Hand-built render tree. The sequence numbers are fixed constants so Blazor's diff can
        /// match frames across renders. New frames need their own unique, increasing numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfUploader>(0);
            builder.AddAttribute(1, "AllowedExtensions", ".xls, .xlsx");
            builder.AddAttribute(2, "AutoUpload", true);
            builder.AddAttribute(3, "Multiple", "false");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(events =>
            {
                events.OpenComponent<UploaderEvents>(5);
                events.AddAttribute(6, "ValueChange", EventCallback.Factory.Create<UploadChangeEventArgs>(this, OnChange));
                events.AddAttribute(7, "OnFailured", "OnFailure");
                events.AddAttribute(8, "OnActionComplete", EventCallback.Factory.Create<ActionCompleteEventArgs>(this, OnActionComplete));
                events.CloseComponent();
            }));
            // Keeps the uploader instance so Reset can call ClearAllAsync on it.
            builder.AddComponentReferenceCapture(9, value => Uploader = (SfUploader)value);
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\n\n");

            builder.OpenComponent<SfSpinner>(11);
            builder.AddAttribute(12, "Visible", SpinnerVisible);
            builder.AddAttribute(13, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => SpinnerVisible = value));
            builder.CloseComponent();
            builder.AddMarkupContent(14, "\n\n");

            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDownloadClick));
            builder.AddContent(17, "Download");
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n\n");

            builder.OpenElement(19, "p");
            builder.AddContent(20, ErrorMessage);
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n");

            builder.OpenElement(22, "p");
            builder.AddContent(23, FinishedMessage);
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n\n");

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "card");
            builder.AddAttribute(27, "style", ShowHideListStyle);
            builder.AddMarkupContent(28, "<div class=\"card-header\"><h4 class=\"card-title\"></h4></div>\n\n    ");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "card-content");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "card-body");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "table-response overflow-auto");

            builder.OpenComponent<SfListView<string>>(35);
            // Reads the field on every render, so the list view picks up the new list reference
            // that OnChange assigns.
            builder.AddAttribute(36, "DataSource", notFoundIdentifiers);
            builder.AddAttribute(37, "ChildContent", (RenderFragment)(fields =>
            {
                fields.OpenComponent<ListViewFieldSettings<string>>(38);
                fields.AddAttribute(39, "Id", "Id");
                fields.AddAttribute(40, "Text", "Text");
                fields.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(41, value => ListViewIdents = (SfListView<string>)value);
            builder.CloseComponent();
            builder.AddMarkupContent(42, "\n\n                ");

            builder.OpenComponent<SfListView<Guid>>(43);
            builder.AddAttribute(44, "DataSource", notFoundGuids);
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(fields =>
            {
                fields.OpenComponent<ListViewFieldSettings<Guid>>(46);
                fields.AddAttribute(47, "Id", "Id");
                fields.AddAttribute(48, "Text", "Text");
                fields.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(49, value => ListViewGuids = (SfListView<Guid>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Keeps the results card hidden until an upload reports missing items.
            HideList();
            ErrorMessage = "";
        }

        public void Reset()
        {
            // New lists replace the old ones instead of being cleared in place. The UploadFinished
            // handler received a result object that holds the old list references, so its lists
            // are left as they were.
            notFoundGuids = new List<Guid>();
            notFoundIdentifiers = new List<string>();

            // Needs Uploader to have been captured by an earlier render. The card visibility and
            // FinishedMessage are not touched here.
            Uploader.ClearAllAsync();

        }

        SfGrid<Guid> Grid;

        SfListView<string> ListViewIdents;
        SfListView<Guid> ListViewGuids;

        /// <summary>
        /// Handles each file in args.Files in turn: read, post, then update the lists and messages.
        /// Any exception while reading, posting, parsing or running the parent's handler goes to
        /// the catch block, which sets a generic error and stops the spinner.
        /// </summary>
        async Task OnChange(UploadChangeEventArgs args)
        {
            StartSpinner();
            try
            {
                foreach (var file in args.Files)
                {
                    //Convert file to MemoryStream
                    var ms = new MemoryStream();

                    // Copies the upload into a buffer before closing the source stream, because
                    // the request body is built from that buffer's bytes. The body has one file
                    // part under the form field "upload" and keeps the original file name.
                    file.Stream.WriteTo(ms);
                    file.Stream.Close();

                    //Add file to new MultipartFormDataContent 
                    MultipartFormDataContent content = new MultipartFormDataContent
                        {
                            { new ByteArrayContent(ms.ToArray()), "\"upload\"", file.FileInfo.Name }
                        };


                    var clv = new CancellationTokenSource().Token;

                    // Send file content in content 
                    //  with fileName.

                    //Send request to server and get response
                    HttpResponseMessage response = await Http.PostAsync(UploadUri, content, clv);


                    //Chech response status
                    if (!response.IsSuccessStatusCode)
                    {
                        // On a non-success status the body is read as JSON for an Exception, and
                        // its Message is added to the error text. If the body cannot be parsed,
                        // the exception goes to the catch block below.
                        var ex = await response.Content.ReadFromJsonAsync<Exception>();

                        ErrorMessage = "Došlo je do greške " + ex.Message;
                        // The loop goes on with any further files after an error here.
                        StopSpinner();

                    }
                    else
                    {

                        FileUploadResult res = await response.Content.ReadFromJsonAsync<FileUploadResult>();

                        notFoundIdentifiers = res.notFoundIdentifiers;
                        notFoundGuids = res.notFoundUids;

                        // A list counts as empty when it is null or has no items. For example,
                        // identifiers [] and GUIDs null hide the card and show the all-found
                        // message. A single missing GUID shows the card.
                        if ((notFoundIdentifiers == null || notFoundIdentifiers.Count == 0) && (notFoundGuids == null || notFoundGuids.Count == 0))
                        {
                            HideList();
                            FinishedMessage = "Svi proizvodi su pronađeni";
                        }
                        else
                        {
                            FinishedMessage = "Proizvodi koji nisu pronađeni";
                            ShowList();

                        };

                        // Raised after the component's own lists and messages are updated, and the
                        // parent receives the same result object. It is awaited, so an exception
                        // thrown in the parent's handler ends up in the catch block.
                        await UploadFinished.InvokeAsync(res);

                        StopSpinner();

                    }
                }
            }
            catch (Exception)
            {

                ErrorMessage = "Došlo je do greške";
                StopSpinner();
            }
        }

        private void OnRemove(RemovingEventArgs args)
        {
            foreach (Syncfusion.Blazor.Inputs.FileInfo file in args.FilesData)
            {
                string fileName = Path.Combine("rootPath", file.Name);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }

        void OnFailure(Syncfusion.Blazor.Inputs.FailureEventArgs args)
        {
            ErrorMessage = "Došlo je do greške.";
            StopSpinner();
        }

        /// <summary>
        /// Clears ErrorMessage, so an error set earlier stays only until the uploader raises its
        /// action-complete event.
        /// </summary>
        void OnActionComplete(ActionCompleteEventArgs args)
        {
            ErrorMessage = "";
            StopSpinner();
        }
    

        /// <summary>
        /// Creates a one-sheet workbook in Excel 2013 format and writes each not-found identifier
        /// down column A. It saves the workbook to memory and passes the bytes to FileUtils.SaveAs
        /// as proizvodi.xlsx. GUIDs are not exported.
        /// </summary>
        void OnDownloadClick()
        {

            ExcelEngine excelEngine = new ExcelEngine();

            IApplication application = excelEngine.Excel;
            application.DefaultVersion = ExcelVersion.Excel2013;

            IWorkbook workbook = application.Workbooks.Create(1);
            IWorksheet worksheet = workbook.Worksheets[0];


            // Starts writing at row 2 and leaves row 1 empty. The first identifier goes to A2, the
            // second to A3, and so on.
            int row = 2;
            foreach (var item in notFoundIdentifiers ?? new List<string>())
            {
                worksheet.Range["A" + row.ToString()].Value = item;
                row++;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                workbook.SaveAs(stream);

                string fileName = "proizvodi.xlsx";

                // ToArray copies the bytes out before the using block disposes the stream.
                Helpers.FileUtils.SaveAs(JS, fileName, stream.ToArray());


            }

        }
    }
}
