/*
 * Loads one document from the API by its route Guid, builds a two-level breadcrumb, copies notes
 * stored as JSON in the document's Mem field onto the document and its items, and then loads the
 * related documents. The steps run one after another in OnInitializedAsync, so the relations
 * request starts only after the note merge has finished.
 */
using B2BAdmin.ViewModels;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Text.Json;
using System.Linq;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;

namespace B2BAdmin50.Pages
{
    public partial class Document : B2BAdmin50.Components.BaseGridComponent<B2BAdmin.ViewModels.DocumentModel>
    {
        [Inject] IAccessTokenProvider TokenProvider { get; set; }
        [Inject] HttpClient http { get; set; }
        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        [Parameter]
        public System.Guid DocumentUid { get; set; }

        [Parameter]
        public string DocumentTypeName { get; set; }

        public B2BAdmin.ViewModels.DocumentModel DocumentData { get; set; }


        public List<DocumentModel> DocumentRelationsData { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // GetFromJsonAsync throws on a non-success status, and in that case neither the
            // breadcrumb nor the relations request is reached.
            DocumentData = await http.GetFromJsonAsync<B2BAdmin.ViewModels.DocumentModel>(
                    $"{Configuration["BasePath"]}api/GetDocument?DocumentUid=" + DocumentUid.ToString(), clv);

            if (DocumentData != null)
            {   //build breadcrumb
                // The first crumb links to the list for this document's type, and the second links
                // back to this page. The second crumb's label falls back to "WEB-" plus the ID
                // when Reference is empty, so an ID of 42 shows as WEB-42.
                BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
                {
                    new BreadcrumbPages()
                    {
                        Name = DocumentTypeName,
                        Uri = "/Documents/" + DocumentData.DocumentType.ToString()
                    },
                    new BreadcrumbPages()
                    {
                        Name = !string.IsNullOrEmpty(DocumentData.Reference) ? DocumentData.Reference : "WEB-" + DocumentData.ID.ToString(),
                        Uri = "/Document/" + DocumentUid.ToString() + "/" + DocumentTypeName
                    }
                });
            }

            // A null or empty Mem skips the merge, and the notes stay as they were loaded.
            if (DocumentData != null && !string.IsNullOrEmpty(DocumentData.Mem))
            {
                // Any exception in this block is caught and only logged, including one from a null
                // productNotes list or DocumentItems. Notes copied before the failure stay in
                // place.
                try
                {
                    BasketNote basketNote = JsonConvert.DeserializeObject<BasketNote>(DocumentData.Mem);
                    DocumentData.Note = basketNote.basketNote;
                    
                    foreach (ProductNote productNote in basketNote.productNotes)
                    {
                        System.Console.WriteLine($"{productNote.ident} => {productNote.note}");
                        // Only the first item whose Identifier equals the note's ident gets the
                        // note, and a note that matches no item is dropped.
                        DocumentItemModel findItem = DocumentData.DocumentItems.Where(ex => ex.Identifier == productNote.ident).FirstOrDefault();
                        if (findItem != null)
                        {
                            findItem.Note = productNote.note;
                        }
                    }
                }
                catch
                {
                    System.Console.WriteLine($"Error during deserialize order note");
                }
            }

            // This request runs even when DocumentData is null, because it only uses the route
            // Guid.
            DocumentRelationsData = await http.GetFromJsonAsync<List<DocumentModel>>(
                    $"{Configuration["BasePath"]}api/GetDocumentRelations?DocumentUid=" + DocumentUid.ToString(), clv);

        }

        /// <summary>
        /// Matches the JSON held in Mem: one note for the whole basket plus a list of per-product
        /// notes keyed by ident.
        /// </summary>
        public class BasketNote
        {
            public string basketNote { get; set; }

            public List<ProductNote> productNotes { get; set; }
        }

        public class ProductNote
        {
            public string ident { get; set; }

            public string note { get; set; }
        }
    }
}
