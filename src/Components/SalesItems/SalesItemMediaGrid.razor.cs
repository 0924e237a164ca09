/*
 * Renders a card with a file uploader above a paged, filterable, sortable Syncfusion grid that
 * lists the images and PDFs of one sales item, loaded through an OData V4 data manager. Each
 * uploaded file is read into memory and posted as JSON to UploadMediaUrl; the grid refreshes on
 * success, and a localized error message is set on failure. Up and down buttons in each row send
 * the row to an order endpoint with an offset of -1 or 1, then reload the grid. The grid reference
 * captured during rendering is shared by the upload and move handlers. SalesItemId is put into the
 * request headers during initialization, and the data manager sends those headers with its grid
 * requests.
 */
using B2BAdmin.Models;
using B2BAdmin50.Localization;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Grids = Syncfusion.Blazor.Grids;

namespace B2BAdmin50.Components.SalesItems
{
    /// <summary>
    /// Builds its markup by hand in BuildRenderTree instead of through a Razor template, and
    /// inherits header data, API URL, paging defaults, error message and grid event handlers from
    /// BaseGridComponent.
    /// </summary>
    public class SalesItemMediaGrid : BaseGridComponent<SalesItemImage>
    {
        /// <summary>
        /// Web defaults write camelCase property names and read them case-insensitively, for every
        /// POST and PUT in this component.
        /// </summary>
        private System.Text.Json.JsonSerializerOptions jsonOptions = new(System.Text.Json.JsonSerializerDefaults.Web);
        /// <summary>
        /// Set by the component reference capture inside BuildRenderTree, so it stays null until
        /// the first render has finished.
        /// </summary>
        private Grids.SfGrid<SalesItemImage> grid;
        /// <summary>
        /// Sent as a request header so the data source can return only this item's media.
        /// </summary>
        [Parameter]
        public Guid SalesItemId { get; set; }

