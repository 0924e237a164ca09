/*
 * Code-behind for a page that creates a new structured content header under the content type given
 * by TypeUid. On initialization it sets a three-level breadcrumb whose labels depend on Type: 0
 * and 1 get their own labels, and any other value leaves the breadcrumb unchanged. The form model
 * is filled as the user edits and by the upload handler, which stores the chosen image bytes and
 * MIME type. On a valid submit the model gets the route's TypeUid and a fresh Uid, is posted to
 * the API, and the user returns to the header list for the same type and name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.RichTextEditor;

namespace B2BAdmin50.Pages.CMS
{
    public partial class AddStructuredContentHeader : BaseComponent
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject] private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public Guid TypeUid { get; set; }

        [Parameter]
        public int Type { get; set; }

        [Parameter]
        public string Name { get; set; }

        /// <summary>
        /// Form model shared by the form, the upload handler and both API calls. Replacing the
        /// instance would drop an image that was already uploaded.
        /// </summary>
        private NewStructureContentNewsModel newStructureContentNewsModel = new NewStructureContentNewsModel();
        private EditContext _editContext;
        private string LastSubmitResult;

        #region RichTextEditor
        private ToolbarType Tooltype { get; set; } = ToolbarType.MultiRow;

        /// <summary>
        /// Commands in the order the rich text editor shows them; each Separator entry draws a
        /// divider between groups.
        /// </summary>
        private List<ToolbarItemModel> Tools = new List<ToolbarItemModel>()
        {
            new ToolbarItemModel() { Command = ToolbarCommand.Bold },
            new ToolbarItemModel() { Command = ToolbarCommand.Italic },
            new ToolbarItemModel() { Command = ToolbarCommand.Underline },
            new ToolbarItemModel() { Command = ToolbarCommand.Separator },
            new ToolbarItemModel() { Command = ToolbarCommand.Alignments },
            new ToolbarItemModel() { Command = ToolbarCommand.Separator },
            new ToolbarItemModel() { Command = ToolbarCommand.InsertImage },
            new ToolbarItemModel() { Command = ToolbarCommand.InsertLink },
            new ToolbarItemModel() { Command = ToolbarCommand.SourceCode },
            new ToolbarItemModel() { Command = ToolbarCommand.Undo },
            new ToolbarItemModel() { Command = ToolbarCommand.Undo },
            new ToolbarItemModel() { Command = ToolbarCommand.Separator },
            new ToolbarItemModel() { Command = ToolbarCommand.FontColor },
            new ToolbarItemModel() { Command = ToolbarCommand.BackgroundColor },
        };
        #endregion

        private string DropValue { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // All three breadcrumb URIs follow the pattern TypeUid/Type/Name; for example, Type 1
            // and Name "Promo" give "/CMS/Headers/{TypeUid}/1/Promo" for the middle entry.
            if (Type == 0)
            {
                BreadcrumbService.SetBreadcrumbPath(new List<Models.BreadcrumbPages>
                {
                    new Models.BreadcrumbPages{Name = Local["Breadcrumb_News"], Uri = "/CMS/Types/"+Type },
                    new Models.BreadcrumbPages{Name = Name, Uri = "/CMS/Headers/"+ TypeUid.ToString() + "/"+Type + "/" + Name},
                    new Models.BreadcrumbPages{Name = Local["Breadcrumb_News_New"], Uri = "/CMS/Header/New/"+ TypeUid.ToString() + "/"+Type + "/" + Name}
                });
            }
            else if(Type == 1)
            {
                BreadcrumbService.SetBreadcrumbPath(new List<Models.BreadcrumbPages>
                {
                    new Models.BreadcrumbPages{Name = Local["Breadcrumb_Baners"], Uri = "/CMS/Types/"+Type },
                    new Models.BreadcrumbPages{Name = Name, Uri = "/CMS/Headers/"+ TypeUid.ToString() + "/"+Type + "/" + Name},
                    new Models.BreadcrumbPages{Name = Local["Breadcrumb_Baners_New"], Uri = "/CMS/Header/New/"+ TypeUid.ToString() + "/"+Type + "/" + Name}
                });
            }
        }

        public async Task ValidFormSubmitted(EditContext editContext)
        {
            // BasePath is joined by plain concatenation, so it must end with a slash to produce a
            // well-formed ".../api/..." address.
            var clientUri =
                Configuration["BasePath"] + "api/PostStructuredContentHeader/";

            newStructureContentNewsModel.TypeUid = TypeUid;
            // A new Uid is made for each submit, so every submission posts a header with its own
            // identity.
            newStructureContentNewsModel.Uid = Guid.NewGuid();

            // Navigation starts only after the post has completed.
            await Http.PostAsJsonAsync(clientUri, newStructureContentNewsModel);
            NavigationManager.NavigateTo("/CMS/Headers/" + newStructureContentNewsModel.TypeUid.ToString()+"/"+ Type.ToString() + "/" + Name, false);
        }

        private void uploadStart(UploadingEventArgs args)
        {
            // RawFile holds a data URL such as "data:image/png;base64,AAAA". Splitting on
            // ";base64," with a limit of 2 puts the prefix at index 0 and the encoded payload at
            // index 1.
            string[] base64String = ((object)args.FileData.RawFile).ToString().
                Split(new[] { ";base64," }, 2, StringSplitOptions.RemoveEmptyEntries);
            MemoryStream stream = new(Convert.FromBase64String(base64String[1]));

            // The bytes stay in the model and are only sent to the server with the form submit.
            newStructureContentNewsModel.Image = stream.ToArray();
            newStructureContentNewsModel.ImageType = args.FileData.Type;
            Console.WriteLine("saved image");
        }
      
        public async Task RemoveImage()
        {
            // The model's current Uid is placed inside parentheses in the path, and a PUT with a
            // null body is sent.
            var clientUri = Configuration["BasePath"] + "api/RemoveStructureContentImage(" + newStructureContentNewsModel.Uid.ToString() + ")";
            await Http.PutAsJsonAsync<AutorModel>(clientUri, null);

            newStructureContentNewsModel.Image = null;
            // Re-renders the component so the cleared image is reflected without waiting for
            // another event.
            StateHasChanged();
        }
    }
}
