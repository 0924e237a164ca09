/*
 * Renders the CMS page list as a Syncfusion grid inside a card, with paging, filtering and
 * sorting, loading rows through the OData V4 adaptor from an endpoint built from the configured
 * BasePath. Each row shows the page name, URL and application name, plus a button linking to that
 * page's edit route. In edit mode the application column shows a dropdown filled from a second
 * OData endpoint, and choosing an entry filters the grid by application name, or clears all
 * filters for "All". OnInitializedAsync sets both endpoint URLs that the render methods read, and
 * the grid reference captured during rendering is what Change and ToolbarClick call into.
 */
using B2BAdmin.ViewModels;
using B2BAdmin50.Components;
using B2BAdmin50.Helpers;
using B2BAdmin50.Localization;
using B2BAdmin50.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace B2BAdmin50.Pages.CMS
{
    /// <summary>
    /// Clase para administrar el listado de contenido
    /// </summary>
    [Route("/CMS/Pages")]
    public class PagesAdministration : BaseGridComponent<AspnetPathModel>
    {
        /// <summary>
        /// Propiedad de inyección Navigation Manager
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Propiedad de inyección LocalState
        /// </summary>
        [Inject]
        private LocalState localState { get; set; }


        /// <summary>
        /// Propiedad de inyección Authentication State Provider
        /// </summary>
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject] private IAccessTokenProvider TokenProvider { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Propiedad de inyección IStringLocalizer de Admin
        /// </summary>
        [Inject] private IStringLocalizer<Admin> Local { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }


        AspnetPathModel deleteContent = new AspnetPathModel();
        List<AspnetApplicationModel> aplicationGroups = new List<AspnetApplicationModel>();

        /// <summary>
        /// OData endpoint for the application dropdown, built in OnInitializedAsync and read by
        /// BuildApplicationDropDownContent each time that dropdown renders.
        /// </summary>
        public string uriGetApp;

        /// <summary>
        /// Establece si se debe mostrar el cuadro de diálogo de confirmación de eliminación
        /// </summary>
        bool IsDialogDeleteVisible { get; set; }

        /// <summary>
        /// Construye la interfaz del listado de páginas
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Builds a card with a header (title and subtitle) and a body that nests the grid
            // inside card-content, card-body and table-response divs; each CloseElement below
            // closes these in reverse order.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h4");
            builder.AddAttribute(5, "class", "card-title");
            builder.AddContent(6, (string)Local["Breadcrumb_Pages"]);
            builder.CloseElement();
            builder.OpenElement(8, "p");
            builder.AddAttribute(9, "class", "card-text");
            builder.AddContent(10, (string)Local[""]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-content");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "card-body");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "table-response");

            builder.OpenComponent<SfGrid<AspnetPathModel>>(18);
            builder.AddAttribute(19, "ID", "Grid");
            builder.AddAttribute(20, "AllowPaging", true);
            builder.AddAttribute(21, "AllowFiltering", true);
            builder.AddAttribute(22, "AllowSorting", true);
            builder.AddAttribute(23, "Width", "100%");
            // The grid's settings, events, data source and columns come from BuildGridContent,
            // passed as a RenderFragment so the grid renders them as its child content.
            builder.AddAttribute(24, "ChildContent", (RenderFragment)BuildGridContent);
            // Stores the rendered grid instance in Grid; the reference is only set once the grid
            // has been rendered, so Change and ToolbarClick depend on this having run.
            builder.AddComponentReferenceCapture(92, value => Grid = (SfGrid<AspnetPathModel>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Style rules for the ulstyle and list classes, emitted as raw markup after the card.
            builder.AddMarkupContent(94, "<style>\n    .ulstyle {\n        margin: 0px;\n        padding-left: 20px;\n        display: inline-block;\n    }\n\n    .list {\n        float: left;\n        line-height: 20px;\n        margin: 10px;\n        min-width: 200px;\n    }\n</style>");
        }

        /// <summary>
        /// Child content of the grid: filter menu type and page sizes come from the base
        /// component's defaults, and action results and failures go to the base class handlers.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridFilterSettings>(25);
            builder.AddAttribute(26, "Type", DefaultFilterMenu);
            builder.CloseComponent();

            builder.OpenComponent<GridPageSettings>(28);
            builder.AddAttribute(29, "PageSizes", (object)DefaultPageSizes);
            builder.AddAttribute(30, "PageSize", DefaultPageSize);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<AspnetPathModel>>(32);
            builder.AddAttribute(33, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<AspnetPathModel>>(this, OnGridSuccess<AspnetPathModel>));
            builder.AddAttribute(34, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, ActionFailure));
            builder.CloseComponent();

            // The grid gets its rows from ApiUrl with HeaderData sent as request headers; the
            // OData V4 adaptor turns the grid's paging, filtering and sorting into OData query
            // options, so these operations run on the server.
            builder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(36);
            builder.AddAttribute(37, "Headers", (IDictionary<string, string>)HeaderData);
            builder.AddAttribute(38, "Url", ApiUrl);
            builder.AddAttribute(39, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(41);
            builder.AddAttribute(42, "ChildContent", (RenderFragment)BuildGridColumns);
            builder.CloseComponent();
        }

        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            // Hidden key column; IsPrimaryKey lets the grid identify rows by PathId.
            builder.OpenComponent<GridColumn>(43);
            builder.AddAttribute(44, "Field", "PathId");
            builder.AddAttribute(45, "HeaderText", "PathId");
            builder.AddAttribute(46, "IsPrimaryKey", true);
            builder.AddAttribute(47, "Visible", false);
            builder.AddAttribute(48, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(49, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(51);
            builder.AddAttribute(52, "Field", "PageName");
            builder.AddAttribute(53, "HeaderText", (string)Local["EditStructuredContentHeader_PageName"]);
            builder.AddAttribute(54, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(55, "Width", "30");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(57);
            builder.AddAttribute(58, "Field", "Path");
            builder.AddAttribute(59, "HeaderText", "Url");
            builder.AddAttribute(60, "Width", "25");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(62);
            builder.AddAttribute(63, "Field", "ApplicationName");
            builder.AddAttribute(64, "HeaderText", (string)Local["EditStructuredContentHeader_AppName"]);
            builder.AddAttribute(65, "Width", "25");
            // When a row is edited, the application cell is replaced by a dropdown whose data
            // source, events and field mapping come from BuildApplicationDropDownContent.
            builder.AddAttribute(66, "EditTemplate", (RenderFragment<object>)(context => editBuilder =>
            {
                editBuilder.OpenComponent<SfDropDownList<string, Data>>(67);
                editBuilder.AddAttribute(71, "ChildContent", (RenderFragment)BuildApplicationDropDownContent);
                editBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(84);
            builder.AddAttribute(85, "HeaderText", "");
            builder.AddAttribute(86, "Width", "15");
            // Unbound column that renders an edit link per row; the row object is cast to
            // AspnetPathModel to build the link. For ApplicationId 3 and PathId 17 the href is
            // "/CMS/Pages/Edit/3/17".
            builder.AddAttribute(87, "Template", (RenderFragment<object>)(context => templateBuilder =>
            {
                var page = context as AspnetPathModel;
                templateBuilder.OpenElement(88, "a");
                templateBuilder.AddAttribute(89, "class", "btn btn-primary btn-sm");
                templateBuilder.AddAttribute(90, "href", $"/CMS/Pages/Edit/{page.ApplicationId}/{page.PathId}");
                templateBuilder.AddContent(91, (string)Local["BTN_EDIT"]);
                templateBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Fills the edit dropdown from uriGetApp with the same headers and adaptor as the grid,
        /// and routes selection changes to Change.
        /// </summary>
        private void BuildApplicationDropDownContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(72);
            builder.AddAttribute(73, "Headers", (IDictionary<string, string>)HeaderData);
            builder.AddAttribute(74, "Url", uriGetApp);
            builder.AddAttribute(75, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
            builder.CloseComponent();

            builder.OpenComponent<DropDownListEvents<string, Data>>(77);
            builder.AddAttribute(78, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<string, Data>>(this, Change));
            builder.CloseComponent();

            // Maps the ApplicationName field as the item value, so the value that reaches Change
            // is an application name string.
            builder.OpenComponent<DropDownListFieldSettings>(80);
            builder.AddAttribute(81, "Value", "ApplicationName");
            builder.AddAttribute(82, "Text", (string)Local["EditStructuredContentHeader_AppName"]);
            builder.CloseComponent();
        }

        /// <summary>
        /// Evento Click del Boton Excelexport del Grid
        /// </summary>
        /// <param name="args"></param>
        public void ToolbarClick(ClickEventArgs args)
        {
            // Acts only on the Excel export item, whose id is prefixed by the grid ID "Grid" set
            // in BuildRenderTree; any other toolbar item is ignored.
            if (args.Item.Id == "Grid_excelexport")
            {
                Grid.ExcelExport();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // The base initialisation runs first, before the breadcrumb is set and the endpoint
            // URLs are assigned.
            await base.OnInitializedAsync();

            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages>()
            {
                new BreadcrumbPages { Name = Local["Breadcrumb_Pages"], Uri = "/CMS/Pages" }
            });

            // BasePath is concatenated with no separator added, so it must end with "/" for both
            // URLs to be well formed.
            uriGetApp = Configuration["BasePath"] + @"api/GetApplications";
            ApiUrl = Configuration["BasePath"] + @"api/GetAllPages";
        }

        private void OnEditContent(AspnetPathModel sdl)
        {
            // Builds the same edit route as the row template; passing true forces a full page load
            // rather than in-app navigation.
            string eventUri = $"/CMS/Pages/Edit/{sdl.ApplicationId}/{sdl.PathId}";
            NavigationManager.NavigateTo(eventUri, true);
        }

        /// <summary>
        /// Item type for the application dropdown; only ApplicationName is mapped from each
        /// returned record.
        /// </summary>
        public class Data
        {
            public string ApplicationName { get; set; }
        }

        public void Change(ChangeEventArgs<string, Data> args)
        {
            // "All" removes every grid filter; a null value leaves the filters unchanged; any
            // other value filters ApplicationName with "contains", so choosing "Shop" also matches
            // an application named "Shop2".
            if (args.Value == "All")
            {
                this.Grid.ClearFiltering();
            }
            else if (args.Value != null)
            {
                this.Grid.FilterByColumn("ApplicationName", "contains", args.Value);
            }
        }
    }
}
