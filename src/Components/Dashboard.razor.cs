/*
 * Builds a page of widgets chosen by the last segment of the current URL and renders them as
 * components whose type is looked up by name. OnInitializedAsync fills DashboardWidgets only for
 * 'dashboard1', with three DocumentQuery definitions; any other segment leaves it null and the
 * drag area stays empty. CreateDynamicComponent resolves each widget's type, orders the widgets by
 * Order and passes each Parametars entry as a component parameter. After the first render the
 * JavaScript function InitDashboard is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using B2BAdmin.ViewModels;
using B2BAdmin50.Components.Widget;
using Microsoft.Extensions.Localization;
using B2BAdmin50.Localization;
using Microsoft.JSInterop;
using Blazored.LocalStorage;
using Microsoft.Extensions.Configuration;

namespace B2BAdmin50.Components
{
    public class Dashboard : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IJSRuntime JsRuntime { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Null until OnInitializedAsync assigns it, and only the 'dashboard1' case assigns it.
        /// </summary>
        public List<DashboardModel> DashboardWidgets { get; set; }

        private string Dash = string.Empty;
        string Condition = "{\"Condition\":\"and\",\"Field\":null,\"Label\":null,\"Not\":false,\"Operator\":null,\"Type\":null,\"Value\":null,\"Rules\":[{\"Condition\":null,\"Field\":\"DocumentType\",\"Label\":\"Document type\",\"Not\":null,\"Operator\":\"equal\",\"Type\":\"Number\",\"Value\":6,\"Rules\":null}]}";

        /// <summary>
        /// Only the section and row wrapper are fixed here; everything inside the row comes from
        /// CreateDynamicComponent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "id", "draggable-cards");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.AddAttribute(4, "id", "card-drag-area");
            builder.AddContent(5, CreateDynamicComponent());
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // Splitting on '/' and taking the last part gives the final segment, e.g.
            // '.../dashboard1' gives 'dashboard1'; a trailing slash gives an empty string, and a
            // query string stays attached, so neither matches a case.
            Console.WriteLine(NavigationManager.Uri.Split('/').Last());
            Dash = NavigationManager.Uri.Split('/').Last();
            // ToLower makes the match case-insensitive, so 'Dashboard1' selects the same widgets.
            switch (Dash.ToLower())
            {
                case "dashboard1":
                    // The three definitions differ in the DocumentType value inside QueryRule,
                    // their column lists, width and name; the Order 0 entry has Width 12 and the
                    // others 6.
                    DashboardWidgets = new()
                    {
                        new()
                        {
                            // A namespace-qualified name without an assembly name, which
                            // Type.GetType resolves only from the calling assembly or the core
                            // library.
                            Widget = "B2BAdmin50.Components.Widget.DocumentQuery",
                            Order = 2,
                            Parametars = new()
                            {
                                {"QueryRule", "{\"Condition\":\"and\",\"Field\":null,\"Label\":null,\"Not\":false,\"Operator\":null,\"Type\":null,\"Value\":null,\"Rules\":[{\"Condition\":null,\"Field\":\"DocumentType\",\"Label\":\"Document type\",\"Not\":null,\"Operator\":\"equal\",\"Type\":\"Number\",\"Value\":6,\"Rules\":null}]}" },
                                {"Columns", "[\"Reference\",\"Date\",\"ClientName\",\"DocumentState\",\"ApplicationName\"]" },
                                {"Width", "6" },
                                {"WidgetDescription", "Jelly beans sugar plum cheesecake cookie oat cake soufflé.Tootsie roll bonbon liquorice tiramisu pie powder.Donut sweet roll marzipan pastry cookie cake tootsie roll oat cake cookie." },
                                {"WidgetName", "Porudzbine" },
                                {"InitialSortColumn", "ID" },
                                {"InitialSortDirection", "1" },
                            }
                        },
                        new()
                        {
                            Widget = "B2BAdmin50.Components.Widget.DocumentQuery",
                            Order = 1,
                            Parametars = new()
                            {
                                {"QueryRule", "{\"Condition\":\"and\",\"Field\":null,\"Label\":null,\"Not\":false,\"Operator\":null,\"Type\":null,\"Value\":null,\"Rules\":[{\"Condition\":null,\"Field\":\"DocumentType\",\"Label\":\"Document type\",\"Not\":null,\"Operator\":\"equal\",\"Type\":\"Number\",\"Value\":0,\"Rules\":null}]}" },
                                {"Columns", "[\"Reference\",\"Date\",\"ClientName\",\"DocumentState\"]" },
                                {"Width", "6" },
                                {"WidgetDescription", "Jelly beans sugar plum cheesecake cookie oat cake soufflé.Tootsie roll bonbon liquorice tiramisu pie powder.Donut sweet roll marzipan pastry cookie cake tootsie roll oat cake cookie." },
                                {"WidgetName", "Fakture" }
                            }
                        },
                        new()
                        {
                            Widget = "B2BAdmin50.Components.Widget.DocumentQuery",
                            Order = 0,
                            Parametars = new()
                            {
                                {"QueryRule", "{\"Condition\":\"and\",\"Field\":null,\"Label\":null,\"Not\":false,\"Operator\":null,\"Type\":null,\"Value\":null,\"Rules\":[{\"Condition\":null,\"Field\":\"DocumentType\",\"Label\":\"Document type\",\"Not\":null,\"Operator\":\"equal\",\"Type\":\"Number\",\"Value\":500,\"Rules\":null}]}" },
                                {"Columns", "[\"Date\",\"ClientName\",\"CreateUserName\",\"CreateDate\",\"EndDate\"]" },
                                {"Width", "12" },
                                {"WidgetDescription", "Jelly beans sugar plum cheesecake cookie oat cake soufflé.Tootsie roll bonbon liquorice tiramisu pie powder.Donut sweet roll marzipan pastry cookie cake tootsie roll oat cake cookie." },
                                {"WidgetName", "Posete" },
                                {"InitialSortColumn", "Date" },
                                {"InitialSortDirection", "1" },
                            }
                        }
                    };
                    break;
                // These cases leave DashboardWidgets null, so no widgets are rendered.
                case "dashboard2":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returned as a RenderFragment so BuildRenderTree can embed it inside the row; with no
        /// widgets it emits nothing.
        /// </summary>
        private RenderFragment CreateDynamicComponent() => builder =>
        {
            if (DashboardWidgets == null)
            {
                return;
            }

            // Sorting by Order ascending renders the definitions above as Order 0, then 1, then 2,
            // not in list order.
            foreach (var item in DashboardWidgets.OrderBy(ex => ex.Order))
            {
                // Type.GetType returns null for a name it cannot resolve, and opening a component
                // with a null type throws.
                builder.OpenComponent(0, Type.GetType(item.Widget));
                foreach (var par in item.Parametars)
                {
                    // Each key is used as a parameter name and each value is passed as a string,
                    // so every key must match a parameter on the widget that accepts a string, or
                    // setting parameters fails.
                    builder.AddAttribute(1, par.Key, par.Value);
                }

                builder.CloseComponent();
            }
        };

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Runs once, after the widget markup exists in the DOM; the returned task is not
                // awaited.
                JsRuntime.InvokeAsync<bool>("InitDashboard");
            }
        }
    }
}
