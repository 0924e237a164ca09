/*
 * Sends the uids of the products chosen in the wizard model to a server endpoint and lists any
 * items it returns in a Syncfusion grid, with a warning paragraph above it. OnInitializedAsync
 * first gets an access token and builds the endpoint address, then CheckDiscountItems posts the
 * ids, stores the reply and only afterwards sets the cascading wizard's CanContinue flag. The
 * grid's container carries an inline style that stays "display:none" unless the reply holds items,
 * so for an empty reply the section is rendered but hidden.
 */
#pragma warning disable 1591

namespace B2BAdmin50.Components.Discounts.Wizard
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.Json;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Net.Http.Json;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Forms;
	using Microsoft.AspNetCore.Components.Rendering;
	using Microsoft.AspNetCore.Components.Routing;
	using Microsoft.AspNetCore.Components.Web;
	using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.Extensions.Localization;
    using Syncfusion.Blazor.Grids;
    using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
    using B2BAdmin50.Models;
    using B2BAdmin.Models;
    using B2BAdmin.ViewModels;

    public class NewDiscountStepFive:ComponentBase
	{
		
		/// <summary>
		/// Supplied by the parent wizard; its ProductList provides the uids sent to the server, so
		/// it must be set before initialization runs.
		/// </summary>
		[Parameter] public CreateDiscountWizardModel Model { get; set; }
		/// <summary>
		/// Cascaded from an enclosing Wizard component; CheckDiscountItems writes its CanContinue
		/// flag, so this step must sit inside one.
		/// </summary>
		[CascadingParameter] protected internal B2BAdmin50.Components.Wizard wizard { get; set; }
		
		[Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private HttpClient Http { get; set; }
        [Inject] private IStringLocalizer<Localization.Admin> Local { get; set; }
        [Inject] private Microsoft.Extensions.Configuration.IConfiguration Configuration { get; set; }


        public AccessTokenResult accessTokenResult { get; set; }
        protected override async Task OnInitializedAsync()
        {
            // When no token can be obtained, TryGetToken fails and tokenString stays empty, and
            // the check below still runs with that empty value.
            accessTokenResult = await TokenProvider.RequestAccessToken();
            tokenString = string.Empty;

            if (accessTokenResult.TryGetToken(out var accessToken))
            {
                tokenString = accessToken.Value;
            }

            uriCheckItems = Configuration["BasePath"] + "api/checkdiscountitems";
            // Blazor renders again once this completes, picking up the list and the style set by
            // the check.
            await CheckDiscountItems();
        }
        private string uriCheckItems;
        /// <summary>
        /// Starts empty so the grid has a non-null data source before the reply arrives.
        /// </summary>
        private List<SalesItem> discountedItems = new List<SalesItem>();
        /// <summary>
        /// Inline style for the grid container; null until CheckDiscountItems runs, then either
        /// "display:none" or empty.
        /// </summary>
        private string ShowHideDiscountedItems;
        private string tokenString = ""; 

        private async Task CheckDiscountItems()
        {

            // Hides the section up front so it only appears when the reply contains items.
            ShowHideDiscountedItems = "display:none";
            // Only the uid of each selected product is sent, so three selected products give a
            // three-element list.
            var productIds = Model.ProductList.Select(x => x.uid).ToList();

            var response = await Http.PostAsJsonAsync(uriCheckItems, productIds, tokenString);

            var responseContent = response.Content;
            List<SalesItem> items = await responseContent.ReadFromJsonAsync<List<SalesItem>>();

            // An empty reply keeps the earlier empty list and the hidden style.
            if (items.Count > 0)
            {
                discountedItems = items;
                ShowHideDiscountedItems = "";
            }
            // Set after the reply is processed whether or not items came back, so the user can
            // move on only once the check has finished.
            wizard.CanContinue = true;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h5>Potvrdite novi popust</h5>\n\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");
            builder.AddAttribute(3, "style", ShowHideDiscountedItems);
            builder.AddMarkupContent(4, "<p> Ovi proizvodi su već na popustu, cijene će biti prepisane </p>\n    ");
            builder.OpenComponent<SfGrid<SalesItem>>(5);
            builder.AddAttribute(6, "ID", "gridSelectedItems");
            // Cast to IEnumerable so the attribute value matches the grid's DataSource parameter
            // type.
            builder.AddAttribute(7, "DataSource", (IEnumerable<SalesItem>)discountedItems);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridColumns>(9);
                gridBuilder.AddAttribute(10, "ChildContent", (RenderFragment)BuildGridColumns);
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Each Field value must match a SalesItem property name for the grid to bind it; uid is
        /// the hidden primary key, and the other four columns are shown with fixed widths.
        /// </summary>
        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(11);
            builder.AddAttribute(12, "Field", "uid");
            builder.AddAttribute(13, "HeaderText", "SalesItemId");
            builder.AddAttribute(14, "IsPrimaryKey", true);
            builder.AddAttribute(15, "Visible", false);
            builder.AddAttribute(16, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(17, "TextAlign", TextAlign.Right);
            builder.CloseComponent();
            builder.AddMarkupContent(18, "\n            ");

            builder.OpenComponent<GridColumn>(19);
            builder.AddAttribute(20, "Field", "name");
            builder.AddAttribute(21, "HeaderText", "Artikl");
            builder.AddAttribute(22, "ValidationRules", new ValidationRules { Required = true });
            builder.AddAttribute(23, "Width", "50");
            builder.CloseComponent();
            builder.AddMarkupContent(24, "\n            ");

            builder.OpenComponent<GridColumn>(25);
            builder.AddAttribute(26, "Field", "identifier");
            builder.AddAttribute(27, "HeaderText", "Šifra");
            builder.AddAttribute(28, "ValidationRules", new ValidationRules { Required = false });
            builder.AddAttribute(29, "Width", "20");
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\n            ");

            builder.OpenComponent<GridColumn>(31);
            builder.AddAttribute(32, "Field", "sales_description");
            builder.AddAttribute(33, "HeaderText", "Opis");
            builder.AddAttribute(34, "ValidationRules", new ValidationRules { Required = false });
            builder.AddAttribute(35, "Width", "50");
            builder.CloseComponent();
            builder.AddMarkupContent(36, "\n            ");

            builder.OpenComponent<GridColumn>(37);
            builder.AddAttribute(38, "Field", "default_group_name");
            builder.AddAttribute(39, "HeaderText", "Grupa");
            builder.AddAttribute(40, "ValidationRules", new ValidationRules { Required = false });
            builder.AddAttribute(41, "Width", "20");
            builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
