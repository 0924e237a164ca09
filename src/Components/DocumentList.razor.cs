/*
 * Shows a filterable, pageable grid of documents loaded from an OData V4 endpoint, with per-row
 * action links and a modal for giving a document a new state. OnParametersSet turns the component
 * parameters into where-clauses and an optional take on the shared GridQuery and sets ApiUrl.
 * BuildRenderTree then passes both to the grid and its data manager. The grid and modal references
 * are captured during rendering, so the first OnParametersSet has no grid to refresh yet. A row's
 * state icon stores that document's Uid and opens the modal, and the modal's save button posts the
 * chosen state and note, refreshes the grid and clears the inputs.
 */
using B2BAdmin.Models;
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
    /// <summary>
    /// Builds its markup in C# rather than Razor. GridQuery, ApiUrl, HeaderData, the page sizes and
    /// the filter type are not declared in this class and come from BaseGridComponent.
    /// </summary>
    public class DocumentList : BaseGridComponent<DocumentModel>
    {
        /// <summary>
        /// Reference to the rendered grid, set by the component reference capture in
        /// BuildRenderTree. It is null until the first render has happened, which is why
        /// OnParametersSet refreshes it with a null-conditional call.
        /// </summary>
        private SfGrid<DocumentModel> cna;
        #region Properties
        //Injectors
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Used only by SaveNewDocumentState; the grid and the state drop-down fetch their data
        /// through Syncfusion data managers instead.
        /// </summary>
        [Inject]
        private HttpClient http { get; set; }
        /// <summary>
        /// Resolves every label, header and button text by key; the result is cast to string
        /// wherever a plain string is needed.
        /// </summary>
        [Inject]
        private IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
        /// <summary>
        /// Supplies BasePath, which prefixes the document list URL, the state list URL and the
        /// state update URL.
        /// </summary>
        [Inject]
        private IConfiguration Configuration { get; set; }

        //Parameters
        [Parameter]
        public int? DocumentType { get; set; }
        /// <summary>
        /// When set, rows are filtered to this state, and the state, payment method and shipping
        /// method columns are hidden.
        /// </summary>
        [Parameter]
        public int? DocumentState { get; set; }
        /// <summary>
        /// When set, the query is limited to this many rows, and the grid turns off paging,
        /// filtering, sorting and the filter bar status.
        /// </summary>
        [Parameter]
        public int? DocumentTake { get; set; }
        /// <summary>
        /// Names of the columns to show. Null shows every data column, while a list such as ["ID",
        /// "Total"] shows only those two. The state column is matched by the key "DocumentState",
        /// not by its field name, and the action column ignores this list.
        /// </summary>
        [Parameter]
        public List<string> Columns { get; set; }
        /// <summary>
        /// When not null or empty, adds an exact-match filter on ClientName.
        /// </summary>
        [Parameter]
        public string DocumentClientName { get; set; }
        /// <summary>
        /// When set, adds an equality filter on ClientUid.
        /// </summary>
        [Parameter]
        public Guid? DocumentClientId { get; set; }
        /// <summary>
        /// Appended as the last path segment of the per-row links of the form
        /// /Document/{Uid}/{DocumentTypeName}.
        /// </summary>
        [Parameter]
        public string DocumentTypeName { get; set; }


        //PublicVariables
        public string DocumentUri { get; set; }

        // Modal
        private Modal ModalChangeDocumentState { get; set; }
        /// <summary>
        /// Uid of the row whose state icon was clicked last. ChangeDocumentStateModal writes it and
        /// SaveNewDocumentState reads it; it is not cleared after saving.
        /// </summary>
        private Guid? SelectedDocument { get; set; }
        /// <summary>
        /// Value bound to the state drop-down in the modal; reset to null after each save.
        /// </summary>
        private Guid? NewDocumentStateUid { get; set; }
        /// <summary>
        /// Text bound to the note box in the modal; reset to an empty string after each save.
        /// </summary>
        public string NewDocumentStateNote { get; set; }
        #endregion


        #region Layout
        /// <summary>
        /// Renders three parts in order: an add link for type 11, the document grid and the state
        /// modal. The sequence numbers are fixed per call site so the Blazor diff can match frames
        /// between renders. They must stay literal constants and must not be computed or reordered.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Only the list for type 11 offers the add link. The href is relative, so type 11
            // yields "DocumentAdd/11".
            if (DocumentType == 11)
            {
                builder.OpenElement(0, "a");
                builder.AddAttribute(1, "class", "btn btn-primary mb-1");
                builder.AddAttribute(2, "href", "DocumentAdd/" + DocumentType.Value.ToString());
                builder.AddContent(3, "+ ");
                builder.AddContent(4, (string)Local["BTN_ADD"]);
                builder.CloseElement();
            }

            builder.OpenComponent<SfGrid<DocumentModel>>(5);
            builder.AddAttribute(6, "ID", "Grid");
            // A take-limited list is a short fixed list, so paging, filtering and sorting are
            // switched off together whenever DocumentTake has a value.
            builder.AddAttribute(7, "AllowPaging", !DocumentTake.HasValue);
            builder.AddAttribute(8, "AllowFiltering", !DocumentTake.HasValue);
            builder.AddAttribute(9, "AllowSorting", !DocumentTake.HasValue);
            builder.AddAttribute(10, "Width", "100%");
            // GridQuery carries the where-clauses and the take built in OnParametersSet; the grid
            // uses it when it requests data.
            builder.AddAttribute(11, "Query", GridQuery);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(13);
                gridBuilder.AddAttribute(14, "PageSizes", (object)DefaultPageSizes);
                gridBuilder.AddAttribute(15, "PageSize", DefaultPageSize);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridFilterSettings>(17);
                gridBuilder.AddAttribute(18, "Type", DefaultFilterMenu);
                gridBuilder.AddAttribute(19, "ShowFilterBarStatus", !DocumentTake.HasValue);
                gridBuilder.CloseComponent();

                // The OData V4 adaptor turns the grid's paging, sorting and filtering into OData
                // query options on ApiUrl and sends HeaderData as the request headers.
                gridBuilder.OpenComponent<SfDataManager>(21);
                gridBuilder.AddAttribute(22, "Headers", HeaderData);
                gridBuilder.AddAttribute(23, "Url", ApiUrl);
                gridBuilder.AddAttribute(24, "Adaptor", Adaptors.ODataV4Adaptor);
                gridBuilder.CloseComponent();

                // The initial sort is Date descending, so the newest documents come first until
                // the user sorts otherwise.
                gridBuilder.OpenComponent<GridSortSettings>(26);
                gridBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(sortSettingsBuilder =>
                {
                    sortSettingsBuilder.OpenComponent<GridSortColumns>(28);
                    sortSettingsBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(sortColumnsBuilder =>
                    {
                        sortColumnsBuilder.OpenComponent<GridSortColumn>(30);
                        sortColumnsBuilder.AddAttribute(31, "Field", "Date");
                        sortColumnsBuilder.AddAttribute(32, "Direction", Syncfusion.Blazor.Grids.SortDirection.Descending);
                        sortColumnsBuilder.CloseComponent();
                    }));
                    sortSettingsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(34);
                gridBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // Hidden primary key column, which gives the grid a key to identify rows by;
                    // the action links and the modal also use each row's Uid.
                    columnsBuilder.OpenComponent<GridColumn>(36);
                    columnsBuilder.AddAttribute(37, "Field", "Uid");
                    columnsBuilder.AddAttribute(38, "HeaderText", "Uid");
                    columnsBuilder.AddAttribute(39, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(40, "Visible", false);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(42);
                    columnsBuilder.AddAttribute(43, "Field", "ID");
                    columnsBuilder.AddAttribute(44, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_Id"]);
                    // Frozen so the ID stays in view while the other columns scroll horizontally.
                    columnsBuilder.AddAttribute(45, "IsFrozen", true);
                    columnsBuilder.AddAttribute(46, "Visible", Columns == null || Columns.Contains("ID"));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(48);
                    columnsBuilder.AddAttribute(49, "Field", "ApplicationName");
                    columnsBuilder.AddAttribute(50, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_ApplicationName"]);
                    columnsBuilder.AddAttribute(51, "Visible", Columns == null || Columns.Contains("ApplicationName"));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(53);
                    columnsBuilder.AddAttribute(54, "Field", "ClientName");
                    columnsBuilder.AddAttribute(55, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_ClientName"]);
                    columnsBuilder.AddAttribute(56, "Visible", Columns == null || Columns.Contains("ClientName"));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(58);
                    columnsBuilder.AddAttribute(59, "Field", "Date");
                    columnsBuilder.AddAttribute(60, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_Date"]);
                    // "d" is the short date pattern of the current culture, so no time part is
                    // shown.
                    columnsBuilder.AddAttribute(61, "Format", "d");
                    columnsBuilder.AddAttribute(62, "Visible", Columns == null || Columns.Contains("Date"));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(64);
                    columnsBuilder.AddAttribute(65, "Field", "DocumentType");
                    columnsBuilder.AddAttribute(66, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_DocumentType"]);
                    // Hidden whenever DocumentType is set, because the filter then gives every row
                    // the same type.
                    columnsBuilder.AddAttribute(67, "Visible", !DocumentType.HasValue && (Columns == null || Columns.Contains("DocumentType")));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(69);
                    columnsBuilder.AddAttribute(70, "Field", "Reference");
                    columnsBuilder.AddAttribute(71, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_Reference"]);
                    columnsBuilder.AddAttribute(72, "Visible", Columns == null || Columns.Contains("Reference"));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(74);
                    columnsBuilder.AddAttribute(75, "Field", "CreateUserName");
                    columnsBuilder.AddAttribute(76, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_CreateUserName"]);
                    columnsBuilder.AddAttribute(77, "Visible", Columns == null || Columns.Contains("CreateUserName"));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(79);
                    columnsBuilder.AddAttribute(80, "Field", "DocumentStateName");
                    columnsBuilder.AddAttribute(81, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_DocumentState"]);
                    // The visibility key is "DocumentState" even though the field is
                    // DocumentStateName. The column is hidden when DocumentState is set, because
                    // every row would then share that state.
                    columnsBuilder.AddAttribute(82, "Visible", !DocumentState.HasValue && (Columns == null || Columns.Contains("DocumentState")));
                    columnsBuilder.AddAttribute(83, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Center);
                    // The template context is the row object, which is cast to DocumentModel to
                    // read its state name and colour.
                    columnsBuilder.AddAttribute(84, "Template", (RenderFragment<object>)(context => stateBuilder =>
                    {
                        var document = context as DocumentModel;
                        string color = document.DocumentStateColor;
                        stateBuilder.OpenElement(85, "div");
                        // The row's DocumentStateColor is placed directly into the
                        // background-color style behind the state name.
                        stateBuilder.AddAttribute(86, "style", "background-color:" + color + "; padding: 5px;");
                        stateBuilder.AddContent(87, document.DocumentStateName);
                        stateBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(89);
                    columnsBuilder.AddAttribute(90, "Field", "PaymentMethod");
                    columnsBuilder.AddAttribute(91, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_PaymentMethod"]);
                    columnsBuilder.AddAttribute(92, "Visible", !DocumentState.HasValue && (Columns == null || Columns.Contains("PaymentMethod")));
                    columnsBuilder.AddAttribute(93, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Center);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(95);
                    columnsBuilder.AddAttribute(96, "Field", "ShippingMethod");
                    columnsBuilder.AddAttribute(97, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_ShippingMethod"]);
                    columnsBuilder.AddAttribute(98, "Visible", !DocumentState.HasValue && (Columns == null || Columns.Contains("ShippingMethod")));
                    columnsBuilder.AddAttribute(99, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Center);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(101);
                    columnsBuilder.AddAttribute(102, "Field", "Total");
                    columnsBuilder.AddAttribute(103, "HeaderText", (string)Local["DOCUMENT_LOCAL_GRID_Total"]);
                    columnsBuilder.AddAttribute(104, "Visible", Columns == null || Columns.Contains("Total"));
                    columnsBuilder.AddAttribute(105, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columnsBuilder.AddAttribute(106, "Template", (RenderFragment<object>)(context => totalBuilder =>
                    {
                        var document = context as DocumentModel;
                        totalBuilder.OpenElement(107, "div");
                        totalBuilder.AddAttribute(108, "style", "display: flex; gap: 10px; justify-content: right; ");
                        // "n2" gives two decimals with group separators, followed by the currency
                        // name. In an en-US culture, a Total of 1234.5 with currency name USD
                        // shows as "1,234.50 USD".
                        totalBuilder.AddContent(109, string.Format("{0:n2} {1}", document.Total, document.CurrencyName));
                        totalBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();

                    // Unbound action column with no Field and no Visible rule, so it shows
                    // whatever Columns contains.
                    columnsBuilder.OpenComponent<GridColumn>(111);
                    columnsBuilder.AddAttribute(112, "HeaderText", "");
                    columnsBuilder.AddAttribute(113, "TextAlign", Syncfusion.Blazor.Grids.TextAlign.Right);
                    columnsBuilder.AddAttribute(114, "Template", (RenderFragment<object>)(context => actionsBuilder =>
                    {
                        var CurrentDocument = context as DocumentModel;
                        actionsBuilder.OpenElement(115, "div");
                        actionsBuilder.AddAttribute(116, "style", "display: flex; gap: 10px; justify-content: right; ");
                        // Decision per row: type 11 gets only the edit and preview links. Any
                        // other type gets the view link, plus, when its state is not -1, either a
                        // settings link (type 1901 with a state other than 7, 12 or 4) or an icon
                        // that opens the state modal (any other type). For example, type 1901 with
                        // state 7 shows only the view link, and type 5 with state 3 shows the
                        // modal icon and the view link.
                        if (CurrentDocument.DocumentType == 11)
                        {
                            actionsBuilder.OpenComponent<NavLink>(117);
                            actionsBuilder.AddAttribute(118, "href", "/DocumentEdit/" + CurrentDocument.Uid.ToString());
                            actionsBuilder.AddAttribute(119, "ChildContent", (RenderFragment)(linkBuilder =>
                            {
                                linkBuilder.AddMarkupContent(120, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1bx bx-edit\" style=\"color: black;\"></i>");
                            }));
                            actionsBuilder.CloseComponent();

                            actionsBuilder.OpenComponent<NavLink>(122);
                            actionsBuilder.AddAttribute(123, "href", "/DocumentPreview/" + CurrentDocument.Uid.ToString());
                            actionsBuilder.AddAttribute(124, "ChildContent", (RenderFragment)(linkBuilder =>
                            {
                                linkBuilder.AddMarkupContent(125, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-square-rounded\" style=\"color: black;\"></i>");
                            }));
                            actionsBuilder.CloseComponent();
                        }
                        else
                        {
                            // A state of -1 skips both the settings link and the modal icon,
                            // leaving only the view link.
                            if (CurrentDocument.DocumentState != -1)
                            {
                                if (CurrentDocument.DocumentType == 1901)
                                {
                                    if (CurrentDocument.DocumentState != 7 && CurrentDocument.DocumentState != 12 && CurrentDocument.DocumentState != 4)
                                    {
                                        actionsBuilder.OpenComponent<NavLink>(126);
                                        // Goes to the same route as the view link added below;
                                        // only the icon differs.
                                        actionsBuilder.AddAttribute(127, "href", "/Document/" + CurrentDocument.Uid.ToString() + "/" + DocumentTypeName);
                                        actionsBuilder.AddAttribute(128, "ChildContent", (RenderFragment)(linkBuilder =>
                                        {
                                            linkBuilder.AddMarkupContent(129, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-cog\" style=\"color: black;\"></i>");
                                        }));
                                        actionsBuilder.CloseComponent();
                                    }
                                }
                                else
                                {
                                    actionsBuilder.OpenElement(130, "span");
                                    actionsBuilder.AddAttribute(131, "style", "cursor: pointer;");
                                    // The lambda captures this row's CurrentDocument, so each icon
                                    // opens the modal for its own Uid.
                                    actionsBuilder.AddAttribute(132, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeDocumentStateModal(CurrentDocument.Uid)));
                                    actionsBuilder.AddMarkupContent(133, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-copy-alt\" style=\"color: black;\"></i>");
                                    actionsBuilder.CloseElement();
                                }
                            }

                            // Added for every row whose type is not 11, whatever its state.
                            actionsBuilder.OpenComponent<NavLink>(134);
                            actionsBuilder.AddAttribute(135, "href", "/Document/" + CurrentDocument.Uid.ToString() + "/" + DocumentTypeName);
                            actionsBuilder.AddAttribute(136, "ChildContent", (RenderFragment)(linkBuilder =>
                            {
                                linkBuilder.AddMarkupContent(137, "<i class=\"badge-circle badge-circle-light-secondary font-medium-1 bx bx-show\" style=\"color: black;\"></i>");
                            }));
                            actionsBuilder.CloseComponent();
                        }
                        actionsBuilder.CloseElement();
                    }));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Stores the grid instance in cna after rendering; OnParametersSet and
            // SaveNewDocumentState refresh the grid through it.
            builder.AddComponentReferenceCapture(138, value => cna = (SfGrid<DocumentModel>)value);
            builder.CloseComponent();

            builder.OpenComponent<Modal>(140);
            builder.AddAttribute(141, "Width", 800);
            builder.AddAttribute(142, "Title", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(143, (string)Local["POWEREDITOR_DOCUMENT_LIST_Title"]);
            }));
            // The Body is the ChangeDocumentStateBody method passed as a RenderFragment. Its
            // sequence numbers 145 to 167 fill the gap left here between 144 and 168.
            builder.AddAttribute(144, "Body", (RenderFragment)ChangeDocumentStateBody);
            builder.AddAttribute(168, "Footer", (RenderFragment)(footerBuilder =>
            {
                footerBuilder.OpenElement(169, "button");
                footerBuilder.AddAttribute(170, "class", "btn btn-primary btn-sm");
                footerBuilder.AddAttribute(171, "type", "button");
                // SaveNewDocumentState closes the modal itself once the request returns.
                footerBuilder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SaveNewDocumentState()));
                footerBuilder.AddContent(173, (string)Local["POWEREDITOR_DOCUMENTLIST_enAction_add"]);
                footerBuilder.CloseElement();

                footerBuilder.OpenElement(175, "button");
                footerBuilder.AddAttribute(176, "class", "btn btn-primary btn-sm");
                footerBuilder.AddAttribute(177, "type", "button");
                // Cancel only closes the modal. The chosen state and note are kept and appear
                // again the next time the modal opens.
                footerBuilder.AddAttribute(178, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ModalChangeDocumentState.Close()));
                footerBuilder.AddContent(179, (string)Local["POWEREDITOR_DOCUMENTLIST_enAction_cancel"]);
                footerBuilder.CloseElement();
            }));
            // Captures the modal so ChangeDocumentStateModal and SaveNewDocumentState can open and
            // close it.
            builder.AddComponentReferenceCapture(180, value => ModalChangeDocumentState = (Modal)value);
            builder.CloseComponent();
        }

        //Body of the change document state Modal
        private void ChangeDocumentStateBody(RenderTreeBuilder bodyBuilder)
        {
            // Prompt text shown above the state drop-down.
            bodyBuilder.AddContent(145, (string)Local["POWEREDITOR_DOCUMENT_LIST_enAction_Add_Text"]);

            // Two-way binding: Value and ValueChanged keep NewDocumentStateUid in step with the
            // selection, and ValueExpression identifies the bound property to the component.
            bodyBuilder.OpenComponent<SfDropDownList<Guid?, B2BAdmin.Models.DocumentState>>(147);
            bodyBuilder.AddAttribute(148, "FilterType", Syncfusion.Blazor.DropDowns.FilterType.StartsWith);
            bodyBuilder.AddAttribute(149, "Placeholder", (string)Local["POWEREDITOR_DOCUMENTLIST_placeholder_choose_status"]);
            bodyBuilder.AddAttribute(150, "Value", NewDocumentStateUid);
            bodyBuilder.AddAttribute(151, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => NewDocumentStateUid = value));
            bodyBuilder.AddAttribute(152, "ValueExpression", (System.Linq.Expressions.Expression<Func<Guid?>>)(() => NewDocumentStateUid));
            bodyBuilder.AddAttribute(153, "ChildContent", (RenderFragment)(dropDownBuilder =>
            {
                dropDownBuilder.OpenComponent<SfDataManager>(154);
                // States are loaded from the OData endpoint api/DocumentDocumentStates under
                // BasePath, using the same headers as the grid.
                dropDownBuilder.AddAttribute(155, "Url", Configuration["BasePath"] + "api/DocumentDocumentStates");
                dropDownBuilder.AddAttribute(156, "Headers", HeaderData);
                dropDownBuilder.AddAttribute(157, "Adaptor", Adaptors.ODataV4Adaptor);
                dropDownBuilder.CloseComponent();

                dropDownBuilder.OpenComponent<DropDownListFieldSettings>(159);
                // Maps each state record's "name" to the shown text and its "uid" to the Guid
                // value.
                dropDownBuilder.AddAttribute(160, "Text", "name");
                dropDownBuilder.AddAttribute(161, "Value", "uid");
                dropDownBuilder.CloseComponent();
            }));
            bodyBuilder.CloseComponent();

            bodyBuilder.AddMarkupContent(162, "\n\n        <br>\n\n        ");

            // Note box bound to NewDocumentStateNote in the same three-part way as the drop-down.
            bodyBuilder.OpenComponent<SfTextBox>(163);
            bodyBuilder.AddAttribute(164, "Placeholder", (string)Local["POWEREDITOR_DOCUMENT_LIST_Note"]);
            bodyBuilder.AddAttribute(165, "Value", NewDocumentStateNote);
            bodyBuilder.AddAttribute(166, "ValueChanged", EventCallback.Factory.Create<string>(this, value => NewDocumentStateNote = value));
            bodyBuilder.AddAttribute(167, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => NewDocumentStateNote));
            bodyBuilder.CloseComponent();
        }
        #endregion


        #region Functions
        //Change document state Modal
        private void ChangeDocumentStateModal(Guid DocumentUid)
        {
            // Stored before the modal opens so that the save button knows which document to
            // update.
            SelectedDocument = DocumentUid;
            ModalChangeDocumentState.Open();
        }

        private async Task SaveNewDocumentState()
        {
            // Builds a function-call style URL with the three values in parentheses. An empty or
            // null note is sent as "-" so the third argument is never blank; for example, a note
            // of "" gives ".../UpdateDocumentState(docUid,stateUid,-)".
            string path = string.Format("{0}api/Document/UpdateDocumentState({1},{2},{3})",
                Configuration["BasePath"],
                SelectedDocument,
                NewDocumentStateUid,
                string.IsNullOrEmpty(NewDocumentStateNote) ? "-" : NewDocumentStateNote
                );
            var request = new HttpRequestMessage(HttpMethod.Post, path);
            // Bearer authorization is set on this request only, from clv, and not on the shared
            // HttpClient.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", clv);

            // The steps inside run once a response arrives, whatever its status code. The response
            // is disposed when the block ends.
            using (var result = await http.SendAsync(request))
            {
                // Reloads the grid so the row shows its new state.
                cna.Refresh();
                // Clears the inputs so the next time the modal opens it starts empty.
                NewDocumentStateNote = "";
                NewDocumentStateUid = null;
                ModalChangeDocumentState.Close();
            }
        }
        #endregion



        #region Lifecycle  
        protected override async Task OnInitializedAsync()
        {
            // Lets the base component initialize before a re-render is requested.
            await base.OnInitializedAsync();
            StateHasChanged();
        }

        //Check params
        protected override void OnParametersSet()
        {
            // Replaces the where and sort lists on every parameter update, so filters from earlier
            // parameters do not pile up on the shared GridQuery.
            GridQuery.Queries.Where = new List<WhereFilter>();
            GridQuery.Queries.Sorted = new List<Sort>();

            Console.WriteLine($"OnParametersSet() - {DocumentType}");
            if (DocumentType != null)
            {
                // The type is sent as a short, so the parameter must fit the short range. For
                // example, DocumentType 11 adds the clause DocumentType equal 11.
                GridQuery = GridQuery
                    .Where("DocumentType",
                     "equal",
                     (short)DocumentType.Value,
                     false,
                     false);
            }          
            
            if (DocumentState != null)
            {
                // Uses the same short cast and equality filter as the type, here for the state.
                GridQuery = GridQuery
                    .Where("DocumentState",
                     "equal",
                     (short)DocumentState.Value,
                     false,
                     false);
            }

            if(DocumentClientId != null)
            {
                 // Filters on ClientUid, a field with no column in the grid.
                 GridQuery = GridQuery
                    .Where("ClientUid",
                     "equal",
                     DocumentClientId,
                     false,
                     false);
            }
            if (!string.IsNullOrEmpty(DocumentClientName))
            {
                // Exact match on the client name, combined with any of the filters above.
                GridQuery = GridQuery
                    .Where("ClientName",
                     "equal",
                     DocumentClientName,
                     false,
                     false);
            }

            //if take > then only the most recent will be brought
            //Cant use in combination with filtering and/or pagination.
            if(DocumentTake != null)
            {
                // Take is added after the where-clauses, so it limits the already filtered result.
                GridQuery = GridQuery.Take(DocumentTake.Value);
            }

            // Set on every parameter update; the grid's data manager reads it as its Url.
            ApiUrl = Configuration["BasePath"] + "api/GetDocuments";
            // Null-conditional because the grid reference is set only after the first render. On
            // later parameter changes, this reloads the grid with the rebuilt query.
            cna?.Refresh();
        }

        #endregion
    }
}
