/*
 * Renders one claim document as a printable card with these parts: its reference and date, a title
 * with a state badge, an item table with editable quantities, customer and internal notes, a state
 * drop-down, a submit button and an info dialog. The quantity inputs and the drop-down write
 * straight into the DocumentData object. Submit posts that same object, so the edits go with it
 * without being copied. Both API addresses are built by putting Configuration["BasePath"] in front
 * of a relative path.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace B2BAdmin50.Components.Documents.DocumentTypes
{
    /// <summary>
    /// Builds its markup in C# through BuildRenderTree rather than a Razor template, and gets
    /// HeaderData from BaseGridComponent&lt;DocumentModel&gt;.
    /// </summary>
    public class Claim : BaseGridComponent<DocumentModel>
    {
        /// <summary>
        /// Must be set before the first render, because BuildRenderTree reads its fields and
        /// iterates its DocumentItems without null checks.
        /// </summary>
        [Parameter]
        public DocumentModel DocumentData { get; set; }
        /// <summary>
        /// Filled in by the component reference capture at the end of BuildRenderTree, so it stays
        /// null until the first render has finished.
        /// </summary>
        private Modal ModalInfo { get; set; }
        private Guid? NewDocumentStateUid { get; set; }

        [Inject]
        private HttpClient http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        private async Task Submit()
        {
            // Writes the shared ApiUrl member and then posts the whole DocumentData, passing clv
            // along with it, so the edited quantities and the chosen state are sent together.
            ApiUrl = Configuration["BasePath"] + "api/UpdateDocumentStateAndQty";
            http.PostAsJsonAsync(ApiUrl, DocumentData, clv);
        }

        /// <summary>
        /// Every sequence number is a fixed literal tied to its place in the code, and the diffing
        /// relies on them. Repeated numbers inside the item loop are expected, but renumbering or
        /// reusing a number elsewhere changes how updates are matched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A blank Reference falls back to a generated label. For example, a null or empty
            // Reference with ID 42 gives "WEB-42", which is shown both in the header and in the
            // title.
            string reference = !string.IsNullOrEmpty(DocumentData.Reference)
                ? DocumentData.Reference
                : "WEB-" + DocumentData.ID.ToString();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card invoice-print-area");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-content");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body pb-0 mx-25");

            // Reference and creation date
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-xl-4 col-md-4");
            // Markup content is inserted as raw HTML, so only fixed strings go here and document
            // values use AddContent.
            builder.AddMarkupContent(10, "<span class=\"invoice-number mr-50\">#</span> ");
            builder.OpenElement(11, "span");
            builder.AddContent(12, reference);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-xl-8 col-md-8");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex align-items-center justify-content-xl-end flex-wrap");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "mr-3");
            builder.OpenElement(19, "small");
            builder.AddAttribute(20, "class", "text-muted");
            // Casting the LocalizedString yields its value text. A key with no resource comes back
            // as the key name itself instead of failing.
            builder.AddContent(21, (string)Local["Claim_CreateDate"]);
            builder.AddContent(22, ":");
            builder.CloseElement();
            builder.AddContent(23, " ");
            builder.OpenElement(24, "span");
            builder.AddContent(25, DocumentData.Date.ToShortDateString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Title and state badge
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "row my-3");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "col-6");
            builder.OpenElement(30, "h4");
            builder.AddAttribute(31, "class", "text-primary");
            builder.OpenElement(32, "span");
            builder.AddContent(33, (string)Local["DOCUMENT_TYPE_CLAIMS"]);
            builder.AddContent(34, " #");
            builder.AddContent(35, reference);
            builder.CloseElement();
            builder.AddContent(36, " ");
            builder.OpenElement(37, "span");
            builder.AddAttribute(38, "class", "badge badge-primary mr-1 mb-1");
            builder.AddContent(39, DocumentData.DocumentStateName);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Info list
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "row");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-12");
            builder.OpenElement(44, "ul");
            builder.OpenElement(45, "li");
            builder.AddContent(46, (string)Local["POWEREDITOR_CLAIM_INFO_Text1"]);
            builder.CloseElement();
            builder.OpenElement(47, "li");
            builder.AddContent(48, (string)Local["POWEREDITOR_CLAIM_INFO_Text2"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(49, "<hr>");

            // Closes the card-body div that holds the header, title and info list. The item table
            // that follows sits directly inside card-content.
            builder.CloseElement();

            // Items table
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "invoice-product-details table-responsive mx-md-25");
            builder.OpenElement(52, "table");
            builder.AddAttribute(53, "class", "table table-borderless mb-0");

            builder.OpenElement(54, "thead");
            builder.OpenElement(55, "tr");
            builder.AddAttribute(56, "class", "border-0");
            builder.OpenElement(57, "th");
            builder.AddAttribute(58, "scope", "col");
            builder.AddAttribute(59, "class", "text-left");
            builder.AddContent(60, (string)Local["DOCUMENT_TYPE_IDENTIFIER"]);
            builder.CloseElement();
            builder.OpenElement(61, "th");
            builder.AddAttribute(62, "scope", "col");
            builder.AddAttribute(63, "class", "text-left");
            builder.AddContent(64, (string)Local["DOCUMENT_TYPE_PRODUCT"]);
            builder.CloseElement();
            builder.OpenElement(65, "th");
            builder.AddAttribute(66, "scope", "col");
            builder.AddAttribute(67, "class", "text-right");
            builder.AddContent(68, (string)Local["DOCUMENT_TYPE_QTY"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(69, "tbody");
            // Writes one table row per item in list order. An empty list leaves the tbody with no
            // rows.
            foreach (DocumentItemModel item in DocumentData.DocumentItems)
            {
                // Each iteration reuses the same sequence numbers. Rows are therefore matched by
                // position when the list changes between renders.
                builder.OpenElement(70, "tr");

                builder.OpenElement(71, "td");
                builder.AddAttribute(72, "class", "text-left");
                builder.AddContent(73, item.Identifier);
                builder.CloseElement();

                builder.OpenElement(74, "td");
                builder.AddAttribute(75, "class", "text-left");
                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "style", " display: flex; align-items: center;");
                // A stored image is sent inline as a data URI built from ImageType and the Base64
                // bytes. For example, "image/png" gives "data:image/png;base64,...". Items without
                // bytes show the fixed placeholder instead.
                if (item.Image != null)
                {
                    string imageData = Convert.ToBase64String(item.Image, 0, item.Image.Length);
                    string imageSource = "data:" + item.ImageType + ";base64," + imageData;
                    builder.OpenElement(78, "img");
                    builder.AddAttribute(79, "width", "100");
                    builder.AddAttribute(80, "height", "100");
                    builder.AddAttribute(81, "style", "margin-right: 10px;");
                    builder.AddAttribute(82, "src", imageSource);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(83, "<img width=\"100\" height=\"100\" style=\"margin-right: 10px;\" src=\"/images/no_image.png\">");
                }
                builder.OpenElement(84, "div");
                builder.OpenElement(85, "div");
                builder.AddContent(86, item.Name);
                builder.CloseElement();
                // The italic note line is added only when Note has text, so items without one take
                // up no extra space.
                if (!string.IsNullOrEmpty(item.Note))
                {
                    builder.OpenElement(87, "div");
                    builder.AddAttribute(88, "style", "font-style: italic");
                    builder.AddContent(89, item.Note);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(90, "td");
                builder.AddAttribute(91, "class", "text-right form-group");
                builder.OpenElement(92, "input");
                builder.AddAttribute(93, "type", "text");
                builder.AddAttribute(94, "class", "form-control");
                builder.AddAttribute(95, "id", "qtyInput");
                // The input shows the quantity formatted by BindConverter. Its change handler
                // parses the text back to a decimal, and text that cannot be parsed leaves Qty as
                // it was.
                builder.AddAttribute(96, "value", BindConverter.FormatValue(item.Qty));
                // The lambda captures this iteration's item, so an edit in any row updates only
                // that row's DocumentItemModel in place.
                builder.AddAttribute(97, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => item.Qty = value, item.Qty));
                // Tells the renderer that the change event rewrites the value attribute, so the
                // diff stays in step with what the user typed.
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Customer note
            builder.OpenElement(98, "div");
            builder.AddAttribute(99, "class", "row mx-25");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "col-12 ");
            builder.AddMarkupContent(102, "<div>Napomena klijenta:</div>");
            builder.OpenElement(103, "div");
            // Shown through AddContent, so the customer text Mem is escaped and never read as
            // markup.
            builder.AddContent(104, DocumentData.Mem);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(105, "<hr>");

            // Note, state selection and submit
            builder.OpenElement(106, "div");
            builder.AddAttribute(107, "class", "row mx-25");

            builder.OpenElement(108, "div");
            builder.AddAttribute(109, "class", "col-6");
            builder.OpenElement(110, "h6");
            builder.AddAttribute(111, "class", "invoice-from");
            builder.AddContent(112, (string)Local["Claim_Note"]);
            builder.AddContent(113, ":");
            builder.CloseElement();
            builder.OpenElement(114, "textarea");
            builder.AddAttribute(115, "style", "width: 100%;height: 200px;border-color: #dfe3e7;");
            builder.OpenElement(116, "p");
            // A null Note is replaced by the localized empty-note text before encoding, so the
            // area always shows something.
            string note = DocumentData.Note ?? (string)Local["Claim_EmptyNote"];
            // The note is HTML-encoded before line breaks become "<br />". As a result the only
            // raw markup in the MarkupString is the inserted breaks. For example, "a<b>\r\nc"
            // becomes "a&lt;b&gt;<br />c". Doing the replace first would let the encoder escape
            // the breaks.
            builder.AddContent(117, (MarkupString)Regex.Replace(HttpUtility.HtmlEncode(note), "\r?\n|\r", "<br />"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(118, "div");
            builder.AddAttribute(119, "class", "col-6");
            builder.AddAttribute(120, "style", "margin-top: 25px;");

            // A drop-down keyed by short state codes that loads its options from the data manager
            // declared in its child content.
            builder.OpenComponent<SfDropDownList<short, DocumentState>>(121);
            builder.AddAttribute(122, "Width", "100%");
            builder.AddAttribute(123, "FilterType", FilterType.StartsWith);
            builder.AddAttribute(124, "Placeholder", (string)Local["POWEREDITOR_DOCUMENTLIST_placeholder_choose_status"]);
            // Value, ValueChanged and ValueExpression together make two-way binding. The chosen
            // code is written into DocumentData.DocumentState, which Submit then sends.
            builder.AddAttribute(125, "Value", DocumentData.DocumentState);
            builder.AddAttribute(126, "ValueChanged", EventCallback.Factory.Create<short>(this, value => DocumentData.DocumentState = value));
            builder.AddAttribute(127, "ValueExpression", (Expression<Func<short>>)(() => DocumentData.DocumentState));
            builder.AddAttribute(128, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<SfDataManager>(129);
                // The options come from an OData v4 endpoint picked by document type. For example,
                // type 3 queries ".../api/DocumentDocumentStatesPerDocumentType/3" with the base
                // component's HeaderData as request headers.
                content.AddAttribute(130, "Url", Configuration["BasePath"] + "api/DocumentDocumentStatesPerDocumentType/" + DocumentData.DocumentType.ToString());
                content.AddAttribute(131, "Headers", HeaderData);
                content.AddAttribute(132, "Adaptor", Adaptors.ODataV4Adaptor);
                content.CloseComponent();
                content.OpenComponent<DropDownListFieldSettings>(133);
                // Maps each returned record's "name" field to the shown text and its "type" field
                // to the short value that is stored.
                content.AddAttribute(134, "Text", "name");
                content.AddAttribute(135, "Value", "type");
                content.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(136, "<br>");

            // The submit button sits inside a link to the document list for this type. A click
            // therefore runs Submit through the inner handler and also follows the link.
            builder.OpenComponent<NavLink>(137);
            builder.AddAttribute(138, "href", "/Documents/" + DocumentData.DocumentType.ToString());
            builder.AddAttribute(139, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(140, "div");
                content.AddAttribute(141, "class", "btn btn-primary");
                content.AddAttribute(142, "style", "width: 100%; margin-top: 15px");
                content.AddAttribute(143, "type", "button");
                // The handler wraps Submit, so the button sends whatever state and quantities are
                // in DocumentData at the moment of the click.
                content.AddAttribute(144, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Submit()));
                content.AddContent(145, (string)Local["POWEREDITOR_CLAIM_btnSubmit"]);
                content.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Info dialog
            builder.OpenComponent<Modal>(146);
            builder.AddAttribute(147, "Width", 800);
            builder.AddAttribute(148, "Title", (RenderFragment)(title =>
            {
                title.AddContent(149, (string)Local["POWEREDITOR_CLAIM_INFO"]);
            }));
            // The body fragment renders nothing, so the dialog shows only its localized title.
            builder.AddAttribute(150, "Body", (RenderFragment)(body => { }));
            // Stores the rendered Modal instance into ModalInfo once rendering finishes, giving
            // code a handle to the dialog.
            builder.AddComponentReferenceCapture(151, value => ModalInfo = (Modal)value);
            builder.CloseComponent();
        }
    }
}
