/*
 * Renders one document as a printable card: a header with the number and the issue and due dates,
 * a title, the billing and shipping addresses, a table of line items, and a footer with the note
 * and totals. Everything is read from the DocumentData parameter on each render, and all labels
 * come from the localizer. Line amounts are shown as stored on each item; only the per-line VAT
 * and the footer sums are computed here, from LineTotal, VatBase, UnitPrice and Qty, while the
 * grand total is the document's own Total. Address strings are inserted as raw markup, whereas the
 * note is HTML-encoded first.
 */
#pragma warning disable 1591

namespace B2BAdmin50.Components.Documents.DocumentTypes
{
	using System;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Web;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Forms;
	using Microsoft.AspNetCore.Components.Rendering;
	using Microsoft.AspNetCore.Components.Routing;
	using Microsoft.AspNetCore.Components.Web;
	using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.Extensions.Localization;
    using B2BAdmin.ViewModels;
	
	/// <summary>
	/// Holds no state of its own beyond the injected services; every render reads DocumentData
	/// afresh.
	/// </summary>
	public class PurchaseOrder:ComponentBase
	{
		
     #nullable disable
		/// <summary>
		/// Document to display; it must be non-null, as must its DocumentItems collection, since
		/// both are dereferenced during rendering without checks.
		/// </summary>
		[Parameter]
        public DocumentModel DocumentData { get; set; }

        /// <summary>
        /// Supplies every visible label; for a key with no resource, the localizer returns the key
        /// name itself as the value.
        /// </summary>
        [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }
        [Inject] private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }

        /// <summary>
        /// Uses the reference when it has text, otherwise the document id with a "WEB-" prefix, so
        /// a document with ID 42 and a null or empty reference shows "WEB-42". It is evaluated on
        /// each use, so the header and the title always show the same number.
        /// </summary>
        private string DocumentNumber =>
            !string.IsNullOrEmpty(DocumentData.Reference) ? DocumentData.Reference : "WEB-" + DocumentData.ID.ToString();

        /// <summary>
        /// The sequence numbers passed to the builder are fixed per source position, and Blazor's
        /// diffing relies on that; a newly added element needs its own unique number rather than a
        /// renumbering of the existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card invoice-print-area");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-content");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body pb-0 mx-25");

            // header: number and dates
            builder.OpenElement(6, "div");
            // Header row: the number on the left, the issue and due dates right-aligned on wide
            // screens.
            builder.AddAttribute(7, "class", "row");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-xl-4 col-md-4");
            builder.AddMarkupContent(10, "<span class=\"invoice-number mr-50\">#</span>\n                    ");
            builder.OpenElement(11, "span");
            builder.AddContent(12, DocumentNumber);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(13, "\n                ");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-xl-8 col-md-8");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "d-flex align-items-center justify-content-xl-end flex-wrap");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "mr-3");
            builder.OpenElement(20, "small");
            builder.AddAttribute(21, "class", "text-muted");
            // The colon is added as separate content, so translations of the label should not
            // include one.
            builder.AddContent(22, Local["PurchaseOrder_DateIssue"].Value);
            builder.AddContent(23, ":");
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n                            ");
            builder.OpenElement(25, "span");
            // ToShortDateString follows the current culture's short date pattern, so the shown
            // format changes with the app's culture.
            builder.AddContent(26, DocumentData.Date.ToShortDateString());
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n                        ");
            builder.OpenElement(28, "div");
            builder.OpenElement(29, "small");
            builder.AddAttribute(30, "class", "text-muted");
            builder.AddContent(31, Local["PurchaseOrder_DateDue"].Value);
            builder.AddContent(32, ":");
            builder.CloseElement();
            builder.AddMarkupContent(33, "\n                            ");
            builder.OpenElement(34, "span");
            builder.AddContent(35, DocumentData.DueDate.ToShortDateString());
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(36, "\n            \n            ");

            // title
            builder.OpenElement(37, "div");
            // Title row repeating the localized document type together with the same number as the
            // header.
            builder.AddAttribute(38, "class", "row my-3");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-6");
            builder.OpenElement(41, "h4");
            builder.AddAttribute(42, "class", "text-primary");
            builder.OpenElement(43, "span");
            builder.AddContent(44, Local["DOCUMENT_TYPE_ORDER"].Value);
            builder.AddContent(45, " #");
            builder.AddContent(46, DocumentNumber);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(47, "\n            <hr>\n            \n            ");

