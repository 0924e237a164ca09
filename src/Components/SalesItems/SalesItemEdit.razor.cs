/*
 * Drives an add-or-edit form for a sales item. On initialization it builds API URLs from the
 * configured base path, then either starts a blank model or loads the existing item, and loads the
 * root groups and the authors that feed the form. Saving validates the model and posts it. The
 * tree of groups is filled lazily as nodes are expanded, and uploaded images and a chosen master
 * item are written into the same model that is posted.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin.ViewModels;
using B2BAdmin.Models;
using B2BAdmin.ViewModels.Core;
using System.Text.Json;
using System.Web;
using B2BAdmin50.Localization;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Microsoft.AspNetCore.Authorization;


namespace B2BAdmin50.Components.SalesItems
{
    public partial class SalesItemEdit : BaseComponent
    {
        /// <summary>
        /// When null the form creates a new item; otherwise this id is appended to the fetch URL
        /// and the existing item is loaded.
        /// </summary>
        [Parameter]
        public Guid? SalesItemUid { get; set; }
        
        [Inject]
        NavigationManager NavManager { get; set; }
        [Inject]
        HttpClient Http { get; set; }
        [Inject]
        IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        IConfiguration Configuration { get; set; }
        
        public String ApiUrl { get; set; }
        private EditContext editContext { get; set; }
        private SalesItemEditModel itemModel { get; set; }
        public string ApiSalesItemGroupsUrl { get; set; }
        public string ApiSalesItemGroupsByParentUrl { get; set; }
        public string ApiAllSalesItemGroupsUrl { get; set; }
        public string ApiAddSalesItemUrl { get; set; }

        private List<SalesItemGroupModel> localGroupData;
        /// <summary>
        /// Ids of group nodes whose children have already been fetched, so expanding the same node
        /// again sends no second request.
        /// </summary>
        private List<Guid> loadedGroupNodes = new List<Guid>();

        private List<BsAuthorModel> localAuthors;
        public string ApiAllAuthorsUrl { get; set; }
        public string ApiMeasuresUrl { get; set; }
        public string ApiImageUploadUrl { get; set; }
        public Query QueryMesaureUnits = new Query();
        public Query QueryTreeView = new Query();
        public Query SubQueryTreeView = new Query();
        public string ApiSalesItemModelsUrl { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The model and edit context are created before the first await, so the form has a
            // non-null context to render while the loads below are still pending.
            itemModel = new SalesItemEditModel();

            editContext = new EditContext(itemModel);

            await base.OnInitializedAsync();

            

            // The base path is joined by plain concatenation, so the configured value needs a
            // trailing slash for these URLs to form.
            ApiUrl = Configuration["BasePath"] + "api/getsalesitem";
            if (SalesItemUid != null)
            {
                ApiUrl = ApiUrl + "/" + ((Guid)SalesItemUid).ToString();
            }

            ApiSalesItemGroupsUrl = Configuration["BasePath"] + "api/salesitemgroupmodels";
            ApiAllSalesItemGroupsUrl = Configuration["BasePath"] + "api/allsalesitemgroupmodels";

            ApiAddSalesItemUrl = Configuration["BasePath"] + "api/addsalesitem";

            ApiAllAuthorsUrl = Configuration["BasePath"] + "api/allauthors";

            ApiMeasuresUrl = Configuration["BasePath"] + "api/measureunit";
            ApiImageUploadUrl = Configuration["BasePath"] + "api/imageupload";
            ApiSalesItemGroupsByParentUrl = Configuration["BasePath"] + "api/salesitemgroupmodelsbyparent";
            ApiSalesItemModelsUrl = Configuration["BasePath"] + "api/salesitemmodels";

            /* ==  Odnosi se na item koji se edituje */
            if (SalesItemUid == null) // novi unos
            {
                itemModel = new SalesItemEditModel();
                editContext = new EditContext(itemModel);
            }
            else //update postojećeg
            {
                // Replacing the model also needs a new EditContext, because validation and field
                // state are tied to the model instance. If this request throws, initialization
                // stops and the groups and authors are not loaded.
                itemModel = await Http.GetFromJsonAsync<SalesItemEditModel>(ApiUrl, clv);
                editContext = new EditContext(itemModel);
            }



            /* === Stvari kojima serviramo edit komponentu === */
            localGroupData = await Http.GetFromJsonAsync<List<SalesItemGroupModel>>(ApiSalesItemGroupsByParentUrl, clv);

            localAuthors = await Http.GetFromJsonAsync<List<BsAuthorModel>>(ApiAllAuthorsUrl, clv);
        }

        private async Task OnAddItemClick()
        {
            ErrorMessage = "";

            // Runs the form's validators against itemModel; if any fail, nothing is posted.
            if (editContext.Validate())
            {
                var response = await Http.PostAsJsonAsync(ApiAddSalesItemUrl, itemModel, clv);

                if (response.IsSuccessStatusCode)
                {
                    // Only a new item reads the new Guid from the response body and navigates to
                    // its details page, using the URL-encoded name plus the id. A successful
                    // update stays on the page and leaves ErrorMessage empty.
                    if (SalesItemUid == null)
                    {
                        var itemId = await response.Content.ReadFromJsonAsync<Guid>();
                        NavManager.NavigateTo("salesitemdetails/" + HttpUtility.UrlEncode(itemModel.Name) + "/" + itemId.ToString(), false);
                    }
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    var error = await response.Content.ReadFromJsonAsync<ApiError>();
                    // A 400 response with any other error type leaves ErrorMessage empty.
                    if (error.errorType == ApiErrorType.DuplicateSalesItem)
                    {
                        ErrorMessage = "Već postoji proizvod sa istim imenom ili šifrom";
                    }
                }
                else
                {
                    ErrorMessage = "Došlo je do greške";
                }
            }
            else
            {
                ErrorMessage = "Došlo je do greške: podatak je obavezan";
            }
        }

        private async Task OnUploaderChange(UploadChangeEventArgs args)
        {
            // Each selected file is copied into memory and its stream is closed. Its bytes are
            // then appended to itemModel.Images, so the images go out in the same post as the rest
            // of the model when OnAddItemClick runs.
            foreach (var file in args.Files)
            {
                MemoryStream ms = new MemoryStream();

                file.Stream.WriteTo(ms);
                file.Stream.Close();

                itemModel.Images.Add(new ImageUploadModel()
                {
                    Image = ms.ToArray(),
                    ImageName = file.FileInfo.Id,
                    ImageType = file.FileInfo.Type
                });
            }
        }
        private void OnUploaderFailure(FailureEventArgs args)
        {

        }
        private void OnUploaderActionComplete(ActionCompleteEventArgs args)
        {

        }

        /// <summary>
        /// Node ids are Guid strings; a non-Guid id makes the Guid constructor throw.
        /// </summary>
        private async Task OnNodeExpanding (NodeExpandEventArgs args)
        {
            String nodeData = args.NodeData.Id;
            Guid nodeId = new Guid(nodeData);

            if (loadedGroupNodes.Contains(nodeId) == false)
            {
                // The id is recorded before the request, so a second expansion while the first
                // fetch is still running does not fetch the same children again.
                loadedGroupNodes.Add(nodeId);

                List<SalesItemGroupModel> modelSubItemGroups = await Http.GetFromJsonAsync<List<SalesItemGroupModel>>(ApiSalesItemGroupsByParentUrl + "/" + nodeData, clv);

                foreach (SalesItemGroupModel item in modelSubItemGroups)
                {
                    // Skipping items already present depends on how SalesItemGroupModel defines
                    // equality.
                    if (localGroupData.Contains(item) == false) {
                        localGroupData.Add(item);
                    }
                }
            }
        }

        private void OnMasterItemValueChange (ChangeEventArgs<string, SalesItemModel> args)
        {
            // A cleared selection, or one with an empty Uid, leaves the previously chosen master
            // item unchanged.
            if (args.ItemData != null)
            {
                if (args.ItemData.Uid != Guid.Empty)
                {
                    itemModel.MasterSalesItemUid = args.ItemData.Uid;
                }
            }
        }
    }
}
