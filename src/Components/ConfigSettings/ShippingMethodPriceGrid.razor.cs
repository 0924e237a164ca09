/*
 * Renders a Bootstrap-style card holding a Syncfusion grid that lists, adds, edits and deletes
 * shipping price ranges for one shipping method price, identified by the ShippingMethodPriceUid
 * parameter. OnInitializedAsync runs before the first render and builds the endpoint URL and
 * request header, which BuildRenderTree then hands to the grid's data manager. BuildRenderTree
 * lays out the card and grid, BuildGridContent supplies the edit, filter, paging and data
 * settings, and BuildColumns declares the columns through two small helpers.
 */
using B2BAdmin.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace B2BAdmin50.Components.ConfigSettings
{
  public class ShippingMethodPriceGrid : BaseGridComponent<ShippingMethodPriceRange>
  {
    private SfGrid<ShippingMethodPriceRange> cna;
    [Parameter]
    public Guid ShippingMethodPriceUid { get; set; }

    [Parameter]
    public string ApiShippingMethodPrice { get; set; }

    /// <summary>
    /// Filled by the reference capture in BuildGridContent once the data manager component exists;
    /// it is null before the first render.
    /// </summary>
    public SfDataManager dm { get; set; }
    [Inject]
    private HttpClient Http { get; set; }

    [Inject]
    private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }

    [Inject]
    private IConfiguration Configuration { get; set; }
    protected override async Task OnInitializedAsync()
    {
      await base.OnInitializedAsync();
      // Plain concatenation adds no separator, so BasePath must end with a slash. For example, a
      // BasePath of "/" gives "/api/ShippingMethodPriceRange/" followed by the Guid. A missing key
      // reads as null and concatenates as empty.
      ApiShippingMethodPrice = Configuration["BasePath"] +  $"api/ShippingMethodPriceRange/" + ShippingMethodPriceUid.ToString();
      // The data manager sends HeaderData as request headers, so every grid request to the API
      // carries this uid as well as having it in the URL.
      HeaderData.Add("ShippingMethodPriceUid", ShippingMethodPriceUid.ToString());
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "col-12");
      builder.OpenElement(2, "div");
      builder.AddAttribute(3, "class", "card mt-1");

      builder.OpenElement(4, "div");
      builder.AddAttribute(5, "class", "card-header");
      builder.OpenElement(6, "p");
      builder.AddAttribute(7, "class", "card-text");
      builder.AddContent(8, Local[""].Value);
      builder.CloseElement();
      builder.CloseElement();

      builder.OpenElement(9, "div");
      builder.AddAttribute(10, "class", "card-content");
      builder.OpenElement(11, "div");
      builder.AddAttribute(12, "class", "card-body");

      builder.OpenComponent<SfGrid<ShippingMethodPriceRange>>(13);
      builder.AddAttribute(14, "ID", "Grid");
      builder.AddAttribute(15, "AllowPaging", true);
      builder.AddAttribute(16, "AllowFiltering", true);
      builder.AddAttribute(17, "AllowSorting", true);
      // These names match the grid's built-in toolbar actions, which work with the edit settings
      // enabled in BuildGridContent.
      builder.AddAttribute(18, "Toolbar", (object)new List<string> { "Add", "Edit", "Delete", "Cancel", "Update" });
      builder.AddAttribute(19, "Width", "100%");
      // The grid's child content is the settings and columns that BuildGridContent emits; it has
      // its own sequence numbers starting at 0.
      builder.AddAttribute(20, "ChildContent", (RenderFragment)BuildGridContent);
      // Keeps a reference to the rendered grid in this class's field cna, so the class can
      // act on the grid after it is created.
      builder.AddComponentReferenceCapture(21, value => cna = (SfGrid<ShippingMethodPriceRange>)value);
      builder.CloseComponent();

      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
    }

    private void BuildGridContent(RenderTreeBuilder builder)
    {
      builder.OpenComponent<GridEditSettings>(0);
      builder.AddAttribute(1, "AllowAdding", true);
      builder.AddAttribute(2, "AllowEditing", true);
      builder.AddAttribute(3, "ShowDeleteConfirmDialog", true);
      builder.AddAttribute(4, "AllowDeleting", true);
      // Add and edit open a dialog rather than editing inline.
      builder.AddAttribute(5, "Mode", (object)EditMode.Dialog);
      builder.CloseComponent();

      builder.OpenComponent<GridFilterSettings>(6);
      builder.AddAttribute(7, "Type", (object)DefaultFilterMenu);
      builder.CloseComponent();

      builder.OpenComponent<GridPageSettings>(8);
      builder.AddAttribute(9, "PageSizes", (object)DefaultPageSizes);
      builder.AddAttribute(10, "PageSize", (object)DefaultPageSize);
      builder.CloseComponent();

      builder.OpenComponent<SfDataManager>(11);
      builder.AddAttribute(12, "Headers", (object)HeaderData);
      builder.AddAttribute(13, "Url", ApiShippingMethodPrice);
      // UrlAdaptor sends paging, sorting, filtering and CRUD operations to the single URL set on
      // the previous attribute.
      builder.AddAttribute(14, "Adaptor", (object)Adaptors.UrlAdaptor);
      builder.AddComponentReferenceCapture(15, value => dm = (SfDataManager)value);
      builder.CloseComponent();

      builder.OpenComponent<GridColumns>(16);
      builder.AddAttribute(17, "ChildContent", (RenderFragment)BuildColumns);
      builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
      // Sequence bases are spaced by 10 because the helpers use offsets up to +6. For example,
      // base 0 takes 0–6 and base 30 takes 30–34, so no two attributes share a number within this
      // fragment. The three hidden columns are all marked as primary key and are required, though
      // the user never sees them.
      AddHiddenKeyColumn(builder, 0, "uid", "Uid");
      AddHiddenKeyColumn(builder, 10, "currency_uid", "Currency_Uid");
      AddHiddenKeyColumn(builder, 20, "terms_shipping_method_uid", "Terms_shipping_method_uid");
      AddRequiredColumn(builder, 30, "from", Local["ShippingMethodPriceRange_From"].Value);
      AddRequiredColumn(builder, 40, "to", Local["ShippingMethodPriceRange_To"].Value);
      AddRequiredColumn(builder, 50, "price", Local["ShippingMethodPriceRange_Price"].Value);
      AddRequiredColumn(builder, 60, "base_price", Local["ShippingMethodPriceRange_BasePrice"].Value);

      // The active column is written inline because it needs checkbox display and a boolean
      // editor. Its header text is a literal rather than a localized string.
      builder.OpenComponent<GridColumn>(70);
      builder.AddAttribute(71, "Field", "active");
      builder.AddAttribute(72, "HeaderText", "isActive");
      builder.AddAttribute(73, "DisplayAsCheckBox", true);
      builder.AddAttribute(74, "ValidationRules", (object)RequiredRule());
      builder.AddAttribute(75, "EditType", (object)EditType.BooleanEdit);
      builder.AddAttribute(76, "Width", "150");
      builder.CloseComponent();

      // Tag has no validation rules, so it is the only visible field that may be left empty.
      builder.OpenComponent<GridColumn>(80);
      builder.AddAttribute(81, "Field", "tag");
      builder.AddAttribute(82, "HeaderText", Local["ShippingMethodPriceRange_Tag"].Value);
      builder.AddAttribute(83, "Width", "150");
      builder.CloseComponent();

      AddRequiredColumn(builder, 90, "discount", Local["ShippingMethodPriceRange_Discount"].Value);
      AddRequiredColumn(builder, 100, "discount_threshold", Local["ShippingMethodPriceRange_DiscountTrashold"].Value);
    }

    /// <summary>
    /// Uses sequence through sequence+6, so the next caller's base must be at least sequence+7.
    /// </summary>
    private static void AddHiddenKeyColumn(RenderTreeBuilder builder, int sequence, string field, string headerText)
    {
      builder.OpenComponent<GridColumn>(sequence);
      builder.AddAttribute(sequence + 1, "Field", field);
      builder.AddAttribute(sequence + 2, "HeaderText", headerText);
      builder.AddAttribute(sequence + 3, "IsPrimaryKey", true);
      builder.AddAttribute(sequence + 4, "Visible", false);
      builder.AddAttribute(sequence + 5, "ValidationRules", (object)RequiredRule());
      builder.AddAttribute(sequence + 6, "TextAlign", (object)TextAlign.Right);
      builder.CloseComponent();
    }

    /// <summary>
    /// Uses sequence through sequence+4 and gives every column a fixed width of 150.
    /// </summary>
    private static void AddRequiredColumn(RenderTreeBuilder builder, int sequence, string field, string headerText)
    {
      builder.OpenComponent<GridColumn>(sequence);
      builder.AddAttribute(sequence + 1, "Field", field);
      builder.AddAttribute(sequence + 2, "HeaderText", headerText);
      builder.AddAttribute(sequence + 3, "ValidationRules", (object)RequiredRule());
      builder.AddAttribute(sequence + 4, "Width", "150");
      builder.CloseComponent();
    }

    /// <summary>
    /// Returns a new instance on each call, so no columns share one rules object.
    /// </summary>
    private static ValidationRules RequiredRule()
    {
      return new ValidationRules { Required = true };
    }
  }

}
