/*
 * Shows a read-only style Syncfusion grid of InFormo_MestoIsporukeModel rows that the grid fetches
 * from a server endpoint through a URL adaptor, with paging, Excel-style filtering, sorting,
 * column resizing and reordering, and Excel export. OnInitializedAsync builds the endpoint address
 * from the "BasePath" configuration value and, when an access token can be obtained, puts a bearer
 * Authorization entry into HeaderData. The render tree passes both ApiAddNewSettingsUrl and
 * HeaderData to the SfDataManager, so every data request carries that header. The grid instance is
 * captured into Grid on render, and ToolbarClick uses it to start an Excel export.
 */
#pragma warning disable 1591

namespace B2BAdmin50.Components.ErpTables.InFormo
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.JSInterop;
    using Blazored.LocalStorage;
    using Blazored.SessionStorage;
    using Microsoft.Extensions.Localization;
    using Syncfusion.Blazor;
    using Syncfusion.Blazor.Grids;
    using Syncfusion.Blazor.Navigations;

    public class MestoIsporuke : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Holds the rendered grid instance, assigned by the reference capture in BuildRenderTree;
        /// it stays null until the first render has finished, so any code that uses it must run
        /// after that.
        /// </summary>
        SfGrid<B2BAdmin.ViewModels.InFormo_MestoIsporukeModel> Grid;

        /// <summary>
        /// Describes the markup as a tree of components and attributes; the integer passed to each
        /// call is a sequence number the Blazor diffing uses to match nodes between renders, so
        /// each call keeps its own fixed number.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.InFormo_MestoIsporukeModel>>(0);
            // The ID "Grid" is also the prefix of the toolbar item id tested in ToolbarClick, so
            // changing it here means changing that string as well.
            __builder.AddAttribute(1, "ID", "Grid");
            __builder.AddAttribute(2, "AllowPaging", 
#nullable restore
#line 194 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
              true

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(3, "AllowFiltering", 
#nullable restore
#line 195 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                    true

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(4, "AllowExcelExport", 
#nullable restore
#line 196 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                      true

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(5, "AllowResizing", 
#nullable restore
#line 197 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                    true

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(6, "AllowReordering", 
#nullable restore
#line 198 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                       true

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(7, "AllowSorting", 
#nullable restore
#line 199 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                   true

#line default
#line hidden
#nullable disable
            );
            // Adds the grid's built-in Excel export button as the only toolbar item.
            __builder.AddAttribute(8, "Toolbar", 
#nullable restore
#line 200 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                  new List<string>() {"ExcelExport"}

#line default
#line hidden
#nullable disable
            );
            __builder.AddAttribute(9, "Width", "100%");
            // A fixed height in pixels, so rows beyond it scroll inside the grid rather than
            // growing the page.
            __builder.AddAttribute(10, "Height", "550");
            __builder.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridFilterSettings>(12);
                // Excel filter type gives each column header a filter menu with a checkbox list of
                // values instead of a plain filter row.
                __builder2.AddAttribute(13, "Type", 
#nullable restore
#line 204 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                FilterType.Excel

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseComponent();
                // Whitespace between child components, kept so the sequence numbers line up with
                // the markup.
                __builder2.AddMarkupContent(14, "\n    ");
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridPageSettings>(15);
                // PageSizes set to true shows a drop-down that lets the user change the page size;
                // PageSize 50 is the starting size.
                __builder2.AddAttribute(16, "PageSizes", 
#nullable restore
#line 205 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                         true

#line default
#line hidden
#nullable disable
                );
                __builder2.AddAttribute(17, "PageSize", 
#nullable restore
#line 205 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                           50

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(18, "\n    ");
                // With a data manager as child content, the grid does not hold all rows locally;
                // it asks the server for each page, filter and sort.
                __builder2.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(19);
                // HeaderData is the same dictionary instance that OnInitializedAsync fills, so the
                // Authorization entry reaches the requests only if it was added before they are
                // sent.
                __builder2.AddAttribute(20, "Headers", 
#nullable restore
#line 207 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                    HeaderData

#line default
#line hidden
#nullable disable
                );
                __builder2.AddAttribute(21, "Url", 
#nullable restore
#line 207 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                         ApiAddNewSettingsUrl

#line default
#line hidden
#nullable disable
                );
                // UrlAdaptor posts the grid's paging, sorting and filtering state to Url and
                // expects back the page of rows together with the total count used for paging.
                __builder2.AddAttribute(22, "Adaptor", 
#nullable restore
#line 207 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                         Adaptors.UrlAdaptor

#line default
#line hidden
#nullable disable
                );
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(23, "\n    ");
                // Eight columns follow, each bound by Field to a property of
                // InFormo_MestoIsporukeModel with the same name used as header text; the Field
                // string must match that property name exactly or the column shows no values.
                __builder2.OpenComponent<Syncfusion.Blazor.Grids.GridColumns>(24);
                __builder2.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(26);
                    __builder3.AddAttribute(27, "Field", 
#nullable restore
#line 210 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Sifra"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(28, "HeaderText", "Sifra");
                    // Required marks the field as mandatory for the grid's own validation.
                    __builder3.AddAttribute(29, "ValidationRules", 
#nullable restore
#line 210 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                            new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    // Every column gets the same 150 pixel width; since resizing is allowed, the
                    // user can change it at run time.
                    __builder3.AddAttribute(30, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(31, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(32);
                    __builder3.AddAttribute(33, "Field", 
#nullable restore
#line 212 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "KomitentSifra"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(34, "HeaderText", "KomitentSifra");
                    __builder3.AddAttribute(35, "ValidationRules", 
#nullable restore
#line 212 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                                    new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(36, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(37, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(38);
                    __builder3.AddAttribute(39, "Field", 
#nullable restore
#line 214 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Ekspozitura"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(40, "HeaderText", "Ekspozitura");
                    __builder3.AddAttribute(41, "ValidationRules", 
#nullable restore
#line 214 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                                 new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(42, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(43, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(44);
                    __builder3.AddAttribute(45, "Field", 
#nullable restore
#line 216 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Adresa"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(46, "HeaderText", "Adresa");
                    __builder3.AddAttribute(47, "ValidationRules", 
#nullable restore
#line 216 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                             new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(48, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(49, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(50);
                    __builder3.AddAttribute(51, "Field", 
#nullable restore
#line 218 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Email"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(52, "HeaderText", "Email");
                    __builder3.AddAttribute(53, "ValidationRules", 
#nullable restore
#line 218 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                            new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(54, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(55, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(56);
                    __builder3.AddAttribute(57, "Field", 
#nullable restore
#line 220 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Kontakt"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(58, "HeaderText", "Kontakt");
                    __builder3.AddAttribute(59, "ValidationRules", 
#nullable restore
#line 220 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                              new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(60, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(61, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(62);
                    __builder3.AddAttribute(63, "Field", 
#nullable restore
#line 222 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Mesto"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(64, "HeaderText", "Mesto");
                    __builder3.AddAttribute(65, "ValidationRules", 
#nullable restore
#line 222 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                            new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(66, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(67, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(68);
                    __builder3.AddAttribute(69, "Field", 
#nullable restore
#line 224 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "Ptt"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(70, "HeaderText", "Ptt");
                    __builder3.AddAttribute(71, "ValidationRules", 
#nullable restore
#line 224 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                         new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(72, "Width", "150");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(73, "\n        ");
                    __builder3.OpenComponent<Syncfusion.Blazor.Grids.GridColumn>(74);
                    __builder3.AddAttribute(75, "Field", 
#nullable restore
#line 226 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                              "RadnaJedinica"

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(76, "HeaderText", "RadnaJedinica");
                    __builder3.AddAttribute(77, "ValidationRules", 
#nullable restore
#line 226 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                                                                                                       new ValidationRules{Required=true}

#line default
#line hidden
#nullable disable
                    );
                    __builder3.AddAttribute(78, "Width", "150");
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // After the grid has rendered, Blazor passes the component instance here and it is
            // stored in Grid so code outside the render tree can call grid methods.
            __builder.AddComponentReferenceCapture(79, (__value) => {
#nullable restore
#line 193 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
                         Grid = (Syncfusion.Blazor.Grids.SfGrid<B2BAdmin.ViewModels.InFormo_MestoIsporukeModel>)__value;

#line default
#line hidden
#nullable disable
            }
            );
            __builder.CloseComponent();
            __builder.AddMarkupContent(80, "\n\n");
            // Makes the grid header row stick to the top of the viewport while rows scroll, offset
            // by 56 pixels so it stays below the navigation bar; z-index 1 keeps it drawn above
            // the scrolled rows.
            __builder.AddMarkupContent(81, "<style>\n    .e-grid .e-gridheader {\n        position: -webkit-sticky;\n        position: sticky;\n        top: 56px; /* The height of top nav menu. */\n        z-index: 1;\n    }\n</style>");
        }
        #pragma warning restore 1998
#nullable restore
#line 230 "D:\Backup\Istorije\infoB2B\B2BAdmin50\Client\B2BAdmin50\Components\ErpTables\InFormo\MestoIsporuke.razor"
      
    #region Public Properties

    /// <summary>
    /// Address of the data endpoint given to the SfDataManager; it is not a component parameter, so
    /// a parent cannot set it and its value comes only from OnInitializedAsync.
    /// </summary>
    public string ApiAddNewSettingsUrl{ get; set; }

    #endregion

    #region Private Element and Variables

    /// <summary>
    /// Raw access token text, empty when no token was obtained.
    /// </summary>
    private string tokenString = "";
    /// <summary>
    /// Extra HTTP headers sent with every data request of the grid; it starts empty and gets at
    /// most one Authorization entry.
    /// </summary>
    private IDictionary<string, string> HeaderData = new Dictionary<string, string>();
    #endregion

    #region Toolbar and Popup Methods

    /// <summary>
    /// Handles a toolbar click by matching the clicked item's id; only the Excel export item
    /// triggers an action, any other id is ignored.
    /// </summary>
    public void ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
    {
        if (args.Item.Id == "Grid_excelexport")
        {
            // Exports the grid's data to an Excel file through the instance captured during
            // rendering.
            Grid.ExcelExport();
        }
    }
    #endregion

    /// <summary>
    /// Runs once per component instance, before the first render completes; because the token
    /// request is awaited, Blazor can render once before the URL and header are set and renders
    /// again when this method finishes.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Plain string concatenation, so BasePath must already end with a slash: a BasePath of
        // "base/" gives "base/api/GetInFormoMestoIsporuke". If the key is missing the indexer
        // returns null, which concatenates as empty and leaves the relative path
        // "api/GetInFormoMestoIsporuke".
        ApiAddNewSettingsUrl = Configuration["BasePath"] + "api/" + "GetInFormoMestoIsporuke";

        // Asks the WebAssembly authentication system for an access token for the signed-in user.
        var accessTokenResult = await TokenProvider.RequestAccessToken();
        tokenString = string.Empty;

        // TryGetToken returns false when no token can be obtained, for example when the user is
        // not signed in; then no header is added and the grid's requests go out without
        // authorization.
        if (accessTokenResult.TryGetToken(out var accesstoken))
        {
            tokenString = accesstoken.Value;
            // Dictionary.Add throws on a key that is already present; that does not happen here,
            // since this method runs once on a fresh dictionary. The value takes the form "bearer
            // " followed by the token.
            HeaderData.Add("Authorization", "bearer " + tokenString);
        }
    }

    /// <summary>
    /// Provides access tokens for the current user in a Blazor WebAssembly app; used only in
    /// OnInitializedAsync.
    /// </summary>
    [Inject]
    private Microsoft.AspNetCore.Components.WebAssembly.Authentication.IAccessTokenProvider TokenProvider { get; set; }
    [Inject]
    private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
    /// <summary>
    /// Application configuration, read only for the "BasePath" value that prefixes the data
    /// endpoint.
    /// </summary>
    [Inject]
    private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }
}
    
#line default
#line hidden
#nullable disable
}
#pragma warning restore 1591
