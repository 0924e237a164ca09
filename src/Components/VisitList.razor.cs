/*
 * Shows one client's visits in a sortable Syncfusion grid. During initialization it builds
 * VisitsUrl from the ApiVisitsUrl parameter and ClientId, fetches a JSON list of VisitModel from
 * that address and swaps it into the visits field, which the grid uses as its DataSource. The grid
 * has a hidden DocumentId key column, visit date and salesperson columns, and a template column
 * that shows a localized Yes or No from each row's Trebovanje flag. The page-size defaults come
 * from BaseGridComponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.FileProviders;

using Syncfusion.Blazor.Grids;

using System.Threading.Tasks;
using System.Net.Http.Json;
using System.Text.Json;
using B2BAdmin.ViewModels;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components
{
    public class VisitList : BaseGridComponent<VisitModel>
    {
        [Inject] HttpClient Http { get; set; }
        [Inject] IAccessTokenProvider TokenProvider { get; set; }
        [Inject] Microsoft.Extensions.Localization.IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        [Inject] Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }
        
        [Parameter]
        public string ApiVisitsUrl { get; set; }
        /// <summary>
        /// Not a parameter. It is rebuilt from ApiVisitsUrl and ClientId during initialization.
        /// </summary>
        public string VisitsUrl { get; set; }
        
        [Parameter]
        public Guid ClientId { get; set; }
        /// <summary>
        /// Starts empty so the grid has a non-null source on the first render, which happens while
        /// the fetch is still pending.
        /// </summary>
        List<VisitModel> visits = new List<VisitModel>();
        IDictionary<string, string> HeaderData {get;set;} = new Dictionary<string, string>();      

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfGrid<VisitModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "DataSource", (IEnumerable<VisitModel>)visits);
            // Paging and filtering are turned off while sorting is on. The filter and page
            // settings below are still passed to the grid.
            builder.AddAttribute(3, "AllowPaging", false);
            builder.AddAttribute(4, "AllowFiltering", false);
            builder.AddAttribute(5, "AllowSorting", true);
            builder.AddAttribute(6, "Width", "100%");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridFilterSettings>(8);
                gridBuilder.AddAttribute(9, "Type", Syncfusion.Blazor.Grids.FilterType.Menu);
                gridBuilder.AddAttribute(10, "ShowFilterBarStatus", false);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(11, "\n    ");
                gridBuilder.OpenComponent<GridPageSettings>(12);
                // DefaultPageSizes and DefaultPageSize are inherited from BaseGridComponent.
                gridBuilder.AddAttribute(13, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(14, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();
                gridBuilder.AddMarkupContent(15, "\n\n\n    ");
                gridBuilder.OpenComponent<GridColumns>(16);
                gridBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(18);
                    columnsBuilder.AddAttribute(19, "Field", "DocumentId");
                    columnsBuilder.AddAttribute(20, "HeaderText", "Id");
                    // The hidden DocumentId column is the grid's primary key, so rows are
                    // identified by it even though it is not displayed.
                    columnsBuilder.AddAttribute(21, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(22, "Visible", false);
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(23, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(24);
                    columnsBuilder.AddAttribute(25, "Field", "VisitDate");
                    columnsBuilder.AddAttribute(26, "HeaderText", (string)Local["VisitModel_VisitDate"]);
                    columnsBuilder.AddAttribute(27, "Visible", true);
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(28, "\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(29);
                    columnsBuilder.AddAttribute(30, "Field", "SalesPerson");
                    columnsBuilder.AddAttribute(31, "HeaderText", (string)Local["VisitModel_SalesPerson"]);
                    columnsBuilder.AddAttribute(32, "Visible", true);
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(33, "\n\n        ");
                    columnsBuilder.OpenComponent<GridColumn>(34);
                    columnsBuilder.AddAttribute(35, "HeaderText", (string)Local["VisitModel_PurchaseOrders"]);
                    // The template receives each row as object and casts it back to VisitModel to
                    // read its flag.
                    columnsBuilder.AddAttribute(36, "Template", (RenderFragment<object>)(context => templateBuilder =>
                    {
                        // A true Trebovanje renders the localized "Yes" and a false one renders
                        // "No". Each branch uses its own sequence numbers so the renderer can tell
                        // the two outputs apart.
                        if ((context as VisitModel).Trebovanje)
                        {
                            templateBuilder.OpenElement(37, "span");
                            templateBuilder.AddContent(38, (string)Local["Yes"]);
                            templateBuilder.CloseElement();
                        }
                        else
                        {
                            templateBuilder.OpenElement(39, "span");
                            templateBuilder.AddContent(40, (string)Local["No"]);
                            templateBuilder.CloseElement();
                        }
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // The base initializer is awaited before the URL is built, so anything it sets up is
            // ready before the fetch.
            await base.OnInitializedAsync();
            // Guid.ToString() uses the hyphenated 36-character form, so an ApiVisitsUrl of
            // "api/visits" becomes "api/visits/" followed by that form of the client's id.
            VisitsUrl = ApiVisitsUrl + "/" + ClientId.ToString();
            // The field is reassigned after the await, and Blazor renders again when
            // OnInitializedAsync completes, so the grid then receives the fetched list in place of
            // the empty one.
            visits = await Http.GetFromJsonAsync<List<VisitModel>>(VisitsUrl, clv);
        }        
    }
}
