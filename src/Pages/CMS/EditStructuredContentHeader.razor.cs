/*
 * Renders an admin edit form for one structured-content header entry, loads that entry from the
 * API and saves it back. OnInitializedAsync builds the GET URI from the ContentUid route value,
 * fills newStructureContentNewsModel and sets a breadcrumb trail for Type 0 or 1. Until that model
 * arrives, BuildRenderTree draws only the empty card shell. BuildFormContent binds the text
 * inputs, uploader, date pickers and two rich text editors to that one model instance, so field
 * edits, uploadStart and RemoveImage all change the same object. ValidFormSubmitted posts that
 * object as JSON and then navigates back to the header list for the same type and name.
 */
using B2BAdmin.ViewModels;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using B2BAdmin50.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.JSInterop;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.IO;
using System.Net.Http.Headers;
using System.Text.Json;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Routing;
using Syncfusion.Blazor.RichTextEditor;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using System.Linq;
using System.Linq.Expressions;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Calendars;

namespace B2BAdmin50.Pages.CMS
{
    /// <summary>
    /// All five route segments are required: TypeUid and ContentUid must parse as GUIDs and Type as
    /// an int, or the route does not match. Name and Title are reused as they stand to rebuild the
    /// back link, the breadcrumb URIs and the navigation target after saving.
    /// </summary>
    [Route("/CMS/Header/Edit/{TypeUid:guid}/{ContentUid:guid}/{Type:int}/{Name}/{Title}")]
    public class EditStructuredContentHeader : BaseComponent
    {
        /// <summary>
        /// Identifies the entry to load. It is used to build the GET URI in OnInitializedAsync and
        /// the last breadcrumb URI.
        /// </summary>
        [Parameter]
        public Guid ContentUid { get; set; }

        /// <summary>
        /// Route type id used in the back link and breadcrumbs. After saving, navigation uses the
        /// loaded model's TypeUid instead.
        /// </summary>
        [Parameter]
        public Guid TypeUid { get; set; }

        /// <summary>
        /// Selects the breadcrumb label: 0 uses Breadcrumb_News and 1 uses Breadcrumb_Baners. Any
        /// other value sets no breadcrumb in this component.
        /// </summary>
        [Parameter]
        public int Type { get; set; }

