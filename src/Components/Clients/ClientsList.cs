/*
 * Shows a paged, filterable and sortable Syncfusion grid of either clients or registrations, with
 * rows loaded from an OData v4 endpoint. The route path sets ClientType. That value goes to the
 * server as a "ClientType" request header and also decides which columns the grid has and where
 * each row's link points. The render tree is built by hand in BuildRenderTree, and the grid
 * instance is captured in a field. OnParametersSetAsync uses that field to reload the rows when
 * navigation switches between the two routes and the component is reused. The filter properties
 * push tri-state choices into that same captured grid through ApplyFilters.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Syncfusion.Blazor.Grids;

using B2BAdmin50.Localization;
using Syncfusion.Blazor.Data;

namespace B2BAdmin50.Components.Clients {
    /// <summary>
    /// Both routes resolve to this one component, so TypeFromUri tells them apart by reading the
    /// current path rather than a route parameter.
    /// </summary>
    [Route("/Clients")]
    [Route("/ClientsRegistrations")]
    public class ClientsList : BaseGridComponent<ClientsGridModel> {
        [Inject]
        private NavigationManager Navigation { get; set; }

        /// <summary>
        /// Holds the grid instance captured in BuildRenderTree. It stays null until the first
        /// render completes, which is why OnParametersSetAsync checks it before refreshing.
        /// </summary>
        private SfGrid<ClientsGridModel> cna;
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Holds the relative link prefixes for the row links. Both start empty and are filled in
        /// OnInitializedAsync.
        /// </summary>
        public string ClientDetailsUrl { get; set; } = "";

        public string ClientRegistrationUrl { get; set; } = "";

        /// <summary>
        /// Passed to the grid as its Query, so by default rows arrive newest first by create_date
        /// unless the user sorts by another column.
        /// </summary>
        public Query QueryData { get; set; } = new Query().Sort("create_date", "Descending");

        /// <summary>
        /// Even though this is a parameter, TypeFromUri overwrites it whenever the path is exactly
        /// one of the two routes. Any value passed in survives only on other paths.
        /// </summary>
        [Parameter]
        public int ClientType { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals, as Blazor's diffing requires. Each conditional
        /// branch uses its own range (40–45, 65–76, 77–93), so switching ClientType never reuses a
        /// sequence number for a different column.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder) {
            builder.OpenComponent<SfGrid<ClientsGridModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            builder.AddAttribute(5, "Width", "100%");
            builder.AddAttribute(6, "Query", QueryData);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder => {
                gridBuilder.OpenComponent<GridPageSettings>(8);
                gridBuilder.AddAttribute(9, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(10, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridFilterSettings>(11);
                gridBuilder.AddAttribute(12, "Type", DefaultFilterMenu);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<ClientsGridModel>>(13);
                gridBuilder.AddAttribute(14, "OnActionFailure",
                    EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<ClientsGridModel>));
                gridBuilder.AddAttribute(15, "OnActionComplete",
                    EventCallback.Factory.Create<ActionEventArgs<ClientsGridModel>>(this, OnGridSuccess<ClientsGridModel>));
                gridBuilder.CloseComponent();

                // Every grid request goes to ApiUrl with HeaderData attached, which is how the
                // server receives ClientType. Paging, sorting, filtering and the QueryData sort
                // are all expressed as OData v4 query options.
                gridBuilder.OpenComponent<SfDataManager>(16);
                gridBuilder.AddAttribute(17, "Headers", HeaderData);
                gridBuilder.AddAttribute(18, "Url", ApiUrl);
                gridBuilder.AddAttribute(19, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(20);
                gridBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(columnsBuilder => {
                    // Hidden key column. It marks uid as the primary key the grid uses to identify
                    // rows, without showing it.
                    columnsBuilder.OpenComponent<GridColumn>(22);
                    columnsBuilder.AddAttribute(23, "Field", "uid");
                    columnsBuilder.AddAttribute(24, "HeaderText", Local["ClientList_ClientId"].Value);
                    columnsBuilder.AddAttribute(25, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(26, "Visible", false);
                    columnsBuilder.AddAttribute(27, "Width", "0");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(28);
                    columnsBuilder.AddAttribute(29, "Field", "ExternalUid");
                    // This column always exists and is only hidden for type 9. GroupName below, by
                    // contrast, is left out of the column set entirely for type 9.
                    columnsBuilder.AddAttribute(30, "Visible", ClientType != 9);
                    columnsBuilder.AddAttribute(31, "HeaderText", Local["ClientList_ClientCode"].Value);
                    columnsBuilder.AddAttribute(32, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(33, "Width", "10");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(34);
                    columnsBuilder.AddAttribute(35, "Field", "Name");
                    columnsBuilder.AddAttribute(36, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(37, "HeaderText", Local["ClientList_Name"].Value);
                    columnsBuilder.AddAttribute(38, "Width", "25");
                    columnsBuilder.AddAttribute(39, "FilterSettings", new FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
                    columnsBuilder.CloseComponent();

                    if (ClientType != 9) {
                        columnsBuilder.OpenComponent<GridColumn>(40);
                        columnsBuilder.AddAttribute(41, "Field", "GroupName");
                        columnsBuilder.AddAttribute(42, "HeaderText", Local["ClientList_SelectGroup"].Value);
                        columnsBuilder.AddAttribute(43, "Type", ColumnType.String);
                        columnsBuilder.AddAttribute(44, "Width", "15");
                        columnsBuilder.AddAttribute(45, "FilterSettings", new FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
                        columnsBuilder.CloseComponent();
                    }

                    columnsBuilder.OpenComponent<GridColumn>(46);
                    columnsBuilder.AddAttribute(47, "Field", "Contact");
                    columnsBuilder.AddAttribute(48, "Visible", ClientType == 9);
                    columnsBuilder.AddAttribute(49, "HeaderText", Local["ClientList_Contact"].Value);
                    columnsBuilder.AddAttribute(50, "Width", "15");
                    columnsBuilder.AddAttribute(51, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(52, "FilterSettings", new FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(53);
                    columnsBuilder.AddAttribute(54, "Field", "Street");
                    columnsBuilder.AddAttribute(55, "HeaderText", Local["ClientList_Street"].Value);
                    columnsBuilder.AddAttribute(56, "Type", ColumnType.String);
                    columnsBuilder.AddAttribute(57, "Width", "25");
                    columnsBuilder.AddAttribute(58, "FilterSettings", new FilterSettings { Operator = Syncfusion.Blazor.Operator.Contains });
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(59);
                    columnsBuilder.AddAttribute(60, "Field", "IsClient");
                    columnsBuilder.AddAttribute(61, "HeaderText", Local["ClientList_IsClient"].Value);
                    columnsBuilder.AddAttribute(62, "DisplayAsCheckBox", true);
                    columnsBuilder.AddAttribute(63, "Type", ColumnType.Boolean);
                    columnsBuilder.AddAttribute(64, "Width", "10");
                    columnsBuilder.CloseComponent();

                    // Only type 0 gets the provider and partner columns. Every other value,
                    // including 9, takes the else branch and gets the person and status columns
                    // instead.
                    if (ClientType == 0) {
                        columnsBuilder.OpenComponent<GridColumn>(65);
                        columnsBuilder.AddAttribute(66, "Field", "IsProvider");
                        columnsBuilder.AddAttribute(67, "HeaderText", Local["ClientList_IsProvider"].Value);
                        columnsBuilder.AddAttribute(68, "DisplayAsCheckBox", true);
                        columnsBuilder.AddAttribute(69, "Type", ColumnType.Boolean);
                        columnsBuilder.AddAttribute(70, "Width", "10");
                        columnsBuilder.CloseComponent();

                        columnsBuilder.OpenComponent<GridColumn>(71);
                        columnsBuilder.AddAttribute(72, "Field", "IsPartner");
                        columnsBuilder.AddAttribute(73, "HeaderText", Local["ClientList_IsPartner"].Value);
                        columnsBuilder.AddAttribute(74, "DisplayAsCheckBox", true);
                        columnsBuilder.AddAttribute(75, "Type", ColumnType.Boolean);
                        columnsBuilder.AddAttribute(76, "Width", "10");
                        columnsBuilder.CloseComponent();
                    } else {
                        columnsBuilder.OpenComponent<GridColumn>(77);
                        columnsBuilder.AddAttribute(78, "Field", "IsPerson");
                        columnsBuilder.AddAttribute(79, "HeaderText", Local["ClientList_IsPerson"].Value);
                        columnsBuilder.AddAttribute(80, "DisplayAsCheckBox", true);
                        columnsBuilder.AddAttribute(81, "Type", ColumnType.Boolean);
                        columnsBuilder.AddAttribute(82, "Width", "10");
                        columnsBuilder.CloseComponent();

                        columnsBuilder.OpenComponent<GridColumn>(83);
                        columnsBuilder.AddAttribute(84, "Field", "Active");
                        columnsBuilder.AddAttribute(85, "HeaderText", Local["ClientList_Status"].Value);
                        columnsBuilder.AddAttribute(86, "Width", "10");
                        // Both branches use the same badge class and differ only in the localized
                        // text chosen by the row's Active flag.
                        columnsBuilder.AddAttribute(87, "Template", new RenderFragment<object>(context => statusBuilder => {
                            if ((context as ClientsGridModel).Active) {
                                statusBuilder.OpenElement(88, "div");
                                statusBuilder.AddAttribute(89, "class", "badge badge-pill badge-secondary");
                                statusBuilder.AddContent(90, Local["ClientList_Active_True"].Value);
                                statusBuilder.CloseElement();
                            } else {
                                statusBuilder.OpenElement(91, "div");
                                statusBuilder.AddAttribute(92, "class", "badge badge-pill badge-secondary");
                                statusBuilder.AddContent(93, Local["ClientList_Active_False"].Value);
                                statusBuilder.CloseElement();
                            }
                        }));
                        columnsBuilder.CloseComponent();
                    }

                    columnsBuilder.OpenComponent<GridColumn>(94);
                    columnsBuilder.AddAttribute(95, "HeaderText", "");
                    columnsBuilder.AddAttribute(96, "TextAlign", TextAlign.Right);
                    columnsBuilder.AddAttribute(97, "Width", "15");
                    columnsBuilder.AddAttribute(98, "Template", new RenderFragment<object>(context => linkBuilder => {
                        ClientsGridModel client = context as ClientsGridModel;
                        linkBuilder.OpenComponent<NavLink>(99);
                        // Builds the row link from the type-specific prefix, then the URL-encoded
                        // name, then uid. For example, type 0 with Name "Acme Ltd" and uid 42
                        // gives "ClientDetails/Acme+Ltd/42". Any other type would give
                        // "ClientRegistration/Acme+Ltd/42".
                        linkBuilder.AddAttribute(100, "href", (ClientType == 0 ? ClientDetailsUrl : ClientRegistrationUrl) + "/" + HttpUtility.UrlEncode(client.Name) + "/" + client.uid.ToString());
                        linkBuilder.AddAttribute(101, "ChildContent", (RenderFragment)(iconBuilder => {
                            iconBuilder.AddMarkupContent(102, "<i class=\"bx bx-dots-horizontal\"></i>");
                        }));
                        linkBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Stores the rendered grid in cna so that OnParametersSetAsync and ApplyFilters can
            // call Refresh, FilterByColumn and ClearFiltering on it.
            builder.AddComponentReferenceCapture(103, value => {
                cna = (SfGrid<ClientsGridModel>)value;
            });
            builder.CloseComponent();
        }

        /// <summary>
        /// The type is read from the path before anything else, so HeaderData starts with the right
        /// value.
        /// </summary>
        protected override async Task OnInitializedAsync() {
            TypeFromUri();
            await base.OnInitializedAsync();
            // The configured BasePath is used as a prefix with no separator added. A BasePath of
            // "/app/" gives "/app/api/client".
            ApiUrl = Configuration["BasePath"] + "api/client";
            ClientDetailsUrl = "ClientDetails";
            ClientRegistrationUrl = "ClientRegistration";
            // This is the first value of the header. Later changes go through the indexer in
            // OnParametersSetAsync.
            HeaderData.Add("ClientType", ClientType.ToString());
        }

        // The menu's /ClientsRegistrations lists registrations (type 9), /Clients the clients (type 0).
        protected override async Task OnParametersSetAsync() {
            await base.OnParametersSetAsync();
            TypeFromUri();
            // When navigation moves between the two routes, the same instance is kept and
            // initialization does not run again, so a type change shows up only here. The refresh
            // happens only when the grid exists and the header still holds the old type. For
            // example, moving from /Clients to /ClientsRegistrations turns "0" into "9" and
            // reloads the rows; the same path again makes no call.
            if (cna != null && HeaderData.TryGetValue("ClientType", out var sent) && sent != ClientType.ToString()) {
                HeaderData["ClientType"] = ClientType.ToString();
                await cna.Refresh();
            }
        }

        private void TypeFromUri() {
            // AbsolutePath drops the query string and fragment. The comparisons ignore case but
            // are exact otherwise, so "/Clients/" matches neither route and leaves ClientType as
            // it was.
            var path = new System.Uri(Navigation.Uri).AbsolutePath;
            if (path.Equals("/Clients", System.StringComparison.OrdinalIgnoreCase)) ClientType = 0;
            if (path.Equals("/ClientsRegistrations", System.StringComparison.OrdinalIgnoreCase)) ClientType = 9;
        }

        /// <summary>
        /// These are backing fields for the three tri-state filter choices. A value of 0 clears the
        /// filter, 1 filters for true and 2 for false.
        /// </summary>
        int clientFilterValue;
        int providerFilterValue;
        int partnerFilterValue;
        /// <summary>
        /// Each setter stores its value before calling ApplyFilters, because ApplyFilters reads all
        /// three backing fields and must see the new one.
        /// </summary>
        private int ClientFilterValue {
            get => clientFilterValue;
            set {
                clientFilterValue = value;
                ApplyFilters();
            }
        }
        private int ProviderFilterValue {
            get => providerFilterValue;
            set {
                providerFilterValue = value;
                ApplyFilters();
            }
        }
        private int PartnerFilterValue {
            get => partnerFilterValue;
            set {
                partnerFilterValue = value;
                ApplyFilters();
            }
        }
        /// <summary>
        /// Applies all three choices on every call, not just the one that changed. Any value other
        /// than 0, 1 or 2 leaves that column's filter as it is. For example, client 1, provider 0
        /// and partner 2 filter IsClient to true and IsPartner to false, then clear IsProvider.
        /// </summary>
        private void ApplyFilters() {
            // Collects the columns to reset so that a single ClearFiltering call can handle them
            // at the end.
            List<string> toClearList = new List<string>();
            switch (clientFilterValue) {
                case 1:
                cna.FilterByColumn("IsClient", "equal", true);
                    break;
                case 2:
                cna.FilterByColumn("IsClient", "equal", false);
                    break;
                case 0:
                    toClearList.Add("IsClient");
                    break;
            }
            switch (providerFilterValue) {
                case 1:
                cna.FilterByColumn("IsProvider", "equal", true);
                    break;
                case 2:
                cna.FilterByColumn("IsProvider", "equal", false);
                    break;
                case 0:
                    toClearList.Add("IsProvider");
                    break;
            }
            switch (partnerFilterValue) {
                case 1:
                cna.FilterByColumn("IsPartner", "equal", true);
                    break;
                case 2:
                cna.FilterByColumn("IsPartner", "equal", false);
                    break;
                case 0:
                    toClearList.Add("IsPartner");
                    break;
            }

            // Clearing runs after all FilterByColumn calls and only when at least one choice is 0.
            if (toClearList.Count > 0) cna.ClearFiltering(toClearList);
        }
    }
}
