/*
 * Builds, in code rather than markup, a Syncfusion grid for listing, adding, editing and deleting
 * the attribute values of one sales item, with rows read and written through an OData v4 endpoint.
 * On initialization the sales item id is added to HeaderData, which goes with every request from
 * both the grid and the attribute combo box. BuildRenderTree lays out a card around the grid and
 * captures the grid reference. Nested render fragments then add the grid's settings, columns and
 * command buttons. The attribute column's edit template stamps the sales item id onto the edited
 * row and shows a combo box for new rows or plain text for existing ones.
 */
using B2BAdmin.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;

namespace B2BAdmin50.Components.SalesItems
{   
    public class AttributeValuesGrid : BaseGridComponent<SalesItemAttributeValueModel>
    {
        /// <summary>
        /// Gets or sets the sales item id in the url
        /// </summary>
        [Parameter]
        public Guid SalesItemId { get; set; }
        //Start AttributeMaster
        [Parameter]
        public string ApiAttributeDefinitionsUrl { get; set; }
        /// <summary>
        /// Supplies the localized column headers and the combo box placeholder.
        /// </summary>
        [Inject]
        private IStringLocalizer<Localization.Admin> Local { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Base initialization runs first, and the header is added only once, so SalesItemId is
            // read here and nowhere else for requests.
            await base.OnInitializedAsync();
            // Every data manager that is given HeaderData sends this id under the SalesItemId key.
            HeaderData.Add("SalesItemId", SalesItemId.ToString());
        }

        string attrName { get; set; }
        //End AttributeMaster

        private void OnComboTextChanged(ChangeEventArgs args)
        {
        }

        /// <summary>
        /// Sequence numbers must stay constant for each call site so Blazor can diff renders; gaps
        /// between them are allowed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card mt-1");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-content");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            // The info panel content is rendered inside the card body, above the grid.
            builder.AddContent(8, BaseComponent.InfoPanelContent);