            // addresses
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "row invoice-info");
            // Strings compare by value here; when both addresses are equal, including when both
            // are null, a single combined column is shown instead of two.
            if (DocumentData.BillAddress != DocumentData.ShipAddress)
            {
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "col-6 mt-1");
                builder.OpenElement(52, "h6");
                builder.AddAttribute(53, "class", "invoice-from");
                builder.AddContent(54, Local["DOCUMENT_TYPE_BILLING_ADDRESS"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(55, "\n                        ");
                // MarkupString inserts the address text as HTML without encoding, so any tags it
                // holds, such as line breaks, are rendered as markup.
                builder.AddContent(56, new MarkupString(DocumentData.BillAddress));
                builder.CloseElement();
                builder.AddMarkupContent(57, "\n                    ");
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "col-6 mt-1");
                builder.OpenElement(60, "h6");
                builder.AddAttribute(61, "class", "invoice-to");
                builder.AddContent(62, Local["DOCUMENT_TYPE_SHIPPING_ADDRESS"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(63, "\n                        ");
                builder.AddContent(64, new MarkupString(DocumentData.ShipAddress));
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "col-6 mt-1");
                builder.OpenElement(67, "h6");
                builder.AddAttribute(68, "class", "invoice-from");
                builder.AddContent(69, Local["DOCUMENT_TYPE_BILLING_ADDRESS/SHIPPING_ADDRESS"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(70, "\n                        ");
                // The shared column takes BillAddress, which equals ShipAddress in this branch.
                builder.AddContent(71, new MarkupString(DocumentData.BillAddress));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(72, "\n            <hr>");
            // Closes the first card-body, so the items table below sits directly inside
            // card-content.
            builder.CloseElement();
            builder.AddMarkupContent(73, "\n        \n        ");

            // items
            builder.OpenElement(74, "div");
            // Item table with one header row of eight localized labels and one body row per
            // document item.
            builder.AddAttribute(75, "class", "invoice-product-details table-responsive mx-md-25");
            builder.OpenElement(76, "table");
            builder.AddAttribute(77, "class", "table table-borderless mb-0");
            builder.OpenElement(78, "thead");
            builder.OpenElement(79, "tr");
            builder.AddAttribute(80, "class", "border-0");
            builder.OpenElement(81, "th");
            builder.AddAttribute(82, "scope", "col");
            builder.AddAttribute(83, "class", "text-left");
            builder.AddContent(84, Local["DOCUMENT_TYPE_IDENTIFIER"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(85, "\n                        ");
            builder.OpenElement(86, "th");
            builder.AddAttribute(87, "scope", "col");
            builder.AddAttribute(88, "class", "text-left");
            builder.AddContent(89, Local["DOCUMENT_TYPE_PRODUCT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(90, "\n                        ");
            builder.OpenElement(91, "th");
            builder.AddAttribute(92, "scope", "col");
            builder.AddAttribute(93, "class", "text-right");
            builder.AddContent(94, Local["DOCUMENT_TYPE_QTY"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(95, "\n                        ");
            builder.OpenElement(96, "th");
            builder.AddAttribute(97, "scope", "col");
            builder.AddAttribute(98, "class", "text-right");
            builder.AddContent(99, Local["DOCUMENT_TYPE_UM"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(100, "\n                        ");
            builder.OpenElement(101, "th");
            builder.AddAttribute(102, "scope", "col");
            builder.AddAttribute(103, "class", "text-right");
            builder.AddContent(104, Local["DOCUMENT_TYPE_REBATE"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(105, "\n                        ");
            builder.OpenElement(106, "th");
            builder.AddAttribute(107, "scope", "col");
            builder.AddAttribute(108, "class", "text-right");
            builder.AddContent(109, Local["PurchaseOrder_WhitoutVAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(110, "\n                        ");
            builder.OpenElement(111, "th");
            builder.AddAttribute(112, "scope", "col");
            builder.AddAttribute(113, "class", "text-right");
            builder.AddContent(114, Local["DOCUMENT_TYPE_VAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(115, "\n                        ");
            builder.OpenElement(116, "th");
            builder.AddAttribute(117, "scope", "col");
            builder.AddAttribute(118, "class", "text-right");
            builder.AddContent(119, Local["PurchaseOrder_Total"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(120, "\n                ");
            builder.OpenElement(121, "tbody");
            // Each row reuses sequence numbers 122 to 166; with no key set, Blazor matches rows by
            // position, so reordering items updates rows in place rather than moving them.
            foreach (DocumentItemModel item in DocumentData.DocumentItems)
            {
                builder.OpenElement(122, "tr");
                builder.OpenElement(123, "td");
                builder.AddAttribute(124, "class", "text-left");
                builder.AddContent(125, item.Identifier);
                builder.CloseElement();
                builder.AddMarkupContent(126, "\n                            ");
                builder.OpenElement(127, "td");
                builder.AddAttribute(128, "class", "text-left");
                builder.OpenElement(129, "div");
                builder.AddAttribute(130, "style", " display: flex; align-items: center;");
                // Image bytes are embedded as a data URI; with ImageType "image/png" the source
                // becomes "data:image/png;base64," followed by the Base64 text of the whole byte
                // array.
                if (item.Image != null)
                {
                    string imageData = Convert.ToBase64String(item.Image, 0, item.Image.Length);
                    string imageSource = "data:" + item.ImageType + ";base64," + imageData;
                    builder.OpenElement(131, "img");
                    builder.AddAttribute(132, "width", "100");
                    builder.AddAttribute(133, "height", "100");
                    builder.AddAttribute(134, "style", "margin-right: 10px;");
                    builder.AddAttribute(135, "src", imageSource);
                    builder.CloseElement();
                }
                else
                {
                    // A null image falls back to a static placeholder of the same 100 by 100 size,
                    // which keeps the rows aligned.
                    builder.AddMarkupContent(136, "<img width=\"100\" height=\"100\" style=\"margin-right: 10px;\" src=\"/images/no_image.png\">");
                }
                builder.OpenElement(137, "div");
                builder.OpenElement(138, "div");
                builder.AddContent(139, item.Name);
                builder.CloseElement();
                // The italic note line under the name is skipped for a null or empty note.
                if (!string.IsNullOrEmpty(item.Note))
                {
                    builder.OpenElement(140, "div");
                    builder.AddAttribute(141, "style", "font-style: italic");
                    builder.AddContent(142, item.Note);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(143, "\n                            ");
                builder.OpenElement(144, "td");
                builder.AddAttribute(145, "class", "text-right");
                // Qty is written with default formatting, unlike the money columns, which use two
                // decimals.
                builder.AddContent(146, item.Qty);
                builder.CloseElement();
                builder.AddMarkupContent(147, "\n                            ");
                builder.OpenElement(148, "td");
                builder.AddAttribute(149, "class", "text-right");
                // N2 gives two decimals with the culture's group separators, so 1234.5 shows as
                // "1,234.50" under an English culture.
                builder.AddContent(150, string.Format("{0:N2}", item.UnitPrice));
                builder.CloseElement();
                builder.AddMarkupContent(151, "\n                            ");
                builder.OpenElement(152, "td");
                builder.AddAttribute(153, "class", "text-right");
                builder.AddContent(154, item.DiscountString);
                builder.CloseElement();
                builder.AddMarkupContent(155, "\n                            ");
                builder.OpenElement(156, "td");
                builder.AddAttribute(157, "class", "text-right");
                builder.AddContent(158, string.Format("{0:N2}", item.VatBase));
                builder.CloseElement();
                builder.AddMarkupContent(159, "\n                            ");
                builder.OpenElement(160, "td");
                builder.AddAttribute(161, "class", "text-right");
                // Per-line VAT is derived rather than stored: LineTotal 31.25 with VatBase 25.00
                // shows 6.25.
                builder.AddContent(162, string.Format("{0:N2}", item.LineTotal - item.VatBase));
                builder.CloseElement();
                builder.AddMarkupContent(163, "\n                            ");
                builder.OpenElement(164, "td");
                // The line total is the only emphasized cell in each row.
                builder.AddAttribute(165, "class", "text-primary text-right font-weight-bold");
                builder.AddContent(166, string.Format("{0:N2}", item.LineTotal));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(167, "\n\n        \n        ");

            // note and totals
            builder.OpenElement(168, "div");
            builder.AddAttribute(169, "class", "card-body pt-0 mx-25");
            builder.AddMarkupContent(170, "<hr>\n            ");
            builder.OpenElement(171, "div");
            builder.AddAttribute(172, "class", "row");
            builder.OpenElement(173, "div");
            builder.AddAttribute(174, "class", "col-4 col-sm-6 mt-75");
            builder.OpenElement(175, "h6");
            builder.AddAttribute(176, "class", "invoice-from");
            builder.AddContent(177, Local["PurchaseOrder_Note"].Value);
            builder.AddContent(178, ":");
            builder.CloseElement();
            builder.AddMarkupContent(179, "\n                    ");
            builder.OpenElement(180, "p");
            // Only a null note is replaced by the localized placeholder; an empty string stays
            // empty and yields an empty paragraph.
            string note = DocumentData.Note ?? Local["PurchaseOrder_EmptyNote"].Value;
            // The note is HTML-encoded first, and then each line break ("\r\n", "\n" or "\r")
            // becomes a br tag, so "a\r\nb" shows as two lines, while any tags typed into the note
            // appear as plain text.
            builder.AddContent(181, new MarkupString(Regex.Replace(HttpUtility.HtmlEncode(note), "\r?\n|\r", "<br />")));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(182, "\n                ");
            builder.OpenElement(183, "div");
            builder.AddAttribute(184, "class", "col-8 col-sm-6 d-flex justify-content-end mt-75");
            builder.OpenElement(185, "div");
            builder.AddAttribute(186, "class", "invoice-subtotal");
            builder.OpenElement(187, "div");
            builder.AddAttribute(188, "class", "invoice-calc d-flex justify-content-between font-weight-bold");
            builder.OpenElement(189, "span");
            builder.AddAttribute(190, "class", "invoice-title");
            builder.AddContent(191, Local["PurchaseOrder_CurrentDiscount"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(192, "\n                            ");
            builder.OpenElement(193, "span");
            builder.AddAttribute(194, "class", "invoice-value");
            // Sum over the items of UnitPrice times Qty minus VatBase; an item with UnitPrice 10,
            // Qty 3 and VatBase 25 adds 5, and an empty item list shows 0.00.
            builder.AddContent(195, string.Format("{0:N2}", DocumentData.DocumentItems.Sum(item => item.UnitPrice * item.Qty - item.VatBase)));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(196, "\n                        ");
            builder.OpenElement(197, "div");
            builder.AddAttribute(198, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(199, "span");
            builder.AddAttribute(200, "class", "invoice-title");
            builder.AddAttribute(201, "style", "margin-right: 30px");
            builder.AddContent(202, Local["DOCUMENT_TYPE_TOTAL_WITHOUT_VAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(203, "\n                            ");
            builder.OpenElement(204, "span");
            builder.AddAttribute(205, "class", "invoice-value");
            // Sum of the stored VatBase values, matching the per-line base column.
            builder.AddContent(206, string.Format("{0:N2}", DocumentData.DocumentItems.Sum(item => item.VatBase)));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(207, "\n                        ");
            builder.OpenElement(208, "div");
            builder.AddAttribute(209, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(210, "span");
            builder.AddAttribute(211, "class", "invoice-title");
            builder.AddContent(212, Local["DOCUMENT_TYPE_TOTAL_VAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(213, "\n                            ");
            builder.OpenElement(214, "span");
            builder.AddAttribute(215, "class", "invoice-value");
            // The same LineTotal minus VatBase difference as the per-line VAT column, summed:
            // lines with VAT 6.25 and 2.50 give 8.75.
            builder.AddContent(216, string.Format("{0:N2}", DocumentData.DocumentItems.Sum(item => item.LineTotal - item.VatBase)));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(217, "\n                        <hr>\n                        ");
            builder.OpenElement(218, "div");
            builder.AddAttribute(219, "class", "invoice-calc d-flex justify-content-between text-primary font-weight-bold");
            builder.OpenElement(220, "span");
            builder.AddAttribute(221, "class", "invoice-title");
            builder.AddContent(222, Local["DOCUMENT_TYPE_TOTAL"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(223, "\n                            ");
            builder.OpenElement(224, "span");
            builder.AddAttribute(225, "class", "invoice-value");
            // The grand total is read from the document itself rather than summed from the lines
            // here.
            builder.AddContent(226, string.Format("{0:N2}", DocumentData.Total));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes the card-content and outer card divs opened at the start; the footer
            // card-body above sits inside card-content.
            builder.CloseElement();
            builder.CloseElement();
        }
	}
}
#pragma warning restore 1591
