/*
 * Renders the document list page for one numeric document type taken from the route. On every
 * parameter update it first resolves a localized heading for the type and then gives the
 * breadcrumb service a one-item path back to this page, so both use the same name. The render tree
 * wraps that heading in a card and hands the name and type to a nested DocumentList. Only type
 * 1901 also gets an explicit column list.
 */
using System.Collections.Generic;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The int constraint means a non-numeric segment, such as /Documents/abc, does not match this
    /// page.
    /// </summary>
    [Route("/Documents/{Type:int}")]
    public class AllDocuments : BaseComponent
    {
        [Parameter] public int Type { get; set; }

        [Inject] private IStringLocalizer<Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Written only by SetDocumentTypeName, so a type without a case keeps its previous value,
        /// which is null before any known type has been seen.
        /// </summary>
        public string DocumentTypeName { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "id", "basic-datatable");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-12");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "card-header");

            builder.OpenElement(10, "h4");
            builder.AddAttribute(11, "class", "card-title");
            builder.AddContent(12, DocumentTypeName);
            builder.CloseElement();

            builder.AddMarkupContent(13, "\n                    ");

            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "card-text");
            builder.AddContent(16, Local[""].Value);
            builder.CloseElement();

            builder.CloseElement();

            builder.AddMarkupContent(17, "\n                ");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "card-content");

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "card-body card-dashboard");
            builder.AddMarkupContent(22, "<p class=\"card-text\"></p>\n                        ");

            builder.OpenComponent<DocumentList>(23);
            builder.AddAttribute(24, "DocumentTypeName", DocumentTypeName);
            // With Type 1901 seven named columns are passed; every other type passes null for
            // Columns.
            builder.AddAttribute(25, "Columns", Type == 1901
                ? new List<string> { "ID", "ApplicationName", "ClientName", "Date", "Reference", "CreateUserName", "DocumentState" }
                : null);
            builder.AddAttribute(26, "DocumentType", (int?)Type);
            builder.CloseComponent();

            // These six calls close, in order, card-body, card-content, card, col-12, row and the
            // section; card-header was already closed after its paragraph.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The name must be resolved before the breadcrumb is built, or the entry would carry the
        /// name of the previous type. For example, Type 6 gives the orders name with Uri
        /// "/Documents/6".
        /// </summary>
        protected override void OnParametersSet()
        {
            SetDocumentTypeName();

            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>
            {
                new BreadcrumbPages { Name = DocumentTypeName, Uri = "/Documents/" + Type }
            });
        }

        /// <summary>
        /// Maps the four known type numbers 0, 6, 11 and 1901 to localizer keys; the indexer's
        /// result is stored as a string.
        /// </summary>
        private void SetDocumentTypeName()
        {
            switch (Type)
            {
                case 0:
                    DocumentTypeName = Local["DOCUMENT_TYPE_INVOICES"];
                    break;

                case 6:
                    DocumentTypeName = Local["DOCUMENT_TYPE_ORDERS"];
                    break;

                case 11:
                    DocumentTypeName = Local["DOCUMENT_TYPE_SUBSCRIPTION"];
                    break;
                case 1901:
                    DocumentTypeName = Local["DOCUMENT_TYPE_CLAIMS"];
                    break;

                default:
                    break;
            }
        }
    }
}
