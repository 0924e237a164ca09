/*
 * Renders a Syncfusion grid page for document states, written directly against the render tree
 * instead of markup. The grid reads and writes rows through an OData v4 data manager whose URL is
 * built from configuration in OnInitializedAsync, using headers and page settings inherited from
 * the base grid component. Adding, editing and deleting happen in a dialog. The type column shows
 * a localized enum name and edits through a dropdown of every enDocumentStateType value, which can
 * only be changed while the row's uid is empty. All visible labels go through Translate.
 */
using B2BAdmin.Common;
using B2BAdmin.Models;
using B2BAdmin.ViewModels.Core;
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace B2BAdmin50.Components
{
	[Route("/Settings/DocumentStatues")]
	public class DocumentStateGrid : BaseGridComponent<DocumentState>
	{
		/// <summary>
		/// Holds the grid instance captured at sequence 73; it stays null until the first render
		/// completes.
		/// </summary>
		private SfGrid<DocumentState> cna;
		/// <summary>
		/// Turns an enum member into a dropdown item: the key is its numeric value and the text is
		/// the localized resource for its member name.
		/// </summary>
		private KeyValuePair<int, string> GetPair(enDocumentStateType enumValue)
		{
			return new KeyValuePair<int, string>((int)enumValue, Translate(enumValue.ToString()));
		}

		[Inject] private IStringLocalizer<Admin> Local { get; set; }
		[Inject] private IConfiguration Configuration { get; set; }

		/// <summary>
		/// Sequence numbers are literal constants so Blazor's diffing can match frames between
		/// renders, so they must not be computed or reused for different frames.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<SfGrid<DocumentState>>(0);
			builder.AddAttribute(1, "ID", "Grid");
			builder.AddAttribute(2, "AllowPaging", true);
			builder.AddAttribute(3, "AllowFiltering", true);
			builder.AddAttribute(4, "AllowSorting", true);
			builder.AddAttribute(5, "Toolbar", new List<string> { "Add", "Edit", "Delete" });
			builder.AddAttribute(6, "Width", "100%");
			// The grid's settings, events, data manager and columns come from BuildGridContent
			// rather than being added here.
			builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildGridContent);
			builder.AddComponentReferenceCapture(73, value => cna = (SfGrid<DocumentState>)value);
			builder.CloseComponent();
		}

		private void BuildGridContent(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridEditSettings>(8);
			builder.AddAttribute(9, "AllowAdding", true);
			builder.AddAttribute(10, "AllowEditing", true);
			builder.AddAttribute(11, "ShowDeleteConfirmDialog", true);
			builder.AddAttribute(12, "AllowDeleting", true);
			builder.AddAttribute(13, "Mode", Syncfusion.Blazor.Grids.EditMode.Dialog);
			builder.CloseComponent();
			builder.AddMarkupContent(14, "\n    ");
			builder.OpenComponent<GridFilterSettings>(15);
			builder.AddAttribute(16, "Type", DefaultFilterMenu);
			builder.CloseComponent();
			builder.AddMarkupContent(17, "\n    ");
			builder.OpenComponent<GridPageSettings>(18);
			builder.AddAttribute(19, "PageSizes", DefaultPageSizes);
			builder.AddAttribute(20, "PageSize", DefaultPageSize);
			builder.CloseComponent();
			builder.AddMarkupContent(21, "\n    ");
			builder.OpenComponent<GridEvents<DocumentState>>(22);
			// Failures and completed actions go to the inherited generic handlers, closed over
			// DocumentState.
			builder.AddAttribute(23, "OnActionFailure", EventCallback.Factory.Create<FailureEventArgs>(this, new Action<FailureEventArgs>(OnGridFail<DocumentState>)));
			builder.AddAttribute(24, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<DocumentState>>(this, new Action<ActionEventArgs<DocumentState>>(OnGridSuccess<DocumentState>)));
			builder.CloseComponent();
			builder.AddMarkupContent(25, "\n    ");
			builder.OpenComponent<Syncfusion.Blazor.Data.SfDataManager>(26);
			builder.AddAttribute(27, "Headers", HeaderData);
			builder.AddAttribute(28, "Url", ApiUrl);
			builder.AddAttribute(29, "Adaptor", Syncfusion.Blazor.Adaptors.ODataV4Adaptor);
			// Keeps the data manager in the inherited dm field so base-class code can reach it
			// after rendering.
			builder.AddComponentReferenceCapture(30, value => dm = (Syncfusion.Blazor.Data.SfDataManager)value);
			builder.CloseComponent();
			builder.AddMarkupContent(31, "\n    ");
			builder.OpenComponent<GridColumns>(32);
			builder.AddAttribute(33, "ChildContent", (RenderFragment)BuildColumns);
			builder.CloseComponent();
		}

		private void BuildColumns(RenderTreeBuilder builder)
		{
			builder.OpenComponent<GridColumn>(34);
			// Hidden primary key; the grid needs it to identify rows for edit and delete requests.
			builder.AddAttribute(35, "Field", "uid");
			builder.AddAttribute(36, "IsPrimaryKey", true);
			builder.AddAttribute(37, "Visible", false);
			builder.CloseComponent();
			builder.AddMarkupContent(38, "\n        ");
			builder.OpenComponent<GridColumn>(39);
			builder.AddAttribute(40, "Field", "client_uid");
			builder.AddAttribute(41, "Visible", false);
			builder.CloseComponent();
			builder.AddMarkupContent(42, "\n        ");
			builder.OpenComponent<GridColumn>(43);
			builder.AddAttribute(44, "Field", "name");
			builder.AddAttribute(45, "HeaderText", Translate("DocumentState_Name"));
			builder.AddAttribute(46, "ValidationRules", new ValidationRules { Required = true });
			builder.CloseComponent();
			builder.AddMarkupContent(47, "\n        ");
			builder.OpenComponent<GridColumn>(48);
			builder.AddAttribute(49, "Field", "TypeName");
			builder.AddAttribute(50, "HeaderText", Translate("DocumentState_Type"));
			// Display template that localizes TypeName per row; it casts the untyped context, so
			// each row must be a DocumentState.
			builder.AddAttribute(51, "Template", (RenderFragment<object>)(context => typeBuilder =>
			{
				string typeName = Translate((context as DocumentState).TypeName.ToString());
				typeBuilder.OpenElement(52, "span");
				typeBuilder.AddContent(53, typeName);
				typeBuilder.CloseElement();
			}));
			// In the edit dialog the plain text box is replaced with BuildTypeEditor, which gets
			// the row being edited.
			builder.AddAttribute(54, "EditTemplate", (RenderFragment<object>)(context => editBuilder => BuildTypeEditor(editBuilder, context)));
			builder.CloseComponent();
			builder.AddMarkupContent(68, "\n        ");
			builder.OpenComponent<GridColumn>(69);
			builder.AddAttribute(70, "Field", "color");
			builder.AddAttribute(71, "HeaderText", Translate("DocumentState_Color"));
			builder.AddAttribute(72, "ValidationRules", new ValidationRules { Required = true });
			builder.CloseComponent();
		}

		private void BuildTypeEditor(RenderTreeBuilder builder, object context)
		{
			// Builds the dropdown items fresh on each render from every declared enum member, in
			// declaration order.
			List<KeyValuePair<int, string>> types = Enum.GetValues(typeof(enDocumentStateType))
				.Cast<enDocumentStateType>()
				.Select(GetPair)
				.ToList();
			DocumentState state = context as DocumentState;

			builder.OpenElement(55, "label");
			builder.AddContent(56, Translate("DocumentState_Type"));
			builder.CloseElement();
			builder.AddMarkupContent(57, "\n                ");
			builder.OpenComponent<Syncfusion.Blazor.DropDowns.SfDropDownList<short, KeyValuePair<int, string>>>(58);
			builder.AddAttribute(59, "DataSource", types);
			// The dropdown is enabled only while uid is the empty Guid, which is the state a newly
			// added row starts in; a row with a key keeps its type.
			builder.AddAttribute(60, "Enabled", state.uid == Guid.Empty || state.uid == default(Guid));
			builder.AddAttribute(61, "Value", state.type);
			// Writes the selection straight into the row object the dialog will save, with no
			// separate edit model.
			builder.AddAttribute(62, "ValueChanged", EventCallback.Factory.Create<short>(this, (short value) => state.type = value));
			builder.AddAttribute(63, "ValueExpression", (Expression<Func<short>>)(() => state.type));
			builder.AddAttribute(64, "ChildContent", (RenderFragment)(fieldsBuilder =>
			{
				fieldsBuilder.OpenComponent<Syncfusion.Blazor.DropDowns.DropDownListFieldSettings>(65);
				// Maps the dropdown's stored value to the pair's Key (the enum number) and its
				// shown text to Value (the localized name).
				fieldsBuilder.AddAttribute(66, "Value", "Key");
				fieldsBuilder.AddAttribute(67, "Text", "Value");
				fieldsBuilder.CloseComponent();
			}));
			builder.CloseComponent();
		}

		protected async override Task OnInitializedAsync()
		{
			await base.OnInitializedAsync();

			// The base initialisation finishes before this runs. BasePath is joined with no
			// separator, so a BasePath of "/app/" gives "/app/api/DocumentState".
			ApiUrl = Configuration["BasePath"] + "api/DocumentState";
		}

		public string Translate(string value)
		{
			// The localizer's result is converted to a string; for a key with no resource, the
			// default localizer returns the key itself.
			return Local[value];
		}
	}
}
