/*
 * A card, hidden by default, that lets the user pick an action group from a select list. Only
 * PowerEditorSalesList has content here: it renders PowerEditorSalesList with SalesListUid and a
 * finish callback. A parent opens the card through OpenPowerEditor, which shows it, hides the
 * selector and chooses the sales-list group. When the child reports it is done, ResetPowerEditor
 * passes true to the FinishAction parameter and sets the group back to None, which removes the
 * child.
 */
using B2BAdmin50.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using System;

namespace B2BAdmin50.Components
{
    public class PowerEditor : ComponentBase
    {

        [Inject]
        IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        IConfiguration Configuration { get; set; }

        /// <summary>
        /// Drives the hidden attribute of the outer card; starting true keeps everything invisible
        /// until OpenPowerEditor runs.
        /// </summary>
        public bool Hide { get; set; } = true;
        /// <summary>
        /// Hides only the header-and-select block; the child editor is outside it and stays
        /// visible.
        /// </summary>
        public bool HideModules { get; set; } = false;

        [Parameter]
        public EventCallback<bool> FinishAction { get; set; }
        /// <summary>
        /// Write-only; assigning a value invokes FinishAction with it and blocks until the
        /// callback's task completes.
        /// </summary>
        public bool FinishPowerEditorAction
        {
            set { FinishAction.InvokeAsync(value).Wait(); }
        }
        public enum enActionGroups
        {
            None = 0,
            AdminSalesItems = 1,
            AdminClients = 2,
            PowerEditorSalesList = 3
        }
        /// <summary>
        /// Null at first; a null value matches none of the options.
        /// </summary>
        public enActionGroups? ActionGroups { get; set; }
        void OnChangeStep01(ChangeEventArgs e)
        {
            Console.WriteLine("OnChangeStep01");

            // An empty value leaves the current selection as it is.
            if (!string.IsNullOrEmpty(e.Value.ToString()))
            {
                // Enum.Parse accepts either a member name or its number, so "3" and
                // "PowerEditorSalesList" both give PowerEditorSalesList; text matching no member
                // throws.
                ActionGroups = (enActionGroups)Enum.Parse(typeof(enActionGroups), e.Value.ToString());
                Console.WriteLine(ActionGroups);
                StateHasChanged();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "card");
            __builder.AddAttribute(2, "hidden", Hide);
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "hidden", HideModules);
            __builder.AddMarkupContent(5, "<div class=\"card-header\"><h4 class=\"card-title\">Odaberi grupu</h4></div>\r\n            ");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "card-content");
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "card-body card-dashboard");
            __builder.AddMarkupContent(10, "<p class=\"card-text\"></p>\r\n                    ");
            __builder.OpenElement(11, "select");
            __builder.AddAttribute(12, "class", "form-control");
            __builder.AddAttribute(13, "id", "step01");
            __builder.AddAttribute(14, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeStep01));
            __builder.AddAttribute(15, "value", ActionGroups);
            __builder.OpenElement(16, "option");
            __builder.AddAttribute(17, "value", enActionGroups.None);
            __builder.AddContent(18, "--- Odaberi ---");
            __builder.CloseElement();
            __builder.AddMarkupContent(19, "\r\n                        ");
            __builder.OpenElement(20, "option");
            __builder.AddAttribute(21, "value", enActionGroups.AdminSalesItems);
            __builder.AddContent(22, "Administracija proizvoda");
            __builder.CloseElement();
            __builder.AddMarkupContent(23, "\r\n                        ");
            __builder.OpenElement(24, "option");
            __builder.AddAttribute(25, "value", enActionGroups.AdminClients);
            __builder.AddContent(26, "Administracija klijenata");
            __builder.CloseElement();
            __builder.AddMarkupContent(27, "\r\n                        ");
            __builder.OpenElement(28, "option");
            __builder.AddAttribute(29, "value", enActionGroups.PowerEditorSalesList);
            __builder.AddContent(30, "Administracija lista proizvoda");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // AdminSalesItems and AdminClients only change the selected value; nothing is rendered
            // for them.
            if (ActionGroups == PowerEditor.enActionGroups.PowerEditorSalesList)
            {
                __builder.OpenComponent<B2BAdmin50.Components.PowerEditorSalesList>(31);
                __builder.AddAttribute(32, "FinishAdministration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, ResetPowerEditor)));
                // A null SalesListUid is passed through unchanged to the child's nullable ListUid.
                __builder.AddAttribute(33, "ListUid", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Guid?>(SalesListUid));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }

        /// <summary>
        /// The parent is notified first; then clearing the group removes the child editor on the
        /// next render.
        /// </summary>
        private void ResetPowerEditor()
        {
            FinishPowerEditorAction = true;
            ActionGroups = enActionGroups.None;
            StateHasChanged();
        }
        public Guid? SalesListUid { get; set; }
        public void OpenPowerEditor(Guid? ListUid)
        {
            // A non-null id always shows the card. A null id toggles it, so a visible card becomes
            // hidden and a hidden one becomes visible.
            if (ListUid != null)
            {
                Hide = false;
            }
            else
            {
                Hide = !Hide;
            }
            // Set in both cases, so opening with null on a visible card hides the card while the
            // sales-list editor stays selected underneath.
            ActionGroups = enActionGroups.PowerEditorSalesList;
            HideModules = true;
            SalesListUid = ListUid;
            StateHasChanged();
        }
    }
}
