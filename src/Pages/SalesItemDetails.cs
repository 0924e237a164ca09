/*
 * Shows one sales item as a set of tabs, one per aspect of the item: basic info, prices,
 * attributes, comments, media, stock, categories and variants. Each tab hosts a grid or editor
 * that gets the item's id and the API endpoints it needs. The endpoints are built in
 * OnParametersSetAsync from the configured BasePath, and the tab tree is built in BuildRenderTree.
 * Because the render tree reads those properties, it sees the URLs computed for the current
 * SalesItemId. The same method also sets the breadcrumb trail and resets the selected tab.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B2BAdmin50.Components;
using B2BAdmin50.Components.SalesItems;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Navigations;

namespace B2BAdmin50.Pages
{
    /// <summary>
    /// The guid constraint means the route matches only when the last segment parses as a Guid. The
    /// name segment is free text that is used only for the breadcrumb.
    /// </summary>
    [Route("/salesitemdetails/{SalesItemName}/{SalesItemId:guid}")]
    public class SalesItemDetails : BaseComponent
    {
        /// <summary>
        /// Builds the markup by hand instead of from Razor. Blazor compares each frame by its
        /// sequence number, so every number must stay fixed for its position in the code. The gaps
        /// in the numbering are harmless. Each TabItem follows the same steps: open it, add a
        /// TabHeader as ChildContent, add the tab body as ContentTemplate, then close it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfTab>(0);
            // Two-way binding: the tab control gets SelectedTab as its current index, and the
            // callback below writes the user's choice back. Without the callback, the next render
            // would push the old index back in.
            builder.AddAttribute(1, "SelectedItem", SelectedTab);
            // EventCallback.Factory.Create with this as the receiver makes the component re-render
            // after the value is stored.
            builder.AddAttribute(2, "SelectedItemChanged", EventCallback.Factory.Create<int>(this, value => { SelectedTab = value; }));
            // Everything inside this lambda runs with the tab control's own builder. The nested
            // builders named tabs, items, header and content are separate RenderFragment scopes,
            // so their sequence numbers only need to be unique within each fragment.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(tabs =>
            {
                tabs.OpenComponent<TabItems>(4);
                tabs.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
                {
                    items.OpenComponent<TabItem>(6);
                    items.AddAttribute(7, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(8);
                        // The cast uses LocalizedString's implicit conversion to its Value, so the
                        // header receives plain text.
                        header.AddAttribute(9, "Text", (string)Local["SalesItemDetails_BasicInfo"]);
                        header.CloseComponent();
                    }));
                    // ContentTemplate holds the body shown when this tab is active.
                    items.AddAttribute(10, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<SalesItemBasicInfoEdit>(11);
                        // Every tab body gets the same SalesItemId from the route, so all tabs
                        // show data for one item.
                        content.AddAttribute(12, "SalesItemId", SalesItemId);
                        // This URL already ends with the item id (see OnParametersSetAsync). Most
                        // other children get a collection endpoint plus SalesItemId as a separate
                        // parameter.
                        content.AddAttribute(13, "ApiGetUrl", ApiSalesItemsBasicInfoGetUrl);
                        content.AddAttribute(14, "ApiAllAuthorsUrl", ApiAllAuthorsUrl);
                        content.AddAttribute(15, "ApiAuthorsUrl", ApiAuthorsUrl);
                        content.AddAttribute(16, "ApiMeasuresUrl", ApiMeasuresUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(18);
                    items.AddAttribute(19, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(20);
                        header.AddAttribute(21, "Text", (string)Local["SalesItemDetails_ProductPrices"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(22, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<PricesGrid>(23);
                        content.AddAttribute(24, "SalesItemId", SalesItemId);
                        content.AddAttribute(25, "ApiUrl", ApiPricesUrl);
                        content.AddAttribute(26, "ApiCurrenciesUrl", ApiCurrenciesUrl);
                        content.AddAttribute(27, "ApiPriceGroupsUrl", ApiPriceGroupsUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(29);
                    items.AddAttribute(30, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(31);
                        header.AddAttribute(32, "Text", (string)Local["SalesItemDetails_Attributes"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(33, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<AttributeValuesGrid>(34);
                        content.AddAttribute(35, "SalesItemId", SalesItemId);
                        content.AddAttribute(36, "ApiUrl", ApiAttributeValuesUrl);
                        content.AddAttribute(37, "ApiAttributeDefinitionsUrl", ApiAttributeDefinitionsUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(39);
                    items.AddAttribute(40, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(41);
                        header.AddAttribute(42, "Text", (string)Local["SalesItemDetails_Comments"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(43, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<Comments>(44);
                        // The id is cast to Guid? before it is passed, so this child gets a
                        // nullable Guid. The same cast is used for the categories tab below.
                        content.AddAttribute(45, "SalesItemUid", (Guid?)SalesItemId);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(47);
                    items.AddAttribute(48, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(49);
                        header.AddAttribute(50, "Text", (string)Local["SalesItemDetails_Media"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(51, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<SalesItemMediaGrid>(52);
                        content.AddAttribute(53, "SalesItemId", SalesItemId);
                        content.AddAttribute(54, "ApiUrl", ApiImagesUrl);
                        content.AddAttribute(55, "UploadMediaUrl", ApiUploadMediaUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(57);
                    items.AddAttribute(58, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(59);
                        header.AddAttribute(60, "Text", (string)Local["SalesItemDetails_Stock"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(61, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<WarehouseSalesItemGrid>(62);
                        content.AddAttribute(63, "SalesItemId", SalesItemId);
                        content.AddAttribute(64, "ApiUrl", ApiWarehouseItemsUrl);
                        content.AddAttribute(65, "ApiWarehousesUrl", ApiWarehousesUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(67);
                    items.AddAttribute(68, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(69);
                        header.AddAttribute(70, "Text", (string)Local["SalesItemDetails_Categories"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(71, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<SalesItemGroupGrid>(72);
                        content.AddAttribute(73, "SalesItemId", (Guid?)SalesItemId);
                        content.AddAttribute(74, "ApiUrl", ApiSalesItemGroupsUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();

                    items.OpenComponent<TabItem>(76);
                    items.AddAttribute(77, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TabHeader>(78);
                        header.AddAttribute(79, "Text", (string)Local["SalesItemDetails_ProductVariants"]);
                        header.CloseComponent();
                    }));
                    items.AddAttribute(80, "ContentTemplate", (RenderFragment)(content =>
                    {
                        content.OpenComponent<SalesItemVariantsGrid>(81);
                        content.AddAttribute(82, "SalesItemId", SalesItemId);
                        content.AddAttribute(83, "ApiUrl", ApiSalesItemsUrl);
                        content.CloseComponent();
                    }));
                    items.CloseComponent();
                }));
                tabs.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Filled from the {SalesItemId:guid} route segment.
        /// </summary>
        [Parameter]
        public Guid SalesItemId { get; set; }

        /// <summary>
        /// Filled from the {SalesItemName} route segment and shown as the last breadcrumb entry.
        /// </summary>
        [Parameter]
        public string SalesItemName { get; set; }

        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// The API URL properties stay null until OnParametersSetAsync assigns them.
        /// </summary>
        private string ApiPricesUrl { get; set; }

        private string ApiPriceGroupsUrl { get; set; }

        private string ApiImagesUrl { get; set; }

        private string ApiCurrenciesUrl { get; set; }

        private string ApiAttributeValuesUrl { get; set; }

        private string ApiAttributeDefinitionsUrl { get; set; }

        private string ApiSalesItemGroupsUrl { get; set; }

        private string ApiSalesItemsUrl { get; set; }

        private string ApiSalesItemsBasicInfoGetUrl { get; set; }

        private string ApiWarehouseItemsUrl { get; set; }

        private string ApiWarehousesUrl { get; set; }

        private string ApiAuthorsUrl { get; set; }

        private string ApiAllAuthorsUrl { get; set; }

        public string ApiMeasuresUrl { get; set; }

        public string ApiUploadMediaUrl { get; set; }

        /// <summary>
        /// Zero-based index of the active tab. Zero is the basic info tab, the first TabItem in
        /// BuildRenderTree.
        /// </summary>
        public int SelectedTab { get; set; }

        /// <summary>
        /// Runs on the first render and again whenever the route parameters change, for example
        /// when moving from one item to another while this page stays on screen. So the breadcrumb,
        /// the URLs and the tab choice are all rebuilt for the new item.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // Lets BaseComponent do its own parameter handling before this page's work.
            await base.OnParametersSetAsync();

            // Each parameter update goes back to the first tab, so opening another item never
            // starts on the tab left open for the previous one.
            SelectedTab = 0;

            // breadcrumb
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages() { Name = (string)Local["SalesItems_Products"], Uri = "/SalesItems" },
                new BreadcrumbPages() { Name = SalesItemName, Uri = "/SalesItemDetails/" + SalesItemName + "/" + SalesItemId.ToString() }
            });

            // api urls
            ApiPricesUrl     = Configuration["BasePath"] + "api/salesitemprice";
            // With a missing BasePath, the configuration indexer returns null. String
            // concatenation treats null as empty, so the URL would be just the relative path, such
            // as api/salespricegroup. With a BasePath of /, it becomes /api/salespricegroup.
            ApiPriceGroupsUrl = Configuration["BasePath"] + "api/salespricegroup";
            ApiImagesUrl     = Configuration["BasePath"] + "api/salesitemimage";
            ApiCurrenciesUrl = Configuration["BasePath"] + "api/currency";
            ApiAttributeValuesUrl = Configuration["BasePath"] + "api/salesitemattributevalues";
            ApiAttributeDefinitionsUrl = Configuration["BasePath"] + "api/attributedefinition";
            ApiWarehouseItemsUrl = Configuration["BasePath"] + "api/warehousesalesitem";
            ApiSalesItemGroupsUrl = Configuration["BasePath"] + "api/salesitemgroup";
            ApiSalesItemsUrl = Configuration["BasePath"] + "api/salesitemmodels";
            ApiWarehousesUrl = Configuration["BasePath"] + "api/warehouse";
            ApiAuthorsUrl = Configuration["BasePath"] + "api/author";
            ApiAllAuthorsUrl = Configuration["BasePath"] + "api/allauthors";
            ApiMeasuresUrl = Configuration["BasePath"] + "api/measureunit";

            // The item id is appended to the path. For id 0f8fad5b-d9cb-469f-a165-70867728950e and
            // BasePath /, the result is
            // /api/salesitembasicinfo/0f8fad5b-d9cb-469f-a165-70867728950e. This is why the value
            // has to be rebuilt when SalesItemId changes.
            ApiSalesItemsBasicInfoGetUrl = Configuration["BasePath"] + "api/salesitembasicinfo/" + SalesItemId.ToString();

            // The upload endpoint also carries the item id, so media goes to the item on this
            // page.
            ApiUploadMediaUrl = Configuration["BasePath"] + "api/salesitemmedia/" + SalesItemId.ToString();

            // Asks for a re-render so the tabs get the URLs and tab index set above.
            StateHasChanged();
        }
    }
}
