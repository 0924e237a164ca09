/*
 * Loads one sales item's basic data into a form, edits it (including rich text through a
 * Syncfusion editor), and posts it back. On initialization the component fetches the item from
 * ApiGetUrl, binds it to a fresh EditContext, and then fetches the full author list. OnSaveClick
 * validates through that same EditContext, posts the model to ApiGetUrl, and sets InfoMessage or
 * ErrorMessage from the response status. The load must finish before saving, because validation
 * and the post both use the model instance that the current EditContext wraps.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.RichTextEditor;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.SalesItems
{
    public partial class SalesItemBasicInfoEdit : BaseComponent
    {
        /// <summary>
        /// Endpoint used both to read the item (GET) and to save it (POST).
        /// </summary>
        [Parameter]
        public string ApiGetUrl { get; set; }
        /// <summary>
        /// Source of the author list that is stored in localAuthors during initialization.
        /// </summary>
        [Parameter]
        public string ApiAllAuthorsUrl { get; set; }
        [Parameter]
        public string ApiAuthorsUrl { get; set; }

        [Parameter]
        public string ApiMeasuresUrl { get; set; }
       
        [Parameter]
        public Guid SalesItemId { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Toolbar commands shown by the rich text editor, in display order; removing an entry
        /// removes that button.
        /// </summary>
        private List<Syncfusion.Blazor.RichTextEditor.ToolbarItemModel> Tools = new List<Syncfusion.Blazor.RichTextEditor.ToolbarItemModel>()
         {
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Undo },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Redo },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Bold },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Italic },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Underline },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.StrikeThrough },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.FontName },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.FontSize },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.FontColor },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.BackgroundColor },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.LowerCase },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.UpperCase },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.SuperScript },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.SubScript },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Formats },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Alignments },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.OrderedList },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.UnorderedList },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Outdent },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Indent },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.CreateLink },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Image },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.CreateTable },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.FormatPainter },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Print },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Copy },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.PasteFromWord },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.SourceCode },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.FullScreen }
         };

        /// <summary>
        /// With the expand toolbar type, items that do not fit on the first toolbar row go into an
        /// expandable overflow area instead of being cut off.
        /// </summary>
        Syncfusion.Blazor.RichTextEditor.ToolbarType Tooltype = Syncfusion.Blazor.RichTextEditor.ToolbarType.Expand;
        /// <summary>
        /// Rebuilt each time model is replaced, since an EditContext tracks one fixed model
        /// instance.
        /// </summary>
        EditContext editContext { get; set; }
        EditForm editForm { get; set; }
        /// <summary>
        /// Starts as an empty instance so the form has something to bind before the server data
        /// arrives.
        /// </summary>
        SalesItemBasicInfoModel model { get; set; } = new SalesItemBasicInfoModel();
        List<BsAuthorModel> localAuthors = new List<BsAuthorModel>();
        protected override async Task OnInitializedAsync()
        {
            
            // Gives the form a context during the first render, which can happen while the awaits
            // below are still pending.
            editContext = new EditContext(model);
            await base.OnInitializedAsync();

            model = new SalesItemBasicInfoModel();
            // Replaces both model and editContext with the server copy; authors are only requested
            // after this completes.
            await LoadModel();
            // Replaces the empty initial list with the server's authors.
            localAuthors = await Http.GetFromJsonAsync<List<BsAuthorModel>>(ApiAllAuthorsUrl, clv);
        }
        /// <summary>
        /// Sends the UI language to remote data queries, for example "en" when the current culture
        /// is en-US; the culture is read once, when the component instance is created.
        /// </summary>
        public Syncfusion.Blazor.Data.Query RemoteQuery = new Syncfusion.Blazor.Data.Query().AddParams("language", System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        private async Task LoadModel()
        {
            // Throws if the request fails or the response is not a success status, so editContext
            // is not replaced in that case.
            model = await Http.GetFromJsonAsync<SalesItemBasicInfoModel>(ApiGetUrl, clv);
           
            // Without this, Validate and field tracking would keep working against the discarded
            // placeholder model.
            editContext = new EditContext(model);
        }

        private async Task OnSaveClick()
        {
            // Runs the validators on the model currently bound to editContext, which is the loaded
            // one after LoadModel.
            var validationOK = editContext.Validate();
            // Clears any error from an earlier attempt before this attempt's result is known.
            ErrorMessage = "";
            if (validationOK)
            {
              // A non-success status does not throw here; it is checked below, while network
              // failures still surface as exceptions.
              var updated=await Http.PostAsJsonAsync(ApiGetUrl, model, clv);
                
                if (updated.IsSuccessStatusCode)
                {
                    InfoMessage = Local["MSG_INFO_DATA_SAVED"];
                }
                else
                {
                    ErrorMessage = Local["DOCUMENT_TYPE_ERROR_MESSAGE"];
                }
            }
            // Runs after both branches and also when validation fails, so the messages set above
            // are assigned just before leaving for the list page.
            NavigationManager.NavigateTo($"/SalesItems", false);

        }



    }
}
