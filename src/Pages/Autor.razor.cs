/*
 * Code-behind for a Blazor grid page of AutorModel records. On startup it sets a breadcrumb and
 * points the inherited grid's ApiUrl at the configured base path plus "api/Autors". The toolbar
 * handler starts an Excel export. The upload handler copies a base64 file payload into the held
 * autorModel, and RemoveImage sends a PUT to the API and then clears the image locally. Both
 * uploadStart and RemoveImage need autorModel to be set before they run.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;


namespace B2BAdmin50.Pages
{
    public partial class Autor : BaseGridComponent<AutorModel>
    {
        private JsonSerializerOptions SerializerOptions = new(JsonSerializerDefaults.Web);
        [Inject] private HttpClient Http { get; set; }

        [Inject]
        private LocalState localState { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public int idType { get; set; }

        private bool isVisible { get; set; }
        private bool DeleteConfirm { get; set; }

        private string uriGetContentHeader { get; set; }

        SfDialog Dialog;
        AutorModel autorModel;
        private string LastSubmitResult;
        /// <summary>
        /// The new modifier hides the inherited ToolbarClick. Only the item with id
        /// "Grid_excelexport" does anything here; other toolbar items are ignored.
        /// </summary>
        public new void ToolbarClick(ClickEventArgs args)
        {
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            BreadcrumbService.SetBreadcrumbPath(new() { new() { Name = Local["Breadcrumb_Authors"],
                                                                Uri = "/Settings/Manufacturers"} });

            // The parts are joined with no separator, so BasePath must end with "/".
            ApiUrl = Configuration["BasePath"] + "api/Autors";
        }

        public void ViewContent()
        {
            NavigationManager.NavigateTo("/Settings/Manufacturers", forceLoad: true);
        }

        private void uploadStart(UploadingEventArgs args)
        {

            string[] tipo = new string[] { ";base64," };
            // Splitting on the first ";base64," keeps the text after it, so
            // "data:image/png;base64,iVBO…" gives "iVBO…", which is then decoded to bytes. If the
            // marker is absent, only one part exists and indexing [1] throws.
            MemoryStream ms = new MemoryStream(Convert.FromBase64String(args.FileData.RawFile.ToString().Split(tipo, 2, StringSplitOptions.RemoveEmptyEntries)[1]));
            autorModel.AutorImage = ms.ToArray();
            autorModel.ImageType = args.FileData.Type;
            Console.WriteLine("saved image");

        }

        public async Task RemoveImage()
        {
            string pathRequest = Configuration["BasePath"] + "api/RemoveAutorImage(" + autorModel.Uid.ToString() +")";
            // The body is null, so the server identifies the author only by the Uid in the URL.
            await Http.PutAsJsonAsync<AutorModel>(pathRequest, null, SerializerOptions);
            // This runs after the request completes whatever its status code, because
            // PutAsJsonAsync does not throw on a non-success response.
            autorModel.AutorImage = null;
        }
    }
}
