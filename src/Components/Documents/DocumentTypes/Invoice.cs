/*
 * Renders a printable invoice card as a Blazor component by building its render tree by hand from
 * the DocumentModel parameter. BuildRenderTree is the only entry point and runs in one pass. It
 * emits a header with the number, dates, title and both addresses, then a table with one row per
 * document item, then the notes and three totals. Column labels and titles come from the injected
 * string localizer by resource key. DocumentData and its DocumentItems must be set before the
 * first render, because every section dereferences them.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Configuration;
using B2BAdmin.ViewModels;

namespace B2BAdmin50.Components.Documents.DocumentTypes
{
    /// <summary>
    /// Has no state of its own; each render reads the current DocumentData afresh, so changing the
    /// parameter and re-rendering rebuilds the whole card.
    /// </summary>
    public class Invoice: ComponentBase
    {
        /// <summary>
        /// Required input, and neither it nor its DocumentItems collection may be null. The first
        /// statement of BuildRenderTree reads Reference, and both the item loop and the totals
        /// enumerate DocumentItems.
        /// </summary>
        [Parameter]
        public DocumentModel DocumentData { get; set; }

        /// <summary>
        /// Each lookup is indexed by a resource key, and .Value takes the localized text out of the
        /// returned LocalizedString before it is added as encoded content.
        /// </summary>
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Every OpenElement is matched by a later CloseElement, and the nesting depth must return
        /// to zero by the end. The sequence numbers are fixed literals that rise in source order.
        /// The renderer diffs frames by these numbers, so they must not be computed or reordered
        /// when elements are added.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Prefers the stored reference and falls back to a generated one. For example,
            // Reference "A-17" is shown as "A-17", while a null or empty Reference with ID 42 is
            // shown as "WEB-42".
            string number = !string.IsNullOrEmpty(DocumentData.Reference)
                ? DocumentData.Reference
                : "WEB-" + DocumentData.ID.ToString();

            // The outer card and its card-content div stay open to the very end and are closed by
            // the last two CloseElement calls.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card invoice-print-area");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-content");

            // Header: number, dates, title and addresses
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body pb-0 mx-25");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-xl-4 col-md-12");
            // Static raw markup for the "#" prefix; the number itself goes into the separate span
            // below as encoded text.
            builder.AddMarkupContent(10, "<span class=\"invoice-number mr-50\">#</span>\n                    ");
            builder.OpenElement(11, "span");
            builder.AddContent(12, number);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(13, "\n                ");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-xl-8 col-md-12");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "d-flex align-items-center justify-content-xl-end flex-wrap");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "mr-3");
            builder.OpenElement(20, "small");
            builder.AddAttribute(21, "class", "text-muted");
            // The localized label and its colon are added as two adjacent text nodes, so the colon
            // never has to be part of the resource string.
            builder.AddContent(22, Local["Invoice_DateIssue"].Value);
            builder.AddContent(23, ":");
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n                            ");
            builder.OpenElement(25, "span");
            // Date is added without a format string, so its text comes from the value's own
            // conversion, unlike the amounts below, which use N2.
            builder.AddContent(26, DocumentData.Date);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n                        ");
            builder.OpenElement(28, "div");
            // The due-date label is fixed markup text here and doesn't go through the localizer.
            builder.AddMarkupContent(29, "<small class=\"text-muted\">Date Due:</small>\n                            ");
            builder.OpenElement(30, "span");
            builder.AddContent(31, DocumentData.DueDate);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // Closes the number/dates row; the title row and address row that follow are its
            // siblings inside the header card-body.
            builder.CloseElement();

            builder.AddMarkupContent(32, "\n            \n            ");
            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "row my-3");
            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "col-6");
            builder.OpenElement(37, "h4");
            builder.AddAttribute(38, "class", "text-primary");
            builder.OpenElement(39, "span");
            builder.AddContent(40, Local["DOCUMENT_TYPE_INVOICE"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(41, "\n            <hr>\n            \n            ");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "row invoice-info");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "col-6 mt-1");
            builder.OpenElement(46, "h6");
            builder.AddAttribute(47, "class", "invoice-from");
            builder.AddContent(48, Local["Invoice_From"].Value);
            builder.AddContent(49, ":");
            builder.CloseElement();
            builder.AddMarkupContent(50, "\n                    ");
            // Wrapping the address in MarkupString inserts it as raw HTML rather than encoded
            // text, so markup stored in the address, such as line breaks, is rendered as markup.
            builder.AddContent(51, new MarkupString(DocumentData.BillAddress));
            builder.CloseElement();
            builder.AddMarkupContent(52, "\n                ");
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "col-6 mt-1");
            builder.OpenElement(55, "h6");
            builder.AddAttribute(56, "class", "invoice-to");
            builder.AddContent(57, Local["Invoice_For"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(58, "\n                    ");
            // Uses the same raw-HTML insertion as the billing address, for the shipping address in
            // the right-hand column.
            builder.AddContent(59, new MarkupString(DocumentData.ShipAddress));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\n            <hr>");
            // Closes the header card-body opened at sequence 4; the table that follows sits
            // directly inside card-content.
            builder.CloseElement();

            // Line items
            builder.AddMarkupContent(61, "\n        \n        ");
            // The header has seven columns, and each item row below emits exactly seven cells in
            // the same order. The cells hold the identifier, the name with an optional image, the
            // quantity, the unit price, the discount, the VAT amount and the line total.
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "invoice-product-details table-responsive mx-md-25");
            builder.OpenElement(64, "table");
            builder.AddAttribute(65, "class", "table table-borderless mb-0");
            builder.OpenElement(66, "thead");
            builder.OpenElement(67, "tr");
            builder.AddAttribute(68, "class", "border-0");
            builder.OpenElement(69, "th");
            builder.AddAttribute(70, "scope", "col");
            builder.AddContent(71, Local["DOCUMENT_TYPE_IDENTIFIER"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(72, "\n                        ");
            builder.OpenElement(73, "th");
            builder.AddAttribute(74, "scope", "col");
            builder.AddContent(75, Local["DOCUMENT_TYPE_PRODUCT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(76, "\n                        ");
            builder.OpenElement(77, "th");
            builder.AddAttribute(78, "scope", "col");
            builder.AddContent(79, Local["DOCUMENT_TYPE_QTY"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(80, "\n                        ");
            builder.OpenElement(81, "th");
            builder.AddAttribute(82, "scope", "col");
            builder.AddContent(83, Local["DOCUMENT_TYPE_UM"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(84, "\n                        ");
            builder.OpenElement(85, "th");
            builder.AddAttribute(86, "scope", "col");
            builder.AddContent(87, Local["DOCUMENT_TYPE_REBATE"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(88, "\n                        ");
            builder.OpenElement(89, "th");
            builder.AddAttribute(90, "scope", "col");
            builder.AddContent(91, Local["DOCUMENT_TYPE_VAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(92, "\n                        ");
            builder.OpenElement(93, "th");
            builder.AddAttribute(94, "scope", "col");
            // Right-aligned to line up with the bold line-total cells beneath it.
            builder.AddAttribute(95, "class", "text-right");
            builder.AddContent(96, Local["DOCUMENT_TYPE_PRICE"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(97, "\n                ");
            builder.OpenElement(98, "tbody");
            // An empty collection yields an empty tbody, and both totals then sum to zero.
            foreach (DocumentItemModel item in DocumentData.DocumentItems)
            {
                // The same sequence numbers repeat on every iteration and no key is set, so the
                // renderer matches rows by position when the list changes.
                builder.OpenElement(99, "tr");
                builder.OpenElement(100, "td");
                builder.AddContent(101, item.Identifier);
                builder.CloseElement();
                builder.AddMarkupContent(102, "\n                            ");
                builder.OpenElement(103, "td");
                // The image is emitted only when Image is non-null. A zero-length array still
                // produces an img tag whose data URI has an empty payload.
                if (item.Image != null)
                {
                    string base64 = Convert.ToBase64String(item.Image, 0, item.Image.Length);
                    // Builds an inline data URI from the MIME type and the Base64 bytes, for
                    // example "data:image/png;base64,…", so no separate image request is made.
                    string source = "data:" + item.ImageType + ";base64," + base64;
                    builder.OpenElement(104, "img");
                    builder.AddAttribute(105, "width", "100");
                    builder.AddAttribute(106, "height", "100");
                    builder.AddAttribute(107, "style", "margin-right: 10px");
                    builder.AddAttribute(108, "src", source);
                    builder.CloseElement();
                }
                builder.OpenElement(109, "span");
                builder.AddContent(110, item.Name);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(111, "\n                            ");
                builder.OpenElement(112, "td");
                builder.AddContent(113, item.Qty);
                builder.CloseElement();
                builder.AddMarkupContent(114, "\n                            ");
                builder.OpenElement(115, "td");
                // The fourth cell, under the DOCUMENT_TYPE_UM header, holds the unit price. N2
                // uses the current culture, so 1234.5 shows as "1,234.50" under en-US.
                builder.AddContent(116, string.Format("{0:N2}", item.UnitPrice));
                builder.CloseElement();
                builder.AddMarkupContent(117, "\n                            ");
                builder.OpenElement(118, "td");
                // The discount is stored as a whole percentage, and the P format multiplies by 100
                // again. Dividing by 100m first makes 15 render as "15.00%" under en-US instead of
                // "1,500.00%".
                builder.AddContent(119, string.Format("{0:P2}", item.DiscountPercentage / 100m));
                builder.CloseElement();
                builder.AddMarkupContent(120, "\n                            ");
                builder.OpenElement(121, "td");
                // VatBase is the net amount, so the VAT shown is gross minus net; LineTotal 122
                // with VatBase 100 shows "22.00".
                builder.AddContent(122, string.Format("{0:N2}", item.LineTotal - item.VatBase));
                builder.CloseElement();
                builder.AddMarkupContent(123, "\n                            ");
                builder.OpenElement(124, "td");
                builder.AddAttribute(125, "class", "text-primary text-right font-weight-bold");
                builder.AddContent(126, string.Format("{0:N2}", item.LineTotal));
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes tbody, table and the table-responsive wrapper, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Notes and totals
            decimal totalWithoutVat = DocumentData.DocumentItems.Sum(x => x.VatBase);
            // Both totals are recomputed from the items with the same formulas the row cells use,
            // so they agree with the VAT column. For example, rows of 100/122 and 50/61 give
            // 150.00 net and 33.00 VAT.
            decimal totalVat = DocumentData.DocumentItems.Sum(x => x.LineTotal - x.VatBase);

            builder.AddMarkupContent(127, "\n\n        \n        ");
            builder.OpenElement(128, "div");
            builder.AddAttribute(129, "class", "card-body pt-0 mx-25");
            builder.AddMarkupContent(130, "<hr>\n            ");
            builder.OpenElement(131, "div");
            builder.AddAttribute(132, "class", "row");
            builder.OpenElement(133, "div");
            builder.AddAttribute(134, "class", "col-4 col-sm-6 mt-75");
            builder.OpenElement(135, "p");
            // The note is added as encoded text, so any tags in Mem appear literally and its line
            // breaks collapse as ordinary HTML whitespace.
            builder.AddContent(136, DocumentData.Mem);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(137, "\n                ");
            builder.OpenElement(138, "div");
            builder.AddAttribute(139, "class", "col-8 col-sm-6 d-flex justify-content-end mt-75");
            builder.OpenElement(140, "div");
            builder.AddAttribute(141, "class", "invoice-subtotal");

            builder.OpenElement(142, "div");
            builder.AddAttribute(143, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(144, "span");
            builder.AddAttribute(145, "class", "invoice-title");
            // Only the first title carries the right margin, and the flex justify-between on each
            // row spreads titles and values apart.
            builder.AddAttribute(146, "style", "margin-right: 30px");
            builder.AddContent(147, Local["DOCUMENT_TYPE_TOTAL_WITHOUT_VAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(148, "\n                            ");
            builder.OpenElement(149, "span");
            builder.AddAttribute(150, "class", "invoice-value");
            builder.AddContent(151, string.Format("{0:N2}", totalWithoutVat));
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(152, "\n                        ");
            builder.OpenElement(153, "div");
            builder.AddAttribute(154, "class", "invoice-calc d-flex justify-content-between");
            builder.OpenElement(155, "span");
            builder.AddAttribute(156, "class", "invoice-title");
            builder.AddContent(157, Local["DOCUMENT_TYPE_TOTAL_VAT"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(158, "\n                            ");
            builder.OpenElement(159, "span");
            builder.AddAttribute(160, "class", "invoice-value");
            builder.AddContent(161, string.Format("{0:N2}", totalVat));
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(162, "\n                        <hr>\n                        ");
            builder.OpenElement(163, "div");
            builder.AddAttribute(164, "class", "invoice-calc d-flex justify-content-between text-primary font-weight-bold");
            builder.OpenElement(165, "span");
            builder.AddAttribute(166, "class", "invoice-title");
            builder.AddContent(167, Local["DOCUMENT_TYPE_TOTAL"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(168, "\n                            ");
            builder.OpenElement(169, "span");
            builder.AddAttribute(170, "class", "invoice-value");
            // The grand total is taken from DocumentData.Total rather than from the two sums
            // above. If the stored total differs from net plus VAT, both figures are shown as
            // given; for example, 150.00 + 33.00 beside a stored 182.99.
            builder.AddContent(171, string.Format("{0:N2}", DocumentData.Total));
            builder.CloseElement();
            builder.CloseElement();

            // Six closes unwind, in order, the subtotal block, its column, the row, the footer
            // card-body, card-content and the outer card.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
