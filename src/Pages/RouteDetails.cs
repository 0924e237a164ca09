/*
 * Page at /Settings/Route/{routeName}/{routeUid} that lists the clients assigned to one route in a
 * Syncfusion grid, where a user can add or delete those assignments through a dialog.
 * OnInitializedAsync sets the breadcrumb trail, points the inherited ApiUrl at api/RouteClients
 * and puts routeUid into the inherited HeaderData. The grid's SfDataManager reads both values
 * during rendering, so each load, add and delete it sends goes to that URL with the route's id as
 * a header. In the dialog only the client combo box is editable; the other columns show fields of
 * the row's related Route and Client objects.
 */
namespace B2BAdmin50.Pages
{
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::System;
    using global::System.Threading.Tasks;
    using B2BAdmin.Models;
    using B2BAdmin.ViewModels;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Localization;
    using Syncfusion.Blazor.Data;
    using Syncfusion.Blazor.Grids;
    using B2BAdmin50;
    using Syncfusion.Blazor;
    using Syncfusion.Blazor.DropDowns;
    using B2BAdmin50.Helpers;
    using B2BAdmin50.Models;
    using B2BAdmin50.Components;
    using B2BAdmin50.Localization;
    using System.Collections.Generic;

    [global::Microsoft.AspNetCore.Components.RouteAttribute("/Settings/Route/{routeName}/{routeUid:guid}")]
    public class RouteDetails : BaseGridComponent<RouteClient>
    {
        /// <summary>
        /// Holds the rendered grid instance; the reference capture near the end of BuildRenderTree
        /// assigns it, and it stays null until the first render completes.
        /// </summary>
        private global::Syncfusion.Blazor.Grids.SfGrid<RouteClient> cna;
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "card");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "card-header");
            __builder.OpenElement(4, "h4");
            __builder.AddAttribute(5, "class", "card-title");
            // The title is the raw routeName segment, so whatever name appears in the URL is shown
            // here.
            __builder.AddContent(6, routeName);
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\n        ");
            __builder.OpenElement(8, "p");
            __builder.AddAttribute(9, "class", "card-text");
            __builder.AddContent(10, Local[""]);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(11, "\n    ");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "card-content");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "card-body");
            __builder.OpenElement(16, "div");
            __builder.AddAttribute(17, "class", "table-response");
            // The data-bound grid has paging, filtering and sorting enabled, and with the remote
            // data manager below these operations are requested from the server rather than
            // applied to a local list.
            __builder.OpenComponent<global::Syncfusion.Blazor.Grids.SfGrid<RouteClient>>(18);
            __builder.AddAttribute(19, "ID", "Grid");
            __builder.AddAttribute(20, "AllowPaging", true);
            __builder.AddAttribute(21, "AllowFiltering", true);
            __builder.AddAttribute(22, "AllowSorting", true);
            // The toolbar offers only Add, Delete and Cancel; with Mode set to Dialog below, Add
            // opens the edit dialog, and Delete asks for confirmation because
            // ShowDeleteConfirmDialog is true.
            __builder.AddAttribute(23, "Toolbar", new List<string>() { "Add", "Delete", "Cancel" });
            __builder.AddAttribute(24, "Width", "100%");
            __builder.AddAttribute(25, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridEditSettings>(26);
                __builder2.AddAttribute(27, "AllowAdding", true);
                __builder2.AddAttribute(28, "AllowEditing", true);
                __builder2.AddAttribute(29, "ShowDeleteConfirmDialog", true);
                __builder2.AddAttribute(30, "AllowDeleting", true);
                __builder2.AddAttribute(31, "Mode", EditMode.Dialog);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(32, "\n                    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridFilterSettings>(33);
                // The filter type, page size options and default page size are inherited values
                // from BaseGridComponent, not set on this page.
                __builder2.AddAttribute(34, "Type", DefaultFilterMenu);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(35, "\n                    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridPageSettings>(36);
                __builder2.AddAttribute(37, "PageSizes", DefaultPageSizes);
                __builder2.AddAttribute(38, "PageSize", DefaultPageSize);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(39, "\n                    ");
                // Remote data source: HeaderData is sent with each request to ApiUrl, and
                // WebApiAdaptor formats paging, sorting, filtering, insert and delete calls for a
                // Web API controller. Both values are read at render time, so OnInitializedAsync
                // has to fill them before the grid first queries.
                __builder2.OpenComponent<global::Syncfusion.Blazor.Data.SfDataManager>(40);
                __builder2.AddAttribute(41, "Headers", HeaderData);
                __builder2.AddAttribute(42, "Url", ApiUrl);
                __builder2.AddAttribute(43, "Adaptor", Adaptors.WebApiAdaptor);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(44, "\n                    ");
                __builder2.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumns>(45);
                __builder2.AddAttribute(46, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(47);
                    // Hidden key column; the grid identifies the row to update or delete by uid,
                    // so it must stay marked as primary key even though users never see it.
                    __builder3.AddAttribute(48, "Field", "uid");
                    __builder3.AddAttribute(49, "HeaderText", "Uid");
                    __builder3.AddAttribute(50, "IsPrimaryKey", true);
                    __builder3.AddAttribute(51, "Visible", false);
                    __builder3.AddAttribute(52, "TextAlign", TextAlign.Right);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(53, "\n                        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(54);
                    // This column has no Field; its cell text comes only from the Template, which
                    // reads the nested Route.name of each row.
                    __builder3.AddAttribute(55, "HeaderText", "Naziv rute");
                    __builder3.AddAttribute(56, "Width", "30");
                    __builder3.AddAttribute(57, "Template", (RenderFragment<object>)((context) => (__builder4) => {
                        var routeClient = context as RouteClient;
                        __builder4.OpenElement(58, "span");
                        __builder4.AddContent(59, routeClient.Route.name);
                        __builder4.CloseElement();
                    })
                    );
                    // In the dialog this column becomes the client picker: a combo box bound
                    // two-way to client_uid, whose ValueChanged callback writes the chosen Guid
                    // back into the edited row so it is included when the dialog saves.
                    __builder3.AddAttribute(60, "EditTemplate", (RenderFragment<object>)((context) => (__builder4) => {
                        var routeClient = context as RouteClient;
                        __builder4.OpenComponent<global::Syncfusion.Blazor.DropDowns.SfComboBox<Guid, ClientsGridModel>>(61);
                        __builder4.AddAttribute(62, "Value", routeClient.client_uid);
                        __builder4.AddAttribute(63, "ValueChanged", EventCallback.Factory.Create<Guid>(this, (Guid __value) => routeClient.client_uid = __value));
                        __builder4.AddAttribute(64, "ValueExpression", (global::System.Linq.Expressions.Expression<global::System.Func<global::System.Guid>>)(() => routeClient.client_uid));
                        // The combo box fills its list from api/comboclients with the same headers
                        // as the grid, so the routeUid header also reaches that endpoint; each
                        // entry shows Name and stores uid.
                        __builder4.AddAttribute(65, "ChildContent", (RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<global::Syncfusion.Blazor.Data.SfDataManager>(66);
                            __builder5.AddAttribute(67, "Headers", HeaderData);
                            // BasePath is concatenated without a separator, so it has to end in a
                            // slash: a BasePath of /b2b/ yields /b2b/api/comboclients.
                            __builder5.AddAttribute(68, "Url", Configuration["BasePath"] + "api/comboclients");
                            __builder5.AddAttribute(69, "Adaptor", Adaptors.WebApiAdaptor);
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(70, "\n                                        ");
                            __builder5.OpenComponent<global::Syncfusion.Blazor.DropDowns.ComboBoxFieldSettings>(71);
                            __builder5.AddAttribute(72, "Text", "Name");
                            __builder5.AddAttribute(73, "Value", "uid");
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    )
                    );
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(74, "\n                        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(75);
                    __builder3.AddAttribute(76, "HeaderText", "Šifra klijenta");
                    __builder3.AddAttribute(77, "Width", "30");
                    // The column is read-only and its EditTemplate is empty, so the dialog shows
                    // no input for the client code; the cell displays Client.external_uid of the
                    // related client.
                    __builder3.AddAttribute(78, "AllowEditing", false);
                    __builder3.AddAttribute(79, "Template", (RenderFragment<object>)((context) => (__builder4) => {
                        var routeClient = context as RouteClient;
                        __builder4.OpenElement(80, "span");
                        __builder4.AddContent(81, routeClient.Client.external_uid);
                        __builder4.CloseElement();
                    }
                    )
                    );
                    // An empty fragment replaces the default editor, leaving this column blank
                    // inside the dialog.
                    __builder3.AddAttribute(82, "EditTemplate", (RenderFragment<object>)((context) => (__builder4) => {
                    }
                    )
                    );
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(83, "\n                        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(84);
                    __builder3.AddAttribute(85, "HeaderText", "Naziv klijenta");
                    __builder3.AddAttribute(86, "Width", "30");
                    __builder3.AddAttribute(87, "AllowEditing", false);
                    __builder3.AddAttribute(88, "Template", (RenderFragment<object>)((context) => (__builder4) => {
                        var routeClient = context as RouteClient;
                        __builder4.OpenElement(89, "span");
                        __builder4.AddContent(90, routeClient.Client.name);
                        __builder4.CloseElement();
                    }
                    )
                    );
                    __builder3.AddAttribute(91, "EditTemplate", (RenderFragment<object>)((context) => (__builder4) => {
                    }
                    )
                    );
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(92, "\n                        ");
                    __builder3.OpenComponent<global::Syncfusion.Blazor.Grids.GridColumn>(93);
                    // Unlike the two client columns, this one is tied to the order Field, so
                    // sorting and filtering on it act on that value; editing is disabled and its
                    // EditTemplate is empty as well.
                    __builder3.AddAttribute(94, "Field", "order");
                    __builder3.AddAttribute(95, "HeaderText", "Redosled");
                    __builder3.AddAttribute(96, "Width", "30");
                    __builder3.AddAttribute(97, "AllowEditing", false);
                    __builder3.AddAttribute(98, "Template", (RenderFragment<object>)((context) => (__builder4) => {
                        var routeClient = context as RouteClient;
                        // order is nullable, and a row without a position shows a dash instead of
                        // an empty cell: order 3 renders 3, and null renders -.
                        if (routeClient.order.HasValue)
                        {
                            __builder4.OpenElement(99, "span");
                            __builder4.AddContent(100, routeClient.order);
                            __builder4.CloseElement();
                        }
                        else
                        {
                            __builder4.AddMarkupContent(101, "<span>-</span>");
                        }
                    }
                    )
                    );
                    __builder3.AddAttribute(102, "EditTemplate", (RenderFragment<object>)((context) => (__builder4) => {
                    }
                    )
                    );
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Stores the SfGrid instance in cna after rendering; the capture is added before
            // CloseComponent so it attaches to the grid, not to an outer element.
            __builder.AddComponentReferenceCapture(103, (__value) => {
                cna = (global::Syncfusion.Blazor.Grids.SfGrid<RouteClient>)__value;
            }
            );
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
        /// <summary>
        /// Filled from the route; because of the :guid constraint, a URL whose last segment is not
        /// a Guid does not match this page at all.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.ParameterAttribute] public Guid routeUid { get; set; }
        /// <summary>
        /// Taken verbatim from the URL and used both as the card title and in the breadcrumb.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.ParameterAttribute] public string routeName { get; set; }

        /// <summary>
        /// Runs once per component instance; a change of route parameters alone does not run it
        /// again, so ApiUrl and the routeUid header keep the values present at first
        /// initialization.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Because the assignments below follow this await, any value the inherited
            // initialization gives ApiUrl is replaced by this page's own URL.
            await base.OnInitializedAsync();

            // Two-level trail: the routes list, then this page itself rebuilt from both
            // parameters, so the name North and a Guid give /Settings/Route/North/ followed by
            // that Guid.
            BreadcrumbService.SetBreadcrumbPath(new List<BreadcrumbPages> {
                new BreadcrumbPages() { Name = Local["Breadcrumb_Routes"], Uri = "/Settings/Routes" },
                new BreadcrumbPages() { Name = routeName, Uri = $"/Settings/Route/{routeName}/{routeUid}" }
            });

            // Grid endpoint, with the same trailing-slash rule for BasePath as the combo box URL.
            ApiUrl = Configuration["BasePath"] + "api/RouteClients";

            // In this page's requests the route's id travels only in this header, written in the
            // default Guid format of 32 hex digits with hyphens, 36 characters in all.
            HeaderData.Add("routeUid", routeUid.ToString());
        }

        /// <summary>
        /// The localizer supplies the breadcrumb label here and the card subtitle in
        /// BuildRenderTree; Configuration supplies BasePath for both data URLs.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IStringLocalizer<Admin> Local { get; set; }
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private IConfiguration Configuration { get; set; }
    }
}