        [Parameter]
        public string Name { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        [Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Holds the GET URI built in OnInitializedAsync: BasePath followed by
        /// api/GetStructureContentHeader(ContentUid).
        /// </summary>
        private string uriGetContentHeader { get; set; }

        /// <summary>
        /// The single model every control reads and writes. It stays null until the GET in
        /// OnInitializedAsync completes, which is why BuildRenderTree checks it before opening the
        /// EditForm.
        /// </summary>
        private B2BAdmin.ViewModels.NewStructureContentNewsModel newStructureContentNewsModel;

        private string DropValue { get; set; }

        private EditContext _editContext;

        public int TypeId;

        /// <summary>
        /// Builds the page by hand with RenderTreeBuilder. Each sequence number is a fixed literal
        /// so the renderer can match frames between renders; the numbers must stay unique within
        /// this method and must not be computed from runtime data.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-content");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body");
            builder.OpenElement(6, "form");
            builder.AddAttribute(7, "class", "form form-horizontal");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "form-body");
            // The first render happens before the awaited GET finishes, so only the five nested
            // wrapper elements appear. The form shows once the model has loaded and the component
            // renders again.
            if (newStructureContentNewsModel != null)
            {
                builder.OpenComponent<EditForm>(10);
                builder.AddAttribute(11, "Model", newStructureContentNewsModel);
                // ValidFormSubmitted runs only after the DataAnnotationsValidator inside the form
                // reports no errors.
                builder.AddAttribute(12, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, ValidFormSubmitted));
                // The ChildContent fragment ignores the EditContext it receives and always renders
                // BuildFormContent, which reads its fields straight from
                // newStructureContentNewsModel.
                builder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(179, "\n");
            // Hides the uploader's per-file status text. This style sits outside the null check,
            // so it is emitted even while the model is still loading.
            builder.AddMarkupContent(180, "<style>\n    .e-upload .e-upload-files .e-upload-file-list .e-file-container .e-file-status {\n        display: none\n    }\n</style>");
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Enables data-annotation validation for the model; this feeds the ValidationMessage
            // components added by AddValidationMessage.
            builder.OpenComponent<DataAnnotationsValidator>(14);
            builder.CloseComponent();

            // One row holds every label/field pair. It is closed just before the buttons block.
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row");

            // Name
            AddLabelColumn(builder, 18, Local["EditStructuredContentHeader_Name"].Value);
            // AddLabelColumn(18) uses sequence numbers 18 to 21, so this field column starts at
            // 23. Every later label call leaves the same gap of five, for example 35 to 40 and 149
            // to 154.
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-md-8 form-group");
            builder.OpenElement(25, "input");
            builder.AddAttribute(26, "type", "text");
            builder.AddAttribute(27, "class", "form-control required");
            builder.AddAttribute(28, "placeholder", Local["EditStructuredContentHeader_Name"].Value);
            // Two-way binding written by hand: the current Name is formatted into value, and
            // onchange writes the browser's string back to the model.
            builder.AddAttribute(29, "value", BindConverter.FormatValue(newStructureContentNewsModel.Name));
            builder.AddAttribute(30, "onchange", EventCallback.Factory.CreateBinder(this, value => newStructureContentNewsModel.Name = value, newStructureContentNewsModel.Name));
            // Marks value as updated by the browser, so the renderer keeps its copy in sync and
            // does not overwrite what the user typed.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            // Uses sequence numbers 32 and 33 and shows validation errors for the Name property,
            // which the expression identifies.
            AddValidationMessage(builder, 32, () => newStructureContentNewsModel.Name);
            builder.CloseElement();

            // Image
            AddLabelColumn(builder, 35, Local["EditStructuredContentHeader_Image"].Value);
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "col-md-8 form-group");
            // The uploader's ChildContent wires OnUploadStart to uploadStart, which copies the
            // picked file into the model. The async settings point at relative save and remove
            // endpoints.
            builder.OpenComponent<SfUploader>(42);
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(uploader =>
            {
                uploader.OpenComponent<UploaderEvents>(44);
                uploader.AddAttribute(45, "OnUploadStart", EventCallback.Factory.Create<UploadingEventArgs>(this, uploadStart));
                uploader.CloseComponent();
                uploader.OpenComponent<UploaderAsyncSettings>(47);
                uploader.AddAttribute(48, "SaveUrl", "api/SampleData/Save");
                uploader.AddAttribute(49, "RemoveUrl", "api/SampleData/Remove");
                uploader.CloseComponent();
            }));
            builder.CloseComponent();
            // The preview and delete button appear only when the model holds image bytes.
            // RemoveImage sets Image to null, which hides this block on the next render.
            if (newStructureContentNewsModel.Image != null)
            {
                // Rebuilds a data URL from the stored MIME type and bytes. For example, ImageType
                // image/png with 3 bytes gives data:image/png;base64, followed by 4 Base64
                // characters.
                string imageSource = string.Concat("data:", newStructureContentNewsModel.ImageType, ";base64,", Convert.ToBase64String(newStructureContentNewsModel.Image, 0, newStructureContentNewsModel.Image.Length));
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "image");
                builder.OpenElement(52, "img");
                builder.AddAttribute(53, "src", imageSource);
                builder.AddAttribute(54, "width", "300");
                builder.CloseElement();
                builder.AddMarkupContent(55, "\n");
                builder.OpenElement(56, "button");
                builder.AddAttribute(57, "class", "btn btn-outline-danger");
                // A click calls RemoveImage, which asks the API to delete the stored image before
                // clearing it locally.
                builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, RemoveImage));
                builder.AddMarkupContent(59, "<i class=\"bx bx-trash\"></i> ");
                builder.AddContent(60, Local["BTN_DELETEIMAGE"].Value);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // Description
            AddLabelColumn(builder, 62, Local["EditStructuredContentHeader_Description"].Value);
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "col-md-8 form-group");
            builder.OpenElement(69, "div");
            builder.AddAttribute(70, "class", "control-section");
            // Unlike the Content editor, the description editor has no Height and no image-upload
            // settings. It shares the same Tools list and Tooltype.
            builder.OpenComponent<SfRichTextEditor>(71);
            builder.AddAttribute(72, "Value", newStructureContentNewsModel.Description);
            builder.AddAttribute(73, "ValueChanged", EventCallback.Factory.Create<string>(this, value => newStructureContentNewsModel.Description = value));
            // ValueExpression identifies the bound property, so validation messages for
            // Description can be matched to this editor.
            builder.AddAttribute(74, "ValueExpression", (Expression<Func<string>>)(() => newStructureContentNewsModel.Description));
            builder.AddAttribute(75, "ChildContent", (RenderFragment)(editor =>
            {
                editor.OpenComponent<RichTextEditorToolbarSettings>(76);
                editor.AddAttribute(77, "Type", Tooltype);
                editor.AddAttribute(78, "Items", Tools);
                editor.CloseComponent();
            }));
            builder.CloseComponent();
            AddValidationMessage(builder, 80, () => newStructureContentNewsModel.Description);
            builder.CloseElement();
            builder.CloseElement();

            // Duration from
            AddLabelColumn(builder, 83, Local["EditStructuredContentHeader_DurationFrom"].Value);
            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "col-md-8 form-group");
            // From is bound as a non-nullable DateTime, so it always holds a value. To, below, is
            // DateTime? and can be left empty as null.
            builder.OpenComponent<SfDatePicker<DateTime>>(90);
            builder.AddAttribute(91, "Placeholder", Local["EditStructuredContentHeader_DateTime"].Value);
            builder.AddAttribute(92, "Value", newStructureContentNewsModel.From);
            builder.AddAttribute(93, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => newStructureContentNewsModel.From = value));
            builder.AddAttribute(94, "ValueExpression", (Expression<Func<DateTime>>)(() => newStructureContentNewsModel.From));
            builder.CloseComponent();
            builder.CloseElement();

            // Duration to
            AddLabelColumn(builder, 96, Local["EditStructuredContentHeader_DurationTo"].Value);
            builder.OpenElement(101, "div");
            builder.AddAttribute(102, "class", "col-md-8 form-group");
            builder.OpenComponent<SfDatePicker<DateTime?>>(103);
            builder.AddAttribute(104, "Placeholder", Local["EditStructuredContentHeader_DateTime"].Value);
            builder.AddAttribute(105, "Value", newStructureContentNewsModel.To);
            builder.AddAttribute(106, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => newStructureContentNewsModel.To = value));
            builder.AddAttribute(107, "ValueExpression", (Expression<Func<DateTime?>>)(() => newStructureContentNewsModel.To));
            builder.CloseComponent();
            builder.CloseElement();

            // Content
            AddLabelColumn(builder, 109, Local["EditStructuredContentHeader_Content"].Value);
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "col-md-8 form-group");
            // Images inserted through this editor's toolbar are uploaded to the configured
            // BasePath endpoint and referenced under the fixed storage Path.
            builder.OpenComponent<SfRichTextEditor>(116);
            builder.AddAttribute(117, "Height", "550px");
            builder.AddAttribute(118, "Value", newStructureContentNewsModel.Content);
            builder.AddAttribute(119, "ValueChanged", EventCallback.Factory.Create<string>(this, value => newStructureContentNewsModel.Content = value));
            builder.AddAttribute(120, "ValueExpression", (Expression<Func<string>>)(() => newStructureContentNewsModel.Content));
            builder.AddAttribute(121, "ChildContent", (RenderFragment)(editor =>
            {
                editor.OpenComponent<RichTextEditorImageSettings>(122);
                // BasePath is concatenated without a separator, as in every other URI built here,
                // so it must end with a slash.
                editor.AddAttribute(123, "SaveUrl", string.Format("{0}{1}", Configuration["BasePath"], "api/UploadStructureContentImage"));
                editor.AddAttribute(124, "Path", "https://content-storage.example/structure-content-images/");
                editor.CloseComponent();
                editor.OpenComponent<RichTextEditorEvents>(126);
                // ImageUploadSuccess only logs the response headers; it does not change the model.
                editor.AddAttribute(127, "OnImageUploadSuccess", EventCallback.Factory.Create<ImageSuccessEventArgs>(this, ImageUploadSuccess));
                editor.CloseComponent();
                editor.OpenComponent<RichTextEditorToolbarSettings>(129);
                editor.AddAttribute(130, "Type", Tooltype);
                editor.AddAttribute(131, "Items", Tools);
                editor.CloseComponent();
            }));
            builder.CloseComponent();
            AddValidationMessage(builder, 133, () => newStructureContentNewsModel.Content);
            builder.CloseElement();

            // Link
            builder.AddMarkupContent(136, "<div class=\"col-md-4\"><label>Link</label></div>\n");
            // CustomLink is bound the same way as Name, but its label is fixed text and its input
            // lacks the required class.
            builder.OpenElement(137, "div");
            builder.AddAttribute(138, "class", "col-md-8 form-group");
            builder.OpenElement(139, "input");
            builder.AddAttribute(140, "type", "text");
            builder.AddAttribute(141, "class", "form-control");
            builder.AddAttribute(142, "placeholder", "CustomLink");
            builder.AddAttribute(143, "value", BindConverter.FormatValue(newStructureContentNewsModel.CustomLink));
            builder.AddAttribute(144, "onchange", EventCallback.Factory.CreateBinder(this, value => newStructureContentNewsModel.CustomLink = value, newStructureContentNewsModel.CustomLink));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            AddValidationMessage(builder, 146, () => newStructureContentNewsModel.CustomLink);
            builder.CloseElement();

            // Active
            AddLabelColumn(builder, 149, Local["EditStructuredContentHeader_Active"].Value);
            builder.OpenElement(154, "div");
            builder.AddAttribute(155, "class", "col-md-8 form-group");
            builder.OpenElement(156, "div");
            builder.AddAttribute(157, "class", "custom-control custom-switch custom-control-inline mt-50");
            builder.OpenElement(158, "input");
            builder.AddAttribute(159, "type", "checkbox");
            builder.AddAttribute(160, "class", "custom-control-input");
            // This id must match the for attribute of the label added below, so that clicking the
            // label toggles the checkbox.
            builder.AddAttribute(161, "id", "customSwitch3");
            builder.AddAttribute(162, "checked", BindConverter.FormatValue(newStructureContentNewsModel.Active));
            // Active is a bool, so the binder parses the checkbox state. SetUpdatesAttributeName
            // therefore targets checked rather than value.
            builder.AddAttribute(163, "onchange", EventCallback.Factory.CreateBinder(this, value => newStructureContentNewsModel.Active = value, newStructureContentNewsModel.Active));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(164, "\n<label class=\"custom-control-label mr-1\" for=\"customSwitch3\"></label>");
            builder.CloseElement();
            builder.CloseElement();

            // Closes the row opened at sequence 16; the buttons that follow sit outside it.
            builder.CloseElement();

            // Buttons
            builder.OpenElement(166, "div");
            builder.AddAttribute(167, "style", "float: right");
            builder.AddAttribute(168, "class", "mb-2");
            builder.OpenElement(169, "a");
            builder.AddAttribute(170, "class", "btn btn-light");
            // The back link uses the route TypeUid, Type and Name, the same target as the second
            // breadcrumb entry.
            builder.AddAttribute(171, "href", "/CMS/Headers/" + TypeUid.ToString() + "/" + Type.ToString() + "/" + Name);
            builder.AddAttribute(172, "data-i18n");
            builder.AddContent(173, Local["BTN_BACK"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(174, "\n");
            // A plain submit input inside the EditForm triggers validation and, if the form is
            // valid, ValidFormSubmitted.
            builder.OpenElement(175, "input");
            builder.AddAttribute(176, "type", "submit");
            builder.AddAttribute(177, "class", "btn btn-lg btn-success");
            builder.AddAttribute(178, "value", Local["BTN_SAVE"].Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits a col-md-4 label cell using four consecutive sequence numbers, sequence through
        /// sequence+3. Callers must leave that range free.
        /// </summary>
        private static void AddLabelColumn(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "col-md-4");
            builder.OpenElement(sequence + 2, "label");
            builder.AddContent(sequence + 3, text);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds a ValidationMessage for the given property expression using sequence and
        /// sequence+1. TValue is inferred from the expression, for example string for Name.
        /// </summary>
        private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
        {
            builder.OpenComponent<ValidationMessage<TValue>>(sequence);
            builder.AddAttribute(sequence + 1, "For", field);
            builder.CloseComponent();
        }

        /// <summary>
        /// Posts the whole model, including any image bytes and rich-text HTML, then returns to the
        /// list page.
        /// </summary>
        public async Task ValidFormSubmitted(EditContext editContext)
        {
            string PostUri = Configuration["BasePath"] + "api/PostStructuredContentHeader/";

            // Navigation waits until this POST has completed.
            await Http.PostAsJsonAsync(PostUri, newStructureContentNewsModel, clv);
            // Uses the loaded model's TypeUid, while Type and Name still come from the route. The
            // false argument navigates client-side without forcing a full page load.
            NavigationManager.NavigateTo("/CMS/Headers/" + newStructureContentNewsModel.TypeUid.ToString() + "/" + Type.ToString()+ "/"+Name, false);
        }

        /// <summary>
        /// Reads the picked file as a data URL string such as data:image/png;base64,QUJD. It splits
        /// at the first ;base64, into at most two parts and decodes the second part (4 Base64
        /// characters give 3 bytes).
        /// </summary>
        private void uploadStart(UploadingEventArgs args)
        {
            string[] strings =((string)args.FileData.RawFile.ToString()).Split(new[] { ";base64," }, 2, StringSplitOptions.RemoveEmptyEntries);
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(strings[1]));
            // The decoded bytes and the file's MIME type replace any earlier image on the model.
            // They reach the API as part of the model in ValidFormSubmitted.
            newStructureContentNewsModel.Image = memoryStream.ToArray();
            newStructureContentNewsModel.ImageType = (string)args.FileData.Type;
            Console.WriteLine("saved image");
        }

        /// <summary>
        /// Both rich text editors share this toolbar type and the Tools list below.
        /// </summary>
        Syncfusion.Blazor.RichTextEditor.ToolbarType Tooltype = Syncfusion.Blazor.RichTextEditor.ToolbarType.MultiRow;

        /// <summary>
        /// Fourteen toolbar commands, shown in this order in both editors.
        /// </summary>
        List<ToolbarItemModel> Tools = new List<ToolbarItemModel>()
        {
        new ToolbarItemModel(){ Command = ToolbarCommand.Bold },
        new ToolbarItemModel(){ Command = ToolbarCommand.Italic },
        new ToolbarItemModel(){ Command = ToolbarCommand.Underline },
        new ToolbarItemModel(){ Command = ToolbarCommand.Formats },
        new ToolbarItemModel(){ Command = ToolbarCommand.Alignments },
        new ToolbarItemModel(){ Command = ToolbarCommand.OrderedList },
        new ToolbarItemModel(){ Command = ToolbarCommand.UnorderedList },
        new ToolbarItemModel(){ Command = ToolbarCommand.Indent },
        new ToolbarItemModel(){ Command = ToolbarCommand.Outdent },
        new ToolbarItemModel(){ Command = ToolbarCommand.CreateLink },
        new ToolbarItemModel(){ Command = ToolbarCommand.Image },
        new ToolbarItemModel(){ Command = ToolbarCommand.CreateTable },
        new ToolbarItemModel(){ Command = ToolbarCommand.LowerCase },
        new ToolbarItemModel(){ Command = ToolbarCommand.UpperCase },
        };

        protected override async Task OnInitializedAsync()
        {
            // Base initialisation runs first, then the entry is loaded, then the breadcrumbs are
            // set.
            await base.OnInitializedAsync();
            // Embeds ContentUid in parentheses, for example BasePath +
            // api/GetStructureContentHeader(guid).
            uriGetContentHeader = Configuration["BasePath"] + "api/GetStructureContentHeader(" + ContentUid.ToString() + ")";
            // The response is deserialised with clv. The form appears only after this assignment
            // makes the model non-null.
            newStructureContentNewsModel = await Http.GetFromJsonAsync< B2BAdmin.ViewModels.NewStructureContentNewsModel>(uriGetContentHeader, clv);
            //Breadcrumb
            if (Type == 0)
            {
                // Three-level trail for Type 0: the section, the list for Name, then this edit
                // page, whose URI rebuilds the current route from the parameters.
                BreadcrumbService.SetBreadcrumbPath(new List<B2BAdmin50.Models.BreadcrumbPages>
                    {
                        new B2BAdmin50.Models.BreadcrumbPages { Name = Local["Breadcrumb_News"],Uri="/CMS/Types/"+Type},
                        new B2BAdmin50.Models.BreadcrumbPages { Name = Name,Uri="/CMS/Headers/"+TypeUid+"/"+Type+"/"+Name},
                        new B2BAdmin50.Models.BreadcrumbPages { Name = Title,Uri="/CMS/Header/Edit/"+TypeUid+"/"+ContentUid+"/"+Type+"/"+Name+"/"+Title},
                });
            }
            //banners
            if (Type == 1)
            {
                // Type 1 builds the same three-level trail; only the localized first label
                // differs.
                BreadcrumbService.SetBreadcrumbPath(new List<B2BAdmin50.Models.BreadcrumbPages>
                    {
                        new B2BAdmin50.Models.BreadcrumbPages { Name = Local["Breadcrumb_Baners"],Uri="/CMS/Types/"+Type},
                        new B2BAdmin50.Models.BreadcrumbPages { Name = Name,Uri="/CMS/Headers/"+TypeUid+"/"+Type+"/"+Name},
                        new B2BAdmin50.Models.BreadcrumbPages { Name = Title,Uri="/CMS/Header/Edit/"+TypeUid+"/"+ContentUid+"/"+Type+"/"+Name+"/"+Title},
                });
            }
        }
        
        /// <summary>
        /// Only writes the upload response headers to the browser console.
        /// </summary>
        private void ImageUploadSuccess(ImageSuccessEventArgs args)
        {
            Console.WriteLine(args.Response.Headers.ToString());
        }

        /// <summary>
        /// Sends a PUT with a null AutorModel body to the remove endpoint, then clears Image
        /// locally once the request completes.
        /// </summary>
        public async Task RemoveImage()
        {
            // The URI embeds the loaded model's Uid, not the route ContentUid.
            string RemoveUri = Configuration["BasePath"] + "api/RemoveStructureContentImage(" + newStructureContentNewsModel.Uid.ToString() + ")";
            await Http.PutAsJsonAsync(RemoveUri, (AutorModel)null, clv);
            newStructureContentNewsModel.Image = null;
            // Requests a re-render so the preview image and delete button are removed.
            StateHasChanged();
        }

        public void ViewContent()
        {
            
        }
    }
}
