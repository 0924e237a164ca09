/*
 * Renders a drop-down for choosing the UI culture from a fixed list and applies the choice. The
 * select is bound to the Culture property, whose getter reads the current culture and whose setter
 * does the switching: it passes the culture name to the "blazorCulture.set" JavaScript function,
 * posts it to the server's SaveUserLanguage API, forces a full page reload and sets a
 * "LanguageChanged" flag in session storage.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using B2BAdmin50.Components;
using B2BAdmin50.Localization;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace B2BAdmin50.Shared
{
    public class CultureSwitcher : BaseComponent
    {
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        [Inject]
        private ILocalStorageService localStorage { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private IStringLocalizer<Admin> Local { get; set; }
        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// The order here is the order of the options in the drop-down.
        /// </summary>
        CultureInfo[] supportedCultures = new[]
        {
            new CultureInfo("sr"),
            new CultureInfo("en-US"),
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "form-control");
            builder.AddAttribute(2, "value", BindConverter.FormatValue<CultureInfo>(Culture));
            // The binder converts the chosen option back into a CultureInfo and assigns it to
            // Culture, which runs the switching setter.
            builder.AddAttribute(3, "onchange", EventCallback.Factory.CreateBinder<CultureInfo>(this, selected => Culture = selected, Culture));
            builder.SetUpdatesAttributeName("value");
            foreach (var culture in supportedCultures)
            {
                builder.OpenElement(4, "option");
                // Each option's value is the culture's name, such as "sr" or "en-US", which the
                // binder parses back.
                builder.AddAttribute(5, "value", (object)culture);
                builder.AddContent(6, culture.DisplayName);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            Console.WriteLine("inital culture switch");
            await base.OnInitializedAsync();
        }

        CultureInfo Culture
        {
            get => CultureInfo.CurrentCulture;
            // Nothing happens when the selected culture already equals the current one, so
            // re-selecting the same entry causes no reload.
            set
            {
                if (CultureInfo.CurrentCulture != value)
                {
                    ((IJSInProcessRuntime)JSRuntime).InvokeVoid("blazorCulture.set", value.Name);
                    InvokeAsync(async () =>
                    {
                        await Http.PostAsJsonAsync<string>(Configuration["BasePath"] + "api/SaveUserLanguage" +
         "?Language=" + value.Name, null);
                    });
                    // Reloads the current address with forceLoad, so the app starts again instead
                    // of re-rendering in place.
                    NavigationManager.NavigateTo(NavigationManager.Uri, true);
                    sessionStorage.SetItemAsync("LanguageChanged", "True");
                }
            }
        }
    }
}
