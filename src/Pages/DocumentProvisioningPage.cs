/*
 * Shows a document's provisioning settings as editable JSON text and lets the user save them or
 * open a preview. On initialization it builds get and save endpoint URLs from the configured base
 * path and the route's document id, then fetches the JSON into the `data` field. The text box
 * writes its edits back into `data`, and the Save button posts that same field. The server's
 * answer sets either an info message or a localized error message. The Preview button navigates to
 * the preview page for the same document.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;

namespace B2BAdmin50.Pages
{
    [Route("/DocumentProvisioning/{DocumentId:guid}")]
    public partial class DocumentProvisioningPage : B2BAdmin50.Components.BaseComponent
    {
        private string requestContext => clv;
        [Parameter] public Guid DocumentId { get; set; }
        [Parameter] public string JsonData { get; set; }

        [Inject] NavigationManager NavManager { get; set; }
        [Inject] HttpClient Http { get; set; }
        [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        Dictionary<string, object> htmlAttributes { get; set; }

        /// <summary>
        /// Holds the JSON text shared by the text box binding, LoadJson and SaveJson, so whatever
        /// the user last typed is what gets posted.
        /// </summary>
        string data { get; set; }

        string ApiGetSettingsUrl { get; set; }
        string ApiSaveSettingsUrl { get; set; }

        //==========================================================================================
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are hard-coded, unique and increasing so the renderer can diff
            // frames between renders; new frames need fresh numbers rather than reuse.
            builder.AddContent(0, InfoPanelContent);

            builder.OpenElement(1, "section");
            builder.AddAttribute(2, "class", "invoice-view-wrapper");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row");

            // invoice view page
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-xl-9 col-md-8 col-12");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card invoice-print-area");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card-content");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "card-body pb-0 mx-25");
            builder.AddMarkupContent(13, "<label>JSON settings</label>");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "multiline");
            builder.OpenComponent<SfTextBox>(16);
            builder.AddAttribute(17, "Multiline", true);
            builder.AddAttribute(18, "Placeholder", "JSON");
            builder.AddAttribute(19, "HtmlAttributes", htmlAttributes);
            // Value, ValueChanged and ValueExpression together form a two-way binding: the box
            // shows `data`, and each change from the box assigns it back.
            builder.AddAttribute(20, "Value", data);
            builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => data = value));
            builder.AddAttribute(22, "ValueExpression", (Expression<Func<string>>)(() => data));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // invoice action
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-xl-3 col-md-4 col-12");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "card invoice-action-wrapper shadow-none border");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "card-body");

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "invoice-action-btn");
            builder.OpenElement(31, "button");
            // Creating the callback with `this` as receiver makes the component re-render after
            // OnSaveClick finishes, so the message set in SaveJson becomes visible.
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveClick));
            builder.AddAttribute(33, "class", "btn btn-primary btn-block invoice-send-btn");
            builder.AddMarkupContent(34, "<i class=\"bx bx-send\"></i>");
            builder.OpenElement(35, "span");
            builder.AddContent(36, Local["DOCUMENT_TYPE_SAVE"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "invoice-action-btn");
            builder.OpenElement(39, "button");
            builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnPreviewClick));
            builder.AddAttribute(41, "class", "btn btn-primary btn-block invoice-send-btn");
            builder.AddMarkupContent(42, "<i class=\"bx bx-send\"></i>");
            builder.OpenElement(43, "span");
            builder.AddContent(44, Local["DOCUMENT_TYPE_PREVIEW"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(45, "<style>\n    .multiline {\n        margin-top: 60px;\n    }\n</style>");
        }
        //==========================================================================================
        protected override async Task OnInitializedAsync()
        {
            // The attributes are assigned before the first await so they already exist if the
            // component renders while loading is still pending.
            htmlAttributes = new Dictionary<string, object>();
            htmlAttributes.Add("style", "margin - top: 0px; margin - bottom: 0px; height: 460px; ");

            await base.OnInitializedAsync();

            // BasePath is concatenated as is, so it must end with a slash. The Guid uses its
            // default hyphenated 36-character form, giving for example
            // "<BasePath>api/GetDocumentProvisioningSettings/" followed by that form.
            ApiGetSettingsUrl = Configuration["BasePath"] + "api/GetDocumentProvisioningSettings/" + this.DocumentId.ToString();
            ApiSaveSettingsUrl = Configuration["BasePath"] + "api/SaveDocumentProvisioningSettings/" + this.DocumentId.ToString();

            // Runs after both URLs are set because LoadJson reads ApiGetSettingsUrl. Until it
            // completes, the text box renders with `data` still null.
            await LoadJson();
        }
        //==========================================================================================
        private async Task LoadJson()
        {
            data = await Http.GetStringAsync(ApiGetSettingsUrl, requestContext);
        }
        //==========================================================================================
        private async Task SaveJson()
        {
            // Posts the current text of `data`, which may include unsaved edits from the text box,
            // to the save endpoint for this document.
            HttpResponseMessage resp = await Http.PostAsync(ApiSaveSettingsUrl, data, requestContext);

            if (resp.IsSuccessStatusCode)
            {
                InfoMessage = Local["MSG_INFO_DATA_SAVED"];
            }
            else if (resp.StatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 response is read as an ApiError body so that its errorType can choose a
                // specific message.
                B2BAdmin.ViewModels.Core.ApiError error = await resp.Content.ReadFromJsonAsync<B2BAdmin.ViewModels.Core.ApiError>();

                // Only the database and JSON error types set a message; any other errorType leaves
                // ErrorMessage as it was.
                switch (error.errorType)
                {
                    case B2BAdmin.ViewModels.Core.ApiErrorType.DatabaseError:
                        ErrorMessage = Local["MSG_ERROR_SQL_ERROR"];
                        break;
                    case B2BAdmin.ViewModels.Core.ApiErrorType.JsonError:
                        ErrorMessage = Local["MSG_ERROR_JSON_ERROR"];
                        break;
                }
            }
            else
            {
                // Any status that is neither a success nor 400, for example 500 or 404, gets the
                // generic server error message.
                ErrorMessage = Local["MSG_ERROR_SERVER_ERROR"];
            }
        }
        //==========================================================================================
        private async Task OnSaveClick(MouseEventArgs args)
        {
            await SaveJson();
        }
        //==========================================================================================
        private async Task OnPreviewClick(MouseEventArgs args)
        {
            // The relative path resolves against the app's base URI, and false keeps the
            // navigation client-side instead of forcing a full page reload.
            NavManager.NavigateTo("DocumentPreview/" + this.DocumentId.ToString(), false);
        }
        //==========================================================================================
    }
}
