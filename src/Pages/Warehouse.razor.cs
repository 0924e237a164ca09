/*
 * Settings page that lists warehouses in a Syncfusion grid with paging, filtering, sorting and
 * add, edit and delete through an edit dialog. Rows are loaded and saved by an SfDataManager using
 * UrlAdaptor against ApiUrl, which OnInitializedAsync sets to BasePath plus "api/warehouse". Page
 * sizes, filter type, request headers, ApiUrl and the breadcrumb service come from
 * BaseGridComponent. The markup is built by hand in nested fragments: BuildRenderTree draws the
 * card and grid, BuildGridContent adds the grid settings and data manager, and BuildColumns adds
 * the columns, partly through AddTextColumn.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using B2BAdmin50.Models;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Popups;
using System;
using Syncfusion.Blazor.Navigations;
using IConfiguration = Microsoft.Extensions.Configuration.IConfiguration;
using Syncfusion.Blazor.Data;
using B2BAdmin.ViewModels;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using B2BAdmin50.Helpers;
using B2BAdmin50.Components;
using Microsoft.AspNetCore.Authorization;
using System.Net.Http.Json;

namespace B2BAdmin50.Pages
{
  [Route("/Settings/Warehouse")]
  public class Warehouse : BaseGridComponent<WarehouseModel>
  {
    /// <summary>
    /// Filled in by the reference capture when the grid renders, so it is null until then;
    /// ToolbarClick relies on it.
    /// </summary>
    private SfGrid<WarehouseModel> cna;
    [Parameter]
    public int idType { get; set; }
    [Inject] private HttpClient Http { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private LocalState localState { get; set; }
    [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }
    [Inject] private IConfiguration Configuration { get; set; }
    public SfDataManager dm { get; set; }

    private SfDialog Dialog;
    private bool isVisible { get; set; } = false;
    private bool DeleteConfirm { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "class", "card");
      builder.OpenElement(2, "div");
      builder.AddAttribute(3, "class", "card-content");
      builder.OpenElement(4, "div");
      builder.AddAttribute(5, "class", "card-body");
      builder.OpenElement(6, "div");
      builder.AddAttribute(7, "class", "table-response");

      // The grid ID "Grid" is the prefix Syncfusion puts on toolbar item ids, which is why
      // ToolbarClick compares against "Grid_excelexport".
      builder.OpenComponent<SfGrid<WarehouseModel>>(8);
      builder.AddAttribute(9, "ID", "Grid");
      builder.AddAttribute(10, "AllowPaging", true);
      builder.AddAttribute(11, "AllowFiltering", true);
      builder.AddAttribute(12, "AllowSorting", true);
      builder.AddAttribute(13, "Toolbar", (object)new List<string> { "Add", "Edit", "Delete" });
      builder.AddAttribute(14, "Width", "100%");
      // Sequence numbers in each child fragment start again at 0 because every RenderFragment is
      // diffed in its own frame range.
      builder.AddAttribute(15, "ChildContent", (RenderFragment)this.BuildGridContent);
      builder.AddComponentReferenceCapture(16, grid => this.cna = (SfGrid<WarehouseModel>)grid);
      builder.CloseComponent();

      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();
      builder.AddMarkupContent(17, "\n");
      builder.AddMarkupContent(18, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
    }

    private void BuildGridContent(RenderTreeBuilder builder)
    {
      builder.OpenComponent<GridEditSettings>(0);
      builder.AddAttribute(1, "AllowAdding", true);
      builder.AddAttribute(2, "AllowEditing", true);
      builder.AddAttribute(3, "ShowDeleteConfirmDialog", true);
      builder.AddAttribute(4, "AllowDeleting", true);
      // Dialog mode opens add and edit in a popup form built from the columns, so the validation
      // rules on the columns apply there.
      builder.AddAttribute(5, "Mode", Syncfusion.Blazor.Grids.EditMode.Dialog);
      builder.CloseComponent();

      builder.OpenComponent<GridPageSettings>(6);
      builder.AddAttribute(7, "PageSizes", (object)this.DefaultPageSizes);
      builder.AddAttribute(8, "PageSize", this.DefaultPageSize);
      builder.CloseComponent();

      builder.OpenComponent<GridFilterSettings>(9);
      builder.AddAttribute(10, "Type", this.DefaultFilterMenu);
      builder.CloseComponent();

      builder.OpenComponent<SfDataManager>(11);
      builder.AddAttribute(12, "Headers", this.HeaderData);
      builder.AddAttribute(13, "Url", this.ApiUrl);
      // UrlAdaptor sends paging, sort and filter requests to Url and expects the server to return
      // the result and the total count.
      builder.AddAttribute(14, "Adaptor", Syncfusion.Blazor.Adaptors.UrlAdaptor);
      builder.AddComponentReferenceCapture(15, manager => this.dm = (SfDataManager)manager);
      builder.CloseComponent();

      builder.OpenComponent<GridColumns>(16);
      builder.AddAttribute(17, "ChildContent", (RenderFragment)this.BuildColumns);
      builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
      builder.OpenComponent<GridColumn>(0);
      builder.AddAttribute(1, "Field", "Uid");
      builder.AddAttribute(2, "HeaderText", "Uid");
      // Uid is the hidden key the grid uses to find rows on edit and delete; it is still marked
      // Required, so new rows need a value.
      builder.AddAttribute(3, "IsPrimaryKey", true);
      builder.AddAttribute(4, "Visible", false);
      builder.AddAttribute(5, "ValidationRules", new ValidationRules { Required = true });
      builder.AddAttribute(6, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
      builder.CloseComponent();

      builder.OpenComponent<GridColumn>(7);
      builder.AddAttribute(8, "Field", "Name");
      builder.AddAttribute(9, "HeaderText", this.Local["Warehouse_Name"].Value);
      builder.AddAttribute(10, "ValidationRules", new ValidationRules { Required = true });
      builder.AddAttribute(11, "Width", "30");
      builder.CloseComponent();

      // Each AddTextColumn call uses four sequence numbers (sequence to sequence+3), so the starts
      // go 12, 16, 20, 24, and the next free number, 28, goes to the Active column.
      this.AddTextColumn(builder, 12, "Street", "Warehouse_Street");
      this.AddTextColumn(builder, 16, "City", "Warehouse_City");
      this.AddTextColumn(builder, 20, "Country", "Warehouse_Country");
      this.AddTextColumn(builder, 24, "ExternalWarehouseID", "Warehouse_ExternalID");

      builder.OpenComponent<GridColumn>(28);
      builder.AddAttribute(29, "Field", "Active");
      builder.AddAttribute(30, "HeaderText", this.Local["Warehouse_Active"].Value);
      builder.AddAttribute(31, "DisplayAsCheckBox", true);
      builder.AddAttribute(32, "Width", "30");
      builder.CloseComponent();
    }

    /// <summary>
    /// Adds a 30-wide column whose header text is looked up from the localizer by headerKey. A key
    /// with no entry shows the key itself as the header.
    /// </summary>
    private void AddTextColumn(RenderTreeBuilder builder, int sequence, string field, string headerKey)
    {
      builder.OpenComponent<GridColumn>(sequence);
      builder.AddAttribute(sequence + 1, "Field", field);
      builder.AddAttribute(sequence + 2, "HeaderText", this.Local[headerKey].Value);
      builder.AddAttribute(sequence + 3, "Width", "30");
      builder.CloseComponent();
    }

    /// <summary>
    /// Starts an Excel export on the captured grid only when the clicked item is the grid's excel
    /// export button; every other item is ignored here.
    /// </summary>
    public void ToolbarClick(ClickEventArgs args)
    {
      if (args.Item.Id == "Grid_excelexport")
      {
        this.cna.ExcelExport();
      }
    }

    protected override async Task OnInitializedAsync()
    {
      await base.OnInitializedAsync();

      // Sets a one-entry breadcrumb that points back to this page's own route.
      this.BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>
      {
        new BreadcrumbPages { Name = this.Local["Breadcrumb_Warehouses"], Uri = "/Settings/Warehouse" }
      });

      // Feeds the data manager's Url in BuildGridContent; as with the upload page, BasePath must
      // end with a slash.
      this.ApiUrl = Configuration["BasePath"] + "api/warehouse";
    }
  }
}
