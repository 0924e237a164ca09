/*
 * Code-behind for a Blazor grid of sales item groups, built on BaseGridComponent. At
 * initialization it may add a SalesItemUid filter to QueryData, and it builds ApiUrl from BasePath
 * and the optional parent group uid. On every parameter change it fetches the parent group into
 * CurrentGroup, rebuilds ApiUrl and points an existing grid at the new URL. CurrentGroup is the
 * state shared by the image and save handlers: file select tags the upload request with the
 * group's Uid, the uploading handler decodes the file into CurrentGroup, and Save posts that
 * object back.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http.Json;
using static B2BAdmin.ViewModels.InventoryGridViewModel;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Syncfusion.Blazor.Data;
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.SalesItems
{
    public partial class SalesItemGroupGrid : BaseGridComponent<SalesItemGroupGridModel>
    {
        /// <summary>
        /// When set, OnInitializedAsync adds an equality filter on SalesItemUid to QueryData. Only
        /// initialization reads it, so a later change does not alter the filter.
        /// </summary>
        [Parameter] public Guid? SalesItemId { get; set; } = null;
        /// <summary>
        /// Picks the parent group. A value adds "/" plus the Guid in upper case to ApiUrl and
        /// causes CurrentGroup to be loaded. When null, ApiUrl ends at "api/salesitemgroup" and
        /// CurrentGroup stays null.
        /// </summary>
        [Parameter] public Guid? ParentSalesItemGroupUid { get; set; } = null;

        [Inject]
        HttpClient Http { get; set; }

        [Inject] IStringLocalizer<Admin> Local { get; set; }
        [Inject] IConfiguration Configuration { get; set; }

        /// <summary>
        /// Starts with no conditions. The result of Where is assigned back to this field.
        /// </summary>
        public Query QueryData = new Query();

        /// <summary>
        /// Separator entries split the toolbar into four groups: text styling, paragraph layout,
        /// link and image insertion, and undo/redo.
        /// </summary>
        private List<Syncfusion.Blazor.RichTextEditor.ToolbarItemModel> Tools = new List<Syncfusion.Blazor.RichTextEditor.ToolbarItemModel>()
        {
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
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Separator },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Formats },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Alignments },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.OrderedList },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.UnorderedList },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Outdent },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Indent },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Separator },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.CreateLink },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Image },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Separator },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Undo },
            new Syncfusion.Blazor.RichTextEditor.ToolbarItemModel() { Command = Syncfusion.Blazor.RichTextEditor.ToolbarCommand.Redo }
        };

        /// <summary>
        /// Holds the parent group's record from GetCurrentGroup. RemoveImage, Save and both upload
        /// handlers dereference it.
        /// </summary>
        public SalesItemGroupGridModel CurrentGroup { get; set; } = null;

        /// <summary>
        /// Set when a file is selected and cleared when uploadStart finishes.
        /// </summary>
        bool SpinnerVisible { get; set; } = false;
        void StartSpinner()
        {
            SpinnerVisible = true;
        }
        void StopSpinner()
        {
            SpinnerVisible = false;
        }

        protected override async Task OnInitializedAsync()
        {

            await base.OnInitializedAsync();

            if (SalesItemId.HasValue == true)
            {
                // The field name and "equal" operator are passed through to the grid's data query.
                // The final false argument turns off case-insensitive matching.
                QueryData = QueryData.Where("SalesItemUid", "equal", SalesItemId, false);
            }

            ApiUrl = Configuration["BasePath"] + "api/salesitemgroup" + (ParentSalesItemGroupUid.HasValue ? string.Format("/{0}", ParentSalesItemGroupUid.ToString().ToUpper()) : "");
        }

        protected override async Task OnParametersSetAsync()
        {
            // Cleared first because GetCurrentGroup assigns only when a parent uid is present.
            // Without this, a previous parent's record would survive a switch to no parent.
            CurrentGroup = null;

            await GetCurrentGroup();

            // Same formula as in initialization, recomputed because the parent uid may have
            // changed.
            ApiUrl = Configuration["BasePath"] + "api/salesitemgroup" + (ParentSalesItemGroupUid.HasValue ? string.Format("/{0}", ParentSalesItemGroupUid.ToString().ToUpper()) : "");

            // The grid may not exist yet on the first parameter pass. Once it does, its data
            // manager is re-pointed and Refresh reloads rows from the new URL.
            if (this.Grid != null)
            {
                this.Grid.DataManager.Url = this.ApiUrl;
                this.Grid.Refresh();
            }
        }

        async Task GetCurrentGroup()
        {
            if (ParentSalesItemGroupUid.HasValue == true)
            {
                // This uses the Guid's default lower-case text, while ApiUrl upper-cases it.
                var _uri = string.Format("{0}api/GetSalesItemGroup({1})", Configuration["BasePath"], ParentSalesItemGroupUid.ToString());
                var _currentgroup = await Http.GetFromJsonAsync<SalesItemGroupGridModel>(_uri, apiSettings);

                CurrentGroup = _currentgroup;
            }
        }

        private void onFileSelect(Syncfusion.Blazor.Inputs.SelectedEventArgs args)
        {
            StartSpinner();

            // Extra data sent with the upload: an authorization string and the Uid of the group
            // the file belongs to.
            args.CurrentRequest = new List<object>()
            {
                new { Bearer= "bearer " + apiSettings },
                new { Uid = CurrentGroup.Uid }
            };
        }

        private async void uploadStart(Syncfusion.Blazor.Inputs.UploadingEventArgs args)
        {
            // RawFile holds a data URL such as "data:image/png;base64,QUJD". A split of at most
            // two parts at ";base64," gives "QUJD" at index 1. Without that marker, index 1 does
            // not exist.
            var imgstr = args.FileData.RawFile.ToString().Split(new string[] { ";base64," }, 2, StringSplitOptions.RemoveEmptyEntries)[1];
            var data = Convert.FromBase64String(imgstr);
            // ToArray below copies the decoded bytes out of the stream into the model.
            MemoryStream ms = new(data);

            CurrentGroup.Image = ms.ToArray();
            // Keeps the file's MIME type next to the bytes.
            CurrentGroup.ImageType = args.FileData.Type;

            Console.WriteLine("saved image");

            StopSpinner();
        }


        public async Task RemoveImage()
        {
            // The server removes the stored image for this group's Uid.
            var uri = Configuration["BasePath"] + "api/RemoveSalesItemGroupImage(" + this.CurrentGroup.Uid.ToString() + ")";

            await Http.DeleteAsync(uri, apiSettings);

            // Clears the local copy so the page shows no image without reloading. StateHasChanged
            // then forces a re-render.
            this.CurrentGroup.Image = null;

            this.StateHasChanged();
        }

        public async void Save()
        {
            Console.WriteLine(CurrentGroup);

            // Posts the whole CurrentGroup, so image bytes decoded in uploadStart are sent along
            // with the other fields.
            string _url = Configuration["BasePath"] + "api/PostSalesItemGroup";

            await Http.PostAsJsonAsync(_url, CurrentGroup, apiSettings);
        }
    }
}
