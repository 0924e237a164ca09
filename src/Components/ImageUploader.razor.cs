/*
 * Shows a heading and a single-file uploader that uploads as soon as a file is picked. OnChange
 * copies each selected file's stream into a MemoryStream and then into a byte array that exists
 * only inside the loop body. The failure and action-complete methods have empty bodies.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http;
using System.IO;
using Microsoft.JSInterop;
using System.Net.Http.Json;
using System.Linq;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.Extensions.Configuration;
using Blazored.LocalStorage;
using B2BAdmin50.Helpers;
using B2BAdmin.Models;
using Syncfusion.Blazor.Inputs;

namespace B2BAdmin50.Components
{
    public class ImageUploader : BaseComponent
    {
        [Inject]
        private IJSRuntime JS { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        [Parameter]
        public string UploadUrl { get; set; }


        [Parameter]
        public string DeleteUrl { get; set; }

        /// <summary>
        /// Only ValueChange and OnActionComplete are bound as EventCallbacks to methods of this
        /// component. The uploader has no save URL of its own in this tree.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h5>ImageUploader</h5>\n\n\n\n\n\n\n\n");
            builder.OpenComponent<SfUploader>(1);
            builder.AddAttribute(2, "AutoUpload", true);
            builder.AddAttribute(3, "DirectoryUpload", false);
            builder.AddAttribute(4, "Multiple", "false");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(events =>
            {
                events.OpenComponent<UploaderEvents>(6);
                events.AddAttribute(7, "ValueChange", EventCallback.Factory.Create<UploadChangeEventArgs>(this, OnChange));
                events.AddAttribute(8, "OnFailured", "OnFailure");
                events.AddAttribute(9, "OnActionComplete", EventCallback.Factory.Create<ActionCompleteEventArgs>(this, OnActionComplete));
                events.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// For each selected file the stream is copied into memory and then closed. The resulting
        /// array is a local that is recreated on every pass through the loop.
        /// </summary>
        async Task OnChange(UploadChangeEventArgs args)
        {
            foreach (var file in args.Files)
            {
                var ms = new MemoryStream();

                file.Stream.WriteTo(ms);
                file.Stream.Close();
                var t= ms.ToArray();
            }
        }

        void OnFailure(FailureEventArgs args)
        {
            
        }

        void OnActionComplete(ActionCompleteEventArgs args)
        {
            
        }
     

 
    }
}
