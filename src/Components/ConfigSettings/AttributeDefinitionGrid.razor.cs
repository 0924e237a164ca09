/*
 * Renders an admin page at /Settings/AttributeDefinitions that lists attribute definitions in a
 * Syncfusion grid, built in code rather than in markup. BuildRenderTree nests edit, paging,
 * filter, event and data-manager settings and ten column definitions inside the grid. Page sizes,
 * filter type, request headers and the endpoint address come from the inherited grid base. An
 * OData v4 data manager pointed at ApiUrl carries the loading, sorting, filtering and saving, so
 * OnInitializedAsync has to set ApiUrl from configuration. Action failures and completions go to
 * the base component's generic handlers.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.ConfigSettings
{
    /// <summary>
    /// Makes the component a routable page, so navigating to this path renders the grid directly.
    /// </summary>
    [Route("/Settings/AttributeDefinitions")]
    public class AttributeDefinitionGrid : BaseGridComponent<AttributeDefinitionModel>
    {
        /// <summary>
        /// Receives the live grid instance through the reference capture at the end of
        /// BuildRenderTree; it stays null until the first render has finished.
        /// </summary>
        private SfGrid<AttributeDefinitionModel> cna;
        /// <summary>
        /// Supplies the header text for each column by resource key; a key with no entry comes back
        /// as the key name itself.
        /// </summary>
        [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject] private IConfiguration Configuration { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The integer arguments are render-tree sequence numbers, which Blazor uses to match
            // frames between renders, so they must stay fixed literals that rise in code order and
            // must not be computed.
            builder.OpenComponent<SfGrid<AttributeDefinitionModel>>(0);
            builder.AddAttribute(1, "ID", "Grid");
            builder.AddAttribute(2, "AllowPaging", true);
            builder.AddAttribute(3, "AllowFiltering", true);
            builder.AddAttribute(4, "AllowSorting", true);
            // These names switch on the grid's built-in toolbar buttons, which open the editor and
            // dialogs configured just below.
            builder.AddAttribute(5, "Toolbar", new List<string> { "Add", "Edit", "Delete" });
            builder.AddAttribute(6, "Width", "100%");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEditSettings>(8);
                gridContent.AddAttribute(9, "AllowAdding", true);
                gridContent.AddAttribute(10, "AllowEditing", true);
                gridContent.AddAttribute(11, "ShowDeleteConfirmDialog", true);
                gridContent.AddAttribute(12, "AllowDeleting", true);
                // Dialog mode edits a row in a popup, and the delete confirmation asks before a
                // row is removed.
                gridContent.AddAttribute(13, "Mode", EditMode.Dialog);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridPageSettings>(15);
                gridContent.AddAttribute(16, "PageSizes", DefaultPageSizes);
                gridContent.AddAttribute(17, "PageSize", DefaultPageSize);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridFilterSettings>(19);
                gridContent.AddAttribute(20, "Type", DefaultFilterMenu);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEvents<AttributeDefinitionModel>>(22);
                // Both callbacks bind this component as the receiver, so the grid re-renders it
                // once the generic base handlers run.
                gridContent.AddAttribute(23, "OnActionFailure",
                    EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(OnGridFail<AttributeDefinitionModel>)));
                gridContent.AddAttribute(24, "OnActionComplete",
                    EventCallback.Factory.Create<ActionEventArgs<AttributeDefinitionModel>>(this, new Action<ActionEventArgs<AttributeDefinitionModel>>(OnGridSuccess<AttributeDefinitionModel>)));
                gridContent.CloseComponent();

                gridContent.OpenComponent<SfDataManager>(26);
                // HeaderData is attached to every request the data manager sends.
                gridContent.AddAttribute(27, "Headers", HeaderData);
                gridContent.AddAttribute(28, "Url", ApiUrl);
                // With the OData v4 adaptor the grid turns paging, filtering, sorting and edits
                // into OData queries and requests against Url rather than working on rows held in
                // memory.
                gridContent.AddAttribute(29, "Adaptor", Adaptors.ODataV4Adaptor);
                // Keeps the data manager instance in the base field dm once it has rendered.
                gridContent.AddComponentReferenceCapture(30, reference => dm = (SfDataManager)reference);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(32);
                gridContent.AddAttribute(33, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(34);
                    columns.AddAttribute(35, "Field", "Uid");
                    // The hidden key column lets the grid tell rows apart when it edits or deletes
                    // them; a width of "0" keeps it from taking space.
                    columns.AddAttribute(36, "IsPrimaryKey", true);
                    columns.AddAttribute(37, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(38, "Visible", false);
                    columns.AddAttribute(39, "Width", "0");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(41);
                    columns.AddAttribute(42, "Field", "Name");
                    columns.AddAttribute(43, "HeaderText", (string)Local["AttributeDefinitions_Name"]);
                    columns.AddAttribute(44, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(46);
                    columns.AddAttribute(47, "Field", "AttributeDefinitionType");
                    columns.AddAttribute(48, "HeaderText", (string)Local["AttributeDefinitions_AttributeDefinitionType"]);
                    // The type is shown but stays read-only in both the edit and add dialogs, so
                    // new rows are sent without a value typed in for it.
                    columns.AddAttribute(49, "AllowEditing", false);
                    columns.AddAttribute(50, "AllowAdding", false);
                    columns.AddAttribute(51, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(53);
                    columns.AddAttribute(54, "Field", "Active");
                    columns.AddAttribute(55, "HeaderText", (string)Local["AttributeDefinitions_Active"]);
                    // Boolean fields such as this one display as checkboxes rather than as
                    // true/false text.
                    columns.AddAttribute(56, "DisplayAsCheckBox", true);
                    columns.AddAttribute(57, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(59);
                    columns.AddAttribute(60, "Field", "Order");
                    columns.AddAttribute(61, "HeaderText", (string)Local["AttributeDefinitions_Order"]);
                    columns.AddAttribute(62, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(64);
                    columns.AddAttribute(65, "Field", "Filter");
                    columns.AddAttribute(66, "HeaderText", (string)Local["AttributeDefinitions_Filter"]);
                    columns.AddAttribute(67, "DisplayAsCheckBox", true);
                    columns.AddAttribute(68, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(70);
                    columns.AddAttribute(71, "Field", "FilterOrder");
                    columns.AddAttribute(72, "HeaderText", (string)Local["AttributeDefinitions_FilterOrder"]);
                    columns.AddAttribute(73, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(75);
                    columns.AddAttribute(76, "Field", "FilterMultiSelect");
                    columns.AddAttribute(77, "HeaderText", (string)Local["AttributeDefinitions_FilterMultiSelect"]);
                    columns.AddAttribute(78, "DisplayAsCheckBox", true);
                    columns.AddAttribute(79, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(81);
                    columns.AddAttribute(82, "Field", "Specification");
                    columns.AddAttribute(83, "HeaderText", (string)Local["AttributeDefinitions_Specification"]);
                    columns.AddAttribute(84, "DisplayAsCheckBox", true);
                    columns.AddAttribute(85, "Width", "25");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(87);
                    columns.AddAttribute(88, "Field", "SpecificationOrder");
                    columns.AddAttribute(89, "HeaderText", (string)Local["AttributeDefinitions_SpecificationOrder"]);
                    columns.AddAttribute(90, "Width", "25");
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Attaches to the SfGrid opened at sequence 0 and assigns the instance to cna after
            // render.
            builder.AddComponentReferenceCapture(91, reference => cna = (SfGrid<AttributeDefinitionModel>)reference);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Runs the base initialization first so its setup is in place before ApiUrl is
            // assigned.
            await base.OnInitializedAsync();

            // Plain concatenation adds no separator, so BasePath must end with a slash: "/admin/"
            // gives "/admin/api/attributeDefinition". If the key is missing the indexer yields
            // null, and the result is just "api/attributeDefinition", resolved relative to the
            // page.
            ApiUrl = Configuration["BasePath"] + "api/attributeDefinition";
        }

    }
}