            builder.OpenComponent<SfGrid<SalesItemAttributeValueModel>>(10);
            builder.AddAttribute(11, "ID", "Grid");
            builder.AddAttribute(12, "Toolbar", new List<string> { "Add", "Edit", "Delete" });
            builder.AddAttribute(13, "AllowSelection", true);
            builder.AddAttribute(14, "AllowPaging", true);
            builder.AddAttribute(15, "AllowFiltering", true);
            builder.AddAttribute(16, "AllowExcelExport", true);
            builder.AddAttribute(17, "AllowSorting", true);
            builder.AddAttribute(18, "Width", "100%");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)BuildGridContent);
            // Assigns the inherited Grid field once the grid component exists, so other members
            // can call methods on it.
            builder.AddComponentReferenceCapture(110, value => Grid = (SfGrid<SalesItemAttributeValueModel>)value);
            builder.CloseComponent();

            // These four closes match the four divs opened above, innermost first.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder gridBuilder)
        {
            gridBuilder.OpenComponent<GridFilterSettings>(20);
            // Menu filtering gives each column a filter menu rather than a filter row.
            gridBuilder.AddAttribute(21, "Type", FilterType.Menu);
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<GridEditSettings>(23);
            gridBuilder.AddAttribute(24, "AllowAdding", true);
            gridBuilder.AddAttribute(25, "AllowEditing", true);
            gridBuilder.AddAttribute(26, "AllowDeleting", true);
            gridBuilder.AddAttribute(27, "ShowDeleteConfirmDialog", true);
            // Dialog mode is why the EditTemplate fragments below render inside a popup form.
            gridBuilder.AddAttribute(28, "Mode", EditMode.Dialog);
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<GridPageSettings>(30);
            gridBuilder.AddAttribute(31, "PageSizes", DefaultPageSizes);
            gridBuilder.AddAttribute(32, "PageSize", DefaultPageSize);
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<GridEvents<SalesItemAttributeValueModel>>(34);
            // Failed and completed grid actions go to the inherited generic handlers.
            gridBuilder.AddAttribute(35, "OnActionFailure",
                EventCallback.Factory.Create<FailureEventArgs>(this, OnGridFail<SalesItemAttributeValueModel>));
            gridBuilder.AddAttribute(36, "OnActionComplete",
                EventCallback.Factory.Create<ActionEventArgs<SalesItemAttributeValueModel>>(this, OnGridSuccess<SalesItemAttributeValueModel>));
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(38);
            // Paging, sorting and filtering are sent to ApiUrl as OData v4 queries, carrying the
            // SalesItemId header.
            gridBuilder.AddAttribute(39, "Headers", HeaderData);
            gridBuilder.AddAttribute(40, "Url", ApiUrl);
            gridBuilder.AddAttribute(41, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
            gridBuilder.CloseComponent();

            gridBuilder.OpenComponent<GridColumns>(43);
            gridBuilder.AddAttribute(44, "ChildContent", (RenderFragment)BuildColumns);
            gridBuilder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder columnsBuilder)
        {
            // The hidden primary key lets the grid match rows for edit and delete; the edit
            // template also uses its absence to spot new rows.
            columnsBuilder.OpenComponent<GridColumn>(45);
            columnsBuilder.AddAttribute(46, "Field", "Uid");
            columnsBuilder.AddAttribute(47, "HeaderText", "Id");
            columnsBuilder.AddAttribute(48, "IsPrimaryKey", true);
            columnsBuilder.AddAttribute(49, "Visible", false);
            columnsBuilder.AddAttribute(50, "TextAlign", TextAlign.Right);
            columnsBuilder.AddAttribute(51, "Width", "50");
            columnsBuilder.CloseComponent();

            // An empty header and zero width keep this column out of sight in the list, yet it
            // still takes part in the edit dialog with required validation and the custom
            // attribute picker.
            columnsBuilder.OpenComponent<GridColumn>(53);
            columnsBuilder.AddAttribute(54, "Field", "AttributeUid");
            columnsBuilder.AddAttribute(55, "HeaderText", "");
            columnsBuilder.AddAttribute(56, "Width", "0");
            columnsBuilder.AddAttribute(57, "ValidationRules", new ValidationRules { Required = true });
            columnsBuilder.AddAttribute(58, "EditTemplate", (RenderFragment<object>)AttributeEditTemplate);
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<GridColumn>(77);
            columnsBuilder.AddAttribute(78, "Field", "AttributeName");
            columnsBuilder.AddAttribute(79, "HeaderText", Local["SalesItemDetails_AttributeValues_Attribute"].Value);
            columnsBuilder.AddAttribute(80, "Width", "30");
            // An empty edit template keeps the name out of the dialog, because the attribute is
            // chosen through the AttributeUid template instead.
            columnsBuilder.AddAttribute(81, "EditTemplate", (RenderFragment<object>)(context => emptyBuilder => { }));
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<GridColumn>(83);
            columnsBuilder.AddAttribute(84, "Field", "AttributeValue");
            columnsBuilder.AddAttribute(85, "HeaderText", Local["SalesItemDetails_AttributeValues_Value"].Value);
            columnsBuilder.AddAttribute(86, "Width", "30");
            columnsBuilder.AddAttribute(87, "ValidationRules", new ValidationRules { Required = true });
            columnsBuilder.CloseComponent();

            // This column has no Field; it only hosts the row command buttons.
            columnsBuilder.OpenComponent<GridColumn>(89);
            columnsBuilder.AddAttribute(90, "HeaderText", Local["SalesItemDetails_AttributeValues_ManageRecords"].Value);
            columnsBuilder.AddAttribute(91, "Width", "15");
            columnsBuilder.AddAttribute(92, "ChildContent", (RenderFragment)(commandsBuilder =>
            {
                commandsBuilder.OpenComponent<GridCommandColumns>(93);
                commandsBuilder.AddAttribute(94, "ChildContent", (RenderFragment)BuildCommandButtons);
                commandsBuilder.CloseComponent();
            }));
            columnsBuilder.CloseComponent();
        }

        private void BuildCommandButtons(RenderTreeBuilder buttonsBuilder)
        {
            // Starts are spaced by four because each button uses sequence, sequence + 1 and
            // sequence + 2; for example, Edit takes 95 to 97 and Delete takes 99 to 101, so the
            // ranges never overlap.
            AddCommandButton(buttonsBuilder, 95, CommandButtonType.Edit, "e-icons e-edit");
            AddCommandButton(buttonsBuilder, 99, CommandButtonType.Delete, "e-icons e-delete");
            AddCommandButton(buttonsBuilder, 103, CommandButtonType.Save, "e-icons e-update");
            AddCommandButton(buttonsBuilder, 107, CommandButtonType.Cancel, "e-icons e-cancel-icon");
        }

        private static void AddCommandButton(RenderTreeBuilder buttonsBuilder, int sequence, CommandButtonType type, string iconCss)
        {
            buttonsBuilder.OpenComponent<GridCommandColumn>(sequence);
            // The sequence argument is a literal at every call site, so the derived numbers stay
            // stable across renders.
            buttonsBuilder.AddAttribute(sequence + 1, "Type", type);
            buttonsBuilder.AddAttribute(sequence + 2, "ButtonOption", new CommandButtonOptions { IconCss = iconCss, CssClass = "e-flat" });
            buttonsBuilder.CloseComponent();
        }

        /// <summary>
        /// The grid calls this with the row being edited; on add and on edit alike, the row's
        /// SalesItemUid is set to the page's id, so the saved record belongs to this sales item.
        /// </summary>
        private RenderFragment AttributeEditTemplate(object context) => templateBuilder =>
        {
            var model = context as SalesItemAttributeValueModel;
            model.SalesItemUid = SalesItemId;
            // Only rows without a Uid, which are rows being added, can pick an attribute; existing
            // rows only display the chosen one.
            if (!model.Uid.HasValue)
            {
                templateBuilder.OpenComponent<Syncfusion.Blazor.DropDowns.SfComboBox<Guid?, AttributeDefinitionModel>>(59);
                // With AllowCustom, typed text that matches no definition is accepted by the combo
                // box.
                templateBuilder.AddAttribute(60, "AllowCustom", true);
                templateBuilder.AddAttribute(61, "Placeholder", Local["SalesItemDetails_AttributeValues_Placeholder_Attribute"].Value);
                templateBuilder.AddAttribute(62, "Value", model.AttributeUid);
                // Value, ValueChanged and ValueExpression together form a two-way binding on
                // AttributeUid, so the choice is written into the row and validated as that field.
                templateBuilder.AddAttribute(63, "ValueChanged",
                    EventCallback.Factory.Create<Guid?>(this, value => { model.AttributeUid = value; }));
                templateBuilder.AddAttribute(64, "ValueExpression", (Expression<Func<Guid?>>)(() => model.AttributeUid));
                templateBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(comboBuilder =>
                {
                    comboBuilder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(66);
                    // The definitions list is loaded with the same headers, so it also carries the
                    // SalesItemId header.
                    comboBuilder.AddAttribute(67, "Headers", HeaderData);
                    comboBuilder.AddAttribute(68, "Url", ApiAttributeDefinitionsUrl);
                    comboBuilder.AddAttribute(69, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
                    comboBuilder.CloseComponent();

                    comboBuilder.OpenComponent<Syncfusion.Blazor.DropDowns.ComboBoxFieldSettings>(71);
                    // Shows each definition's Name and stores its Uid into AttributeUid.
                    comboBuilder.AddAttribute(72, "Text", "Name");
                    comboBuilder.AddAttribute(73, "Value", "Uid");
                    comboBuilder.CloseComponent();
                }));
                templateBuilder.CloseComponent();
                // Returning here stops the read-only span below from also being rendered for new
                // rows.
                return;
            }

            // For an existing row, the attribute name is shown as plain text and cannot be
            // changed.
            templateBuilder.OpenElement(74, "span");
            templateBuilder.AddContent(75, model.AttributeName);
            templateBuilder.CloseElement();
        };
    }
}
