/*
 * Shows a heading and an ExcelDataUploader component, and passes it an upload URI and a delete URI
 * built from the configured base path. Both URIs are set in OnInitializedAsync before its first
 * await, so they are already filled in when BuildRenderTree first passes them to the uploader.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Models;
using Blazored.LocalStorage;
using B2BAdmin50.Helpers;
using B2BAdmin50.Components;
using IConfiguration = Microsoft.Extensions.Configuration.IConfiguration;

namespace B2BAdmin50.Pages
{
  [Route("/testuploadpage")]
  public class TestUploadPage : ComponentBase
  {

    private string uploadUri;
    private string deleteUri;
    [Inject] private HttpClient Http { get; set; }
    [Inject] private ILocalStorageService localStore { get; set; }
    [Inject] private B2BAdmin.ViewModels.CreateDiscountWizardModel WizardModel { get; set; }
    [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }
    [Inject] private IConfiguration Configuration { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.AddMarkupContent(0, "<h5>upload test</h5>\n\n\n");
      builder.OpenComponent<ExcelDataUploader>(1);
      builder.AddAttribute(2, "UploadUri", this.uploadUri);
      builder.AddAttribute(3, "DeleteUri", this.deleteUri);
      builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
      this.uploadUri = this.Configuration["BasePath"] + "api/UploadData";
      this.deleteUri = this.Configuration["BasePath"] + "api/DeleteData";

      await base.OnInitializedAsync();
    }
  }
}