        /// <summary>
        /// Endpoint that receives one POST per uploaded file.
        /// </summary>
        [Parameter]
        public string UploadMediaUrl { get; set; }

        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// The sequence numbers are literal constants that Blazor uses to match nodes between
        /// renders, so each source position must keep its own unchanging number; gaps in the
        /// numbering do no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card mt-1");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "row");
            // AutoUpload starts uploading as soon as files are chosen, and the ValueChange event
            // wired below hands each file's stream to OnUploaderChange.
            builder.OpenComponent<SfUploader>(10);
            builder.AddAttribute(11, "AutoUpload", true);
            builder.AddAttribute(12, "DirectoryUpload", false);
            builder.AddAttribute(13, "Multiple", "true");
            // Only these extensions can be chosen; the image column's template below renders PDFs
            // and images differently.
            builder.AddAttribute(14, "AllowedExtensions", ".jpg,.pdf,.png");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(uploaderBuilder =>
            {
                uploaderBuilder.OpenComponent<UploaderEvents>(16);
                uploaderBuilder.AddAttribute(17, "ValueChange", EventCallback.Factory.Create<UploadChangeEventArgs>(this, OnUploaderChange));
                uploaderBuilder.AddAttribute(18, "OnFailure", EventCallback.Factory.Create<FailureEventArgs>(this, OnUploaderFailure));
                uploaderBuilder.AddAttribute(19, "OnActionComplete", EventCallback.Factory.Create<ActionCompleteEventArgs>(this, OnUploaderActionComplete));
                uploaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            builder.OpenComponent<Grids.SfGrid<SalesItemImage>>(23);
            builder.AddAttribute(24, "ID", "Grid");
            // Delete is the only toolbar action, matching the edit settings below, where editing
            // is turned off and deletions first show a confirmation dialog.
            builder.AddAttribute(25, "Toolbar", (object)new List<string> { "Delete" });
            builder.AddAttribute(26, "AllowSelection", true);
            builder.AddAttribute(27, "AllowPaging", true);
            builder.AddAttribute(28, "AllowFiltering", true);
            builder.AddAttribute(29, "AllowExcelExport", true);
            builder.AddAttribute(30, "AllowSorting", true);
            builder.AddAttribute(31, "Width", "100%");
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<Grids.GridEvents<SalesItemImage>>(33);
                gridBuilder.AddAttribute(34, "OnActionFailure", EventCallback.Factory.Create<Grids.FailureEventArgs>(this, OnGridFail<SalesItemImage>));
                gridBuilder.AddAttribute(35, "OnActionComplete", EventCallback.Factory.Create<Grids.ActionEventArgs<SalesItemImage>>(this, OnGridSuccess<SalesItemImage>));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<Grids.GridEditSettings>(37);
                gridBuilder.AddAttribute(38, "AllowAdding", true);
                gridBuilder.AddAttribute(39, "AllowEditing", false);
                gridBuilder.AddAttribute(40, "AllowDeleting", true);
                gridBuilder.AddAttribute(41, "ShowDeleteConfirmDialog", true);
                gridBuilder.AddAttribute(42, "Mode", (object)Grids.EditMode.Dialog);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<Grids.GridPageSettings>(44);
                gridBuilder.AddAttribute(45, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(46, "PageSize", (object)DefaultPageSize);
                gridBuilder.CloseComponent();

                // With the OData V4 adaptor, paging, filtering and sorting become query options on
                // requests to ApiUrl, and HeaderData, including SalesItemId, goes with each
                // request.
                gridBuilder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(48);
                gridBuilder.AddAttribute(49, "Headers", (object)(IDictionary<string, string>)HeaderData);
                gridBuilder.AddAttribute(50, "Url", (string)ApiUrl);
                gridBuilder.AddAttribute(51, "Adaptor", (object)Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<Grids.GridFilterSettings>(53);
                gridBuilder.AddAttribute(54, "Type", (object)Grids.FilterType.Menu);
                gridBuilder.CloseComponent();

                // Initial sort is ascending on the Order field, so rows appear in their stored
                // display order.
                gridBuilder.OpenComponent<Grids.GridSortSettings>(56);
                gridBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(sortBuilder =>
                {
                    sortBuilder.OpenComponent<Grids.GridSortColumns>(58);
                    sortBuilder.AddAttribute(59, "ChildContent", (RenderFragment)(sortColumnBuilder =>
                    {
                        sortColumnBuilder.OpenComponent<Grids.GridSortColumn>(60);
                        sortColumnBuilder.AddAttribute(61, "Field", "Order");
                        sortColumnBuilder.AddAttribute(62, "Direction", (object)Grids.SortDirection.Ascending);
                        sortColumnBuilder.CloseComponent();
                    }));
                    sortBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<Grids.GridColumns>(64);
                gridBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    // Hidden primary key that the grid uses to identify the row being deleted.
                    columnBuilder.OpenComponent<Grids.GridColumn>(66);
                    columnBuilder.AddAttribute(67, "Field", "uid");
                    columnBuilder.AddAttribute(68, "HeaderText", "Id");
                    columnBuilder.AddAttribute(69, "IsPrimaryKey", true);
                    columnBuilder.AddAttribute(70, "Visible", false);
                    columnBuilder.AddAttribute(71, "Width", "10");
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<Grids.GridColumn>(73);
                    columnBuilder.AddAttribute(74, "Field", "Imagesrc");
                    columnBuilder.AddAttribute(75, "HeaderText", Local["SalesItemDetails_Media_Image"].Value);
                    columnBuilder.AddAttribute(76, "AllowFiltering", false);
                    columnBuilder.AddAttribute(77, "Width", "50");
                    // PDFs show a fixed placeholder picture; any other type becomes a data URI,
                    // e.g. image_type "image/png" and bytes {1,2,3} give
                    // "data:image/png;base64,AQID".
                    columnBuilder.AddAttribute(78, "Template", (RenderFragment<object>)(context => imageBuilder =>
                    {
                        var image = context as SalesItemImage;
                        if (image.image_type.Contains("pdf"))
                        {
                            imageBuilder.AddMarkupContent(79, "<div class=\"image im\"><img width=\"100\" height=\"100\" src=\"images/pdf_picture.jpg\"></div>");
                            return;
                        }

                        string source = "data:" + image.image_type + ";base64,";
                        // With no bytes, the src stays just the prefix, such as
                        // "data:image/png;base64,", and the browser shows no picture.
                        if (image.image != null)
                            source += Convert.ToBase64String(image.image);

                        imageBuilder.OpenElement(80, "div");
                        imageBuilder.AddAttribute(81, "class", "image im");
                        imageBuilder.OpenElement(82, "img");
                        imageBuilder.AddAttribute(83, "width", "100");
                        imageBuilder.AddAttribute(84, "height", "100");
                        imageBuilder.AddAttribute(85, "src", source);
                        imageBuilder.CloseElement();
                        imageBuilder.CloseElement();
                    }));
                    // An empty filter template, together with AllowFiltering false, leaves this
                    // column with no filter UI.
                    columnBuilder.AddAttribute(86, "FilterTemplate", (RenderFragment<object>)(context => filterBuilder => { }));
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<Grids.GridColumn>(88);
                    columnBuilder.AddAttribute(89, "Field", "TYPE");
                    columnBuilder.AddAttribute(90, "HeaderText", Local["SalesItemDetails_Media_Type"].Value);
                    columnBuilder.AddAttribute(91, "Width", "15");
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<Grids.GridColumn>(93);
                    columnBuilder.AddAttribute(94, "Field", "order");
                    columnBuilder.AddAttribute(95, "HeaderText", Local["SalesItemDetails_Media_Order"].Value);
                    columnBuilder.AddAttribute(96, "Width", "20");
                    columnBuilder.AddAttribute(97, "Type", (object)Grids.ColumnType.Number);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<Grids.GridColumn>(99);
                    columnBuilder.AddAttribute(100, "Width", "5");
                    // Unlabeled column with up and down buttons; each lambda captures its own
                    // row's item, so a click moves exactly that row.
                    columnBuilder.AddAttribute(101, "Template", (RenderFragment<object>)(context => buttonBuilder =>
                    {
                        var item = context as SalesItemImage;
                        buttonBuilder.OpenElement(102, "div");
                        buttonBuilder.AddAttribute(103, "class", "d-flex justify-content-between");
                        buttonBuilder.OpenElement(104, "button");
                        buttonBuilder.AddAttribute(105, "class", "bx bx-upvote");
                        buttonBuilder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MoveUp(item)));
                        buttonBuilder.CloseElement();
                        buttonBuilder.OpenElement(108, "button");
                        buttonBuilder.AddAttribute(109, "class", "bx bx-downvote");
                        buttonBuilder.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MoveDown(item)));
                        buttonBuilder.CloseElement();
                        buttonBuilder.CloseElement();
                    }));
                    columnBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // The capture must sit inside the open grid component, before CloseComponent, so that
            // grid receives the SfGrid instance.
            builder.AddComponentReferenceCapture(111, value => grid = (Grids.SfGrid<SalesItemImage>)value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The base initialization runs first, then SalesItemId is added to HeaderData, so the
        /// header is present before the grid's data manager first asks for data.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            //Add salesItemid to filter for corresponding pictures.
            HeaderData.Add("SalesItemId", SalesItemId.ToString());
        }

        /// <summary>
        /// Each chosen file becomes its own request: its stream is copied into a MemoryStream and
        /// closed, then the bytes, the uploader's file Id as name, and the file type are posted as
        /// an ImageUploadModel. A failed upload sets ErrorMessage but the loop goes on with the
        /// remaining files, so a batch can partly succeed, and the last failure's message stays.
        /// </summary>
        private async Task OnUploaderChange(UploadChangeEventArgs args)
        {
            foreach (var file in args.Files)
            {
                var memoryStream = new MemoryStream();
                file.Stream.WriteTo(memoryStream);
                file.Stream.Close();

                ImageUploadModel imgModel = new ImageUploadModel
                {
                    Image = memoryStream.ToArray(),
                    ImageName = file.FileInfo.Id,
                    ImageType = file.FileInfo.Type
                };

                // A success refreshes the grid after each file, so new rows appear one by one as
                // their uploads complete.
                if ((await Http.PostAsJsonAsync(UploadMediaUrl, imgModel, jsonOptions)).IsSuccessStatusCode)
                    grid.Refresh();
                else
                    ErrorMessage = Local["SalesItemDetails_Media_ErrorMessage"];
            }
        }

        private void OnUploaderFailure(FailureEventArgs args) { }

        private void OnUploaderActionComplete(ActionCompleteEventArgs args) { }

        /// <summary>
        /// Builds the URL from the BasePath setting, e.g. BasePath "/" gives
        /// "/api/SalesItemImageOrder/-1", so BasePath must end with a slash. The grid reloads after
        /// the PUT whatever its status, so the row order shown always comes from the server.
        /// </summary>
        private async Task MoveUp(SalesItemImage item)
        {
            string url = Configuration["BasePath"] + "api/SalesItemImageOrder/-1";
            await Http.PutAsJsonAsync(url, item, jsonOptions);
            await grid.Refresh();
        }

        /// <summary>
        /// Same as MoveUp with an offset of 1 instead of -1; the whole row item is sent as the
        /// body.
        /// </summary>
        private async Task MoveDown(SalesItemImage item)
        {
            string url = Configuration["BasePath"] + "api/SalesItemImageOrder/1";
            await Http.PutAsJsonAsync(url, item, jsonOptions);
            await grid.Refresh();
        }
    }
}
