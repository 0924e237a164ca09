/*
 * Configures and starts the Blazor WebAssembly admin client. It registers services, Microsoft
 * Authentication Library (MSAL) sign-in, role-based authorization policies and Syncfusion
 * components, then builds the host. Before running, it reads a stored culture through JavaScript
 * and sets it as the default. Configuration keys BasePath, AADType, ApiScope and RoleClaim decide
 * the API address, the authentication settings and which set of authorization policies is
 * registered.
 */
using B2BAdmin50.Helpers;
using B2BAdmin50.Shared;
using B2BAdmin.ViewModels;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Authentication.WebAssembly.Msal.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Syncfusion.Blazor;
using Syncfusion.Licensing;
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace B2BAdmin50
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            // The license is registered before the host is built, so it is in place before any
            // Syncfusion component renders.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            // In WebAssembly, singletons live as long as the app in the browser tab. Every page
            // that injects these services therefore shares one LocalState and one wizard model
            // until reload.
            builder.Services.AddSingleton<LocalState>();
            builder.Services.AddSingleton<CreateDiscountWizardModel>();
            builder.Services.AddSingleton<IBreadcrumbService, BreadcrumbService>();
            builder.Services.AddSingleton<IMenuService, MenuService>();
            builder.Services.AddBlazoredLocalStorage();
            builder.Services.AddBlazoredSessionStorage();

            // The named client takes its BaseAddress from the BasePath setting, so relative
            // request URLs resolve against that address.
            builder.Services.AddHttpClient("ServerAPI", client => client.BaseAddress = new Uri(builder.Configuration["BasePath"]));
            // A plain HttpClient injected into a component comes from the named factory client. It
            // therefore carries the ServerAPI base address instead of having none.
            builder.Services.AddTransient(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("ServerAPI"));
            builder.Services.AddLocalization();

            builder.Services.AddMsalAuthentication(options =>
            {
                // AADType holds the name of a configuration section, not the settings themselves.
                // Changing that value switches which section is bound to the authentication
                // options.
                builder.Configuration.Bind(builder.Configuration["AADType"], options.ProviderOptions.Authentication);
                // Access tokens are requested with the ApiScope scope by default.
                options.ProviderOptions.DefaultAccessTokenScopes.Add(builder.Configuration["ApiScope"]);
                options.UserOptions.RoleClaim = builder.Configuration["RoleClaim"].ToString();
                // Redirect mode sends the browser to the sign-in page instead of opening a popup.
                options.ProviderOptions.LoginMode = "Redirect";
            });



            // The role-checking policies below are used only when the role claim is
            // extension_testRole. Any other value, or a missing one, falls through to the
            // authentication-only policies.
            if (builder.Configuration["RoleClaim"] != null && builder.Configuration["RoleClaim"].ToString() == "extension_testRole")
            {
                builder.Services.AddAuthorizationCore(options =>
                            {
                                options.AddPolicy("General", policy =>
                                {
                                    // RequireClaim passes when the claim equals any one of the
                                    // listed values. For example, a user whose extension_testRole
                                    // is SyncManager meets General, Settings and Sync, but not
                                    // Content.
                                    policy.RequireClaim("extension_testRole"
                                                            , "SuperAdmin", "Admin", "ContentManager", "AnalitycManager", "SyncManager");
                                });
                                //SA,A,CM,SM
                                options.AddPolicy("Settings", policy =>
                                {
                                    policy.RequireAuthenticatedUser()
                                          .RequireClaim("extension_testRole"
                                              , "SuperAdmin", "Admin", "ContentManager", "SyncManager");
                                });
                                //SA,A,CM
                                options.AddPolicy("Content", policy =>
                                        {
                                            policy.RequireAuthenticatedUser()
                                                  .RequireClaim("extension_testRole"
                                                      , "SuperAdmin", "Admin", "ContentManager");
                                        });
                                //SA,A,SM
                                options.AddPolicy("Sync", policy =>
                                        {
                                            policy.RequireAuthenticatedUser()
                                                  .RequireClaim("extension_testRole"
                                                      , "SuperAdmin", "Admin", "SyncManager");
                                        });
                                //SA,AM
                                options.AddPolicy("Analitic", policy =>
                                        {
                                            policy.RequireAuthenticatedUser()
                                                  .RequireClaim("extension_testRole"
                                                      , "SuperAdmin", "AnalitycManager");
                                        });
                                //SA,A,AM,OM
                                options.AddPolicy("Orders", policy =>
                                        {
                                            policy.RequireAuthenticatedUser()
                                                  .RequireClaim("extension_testRole"
                                                      , "SuperAdmin", "Admin", "AnalitycManager", "OrderManager");
                                        });
                            });
            }
            else
            {
                // Both branches register the same six policy names, so pages that reference them
                // resolve either way. Here each policy checks only that the user is signed in, and
                // roles are ignored.
                builder.Services.AddAuthorizationCore(options =>
                            {
                                options.AddPolicy("General", policy =>
                                {
                                    policy.RequireAuthenticatedUser();
                                });
                                options.AddPolicy("Settings", policy =>
                                {
                                    policy.RequireAuthenticatedUser();
                                });
                                options.AddPolicy("Content", policy =>
                                        {
                                            policy.RequireAuthenticatedUser();
                                        });
                                options.AddPolicy("Sync", policy =>
                                        {
                                            policy.RequireAuthenticatedUser();
                                        });
                                options.AddPolicy("Analitic", policy =>
                                        {
                                            policy.RequireAuthenticatedUser();
                                        });
                                options.AddPolicy("Orders", policy =>
                                        {
                                            policy.RequireAuthenticatedUser();
                                        });
                            });
            }

            // Setting IgnoreScriptIsolation to false leaves Syncfusion's isolated script loading
            // in place.
            builder.Services.AddSyncfusionBlazor(options => { options.IgnoreScriptIsolation = false; });
            // Syncfusion resolves this singleton when it needs text for its components.
            builder.Services.AddSingleton(typeof(ISyncfusionStringLocalizer), typeof(SyncfusionLocalizer));


            // Culture lookup needs a built host, because IJSRuntime is taken from the host's
            // service provider.
            var host = builder.Build();


            var js = host.Services.GetRequiredService<IJSRuntime>();
            // The page must define blazorCulture.get. A null result selects the sr fallback below.
            var result = await js.InvokeAsync<string>("blazorCulture.get");

            if (result != null)
            {
                // Quotes are stripped because the stored value may be JSON-encoded. For example,
                // "\"en-US\"" becomes en-US. A name that CultureInfo does not recognise throws
                // here, before the app runs.
                result = result.Replace("\"", "");
                var ci = new CultureInfo(result);
                // Setting the defaults before RunAsync means components and the localizer see this
                // culture from their first render.
                CultureInfo.DefaultThreadCurrentCulture = ci;
                CultureInfo.DefaultThreadCurrentUICulture = ci;
            }
            else
            {
                var culture = new CultureInfo("sr");
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;
            }


            // Awaiting RunAsync keeps Main running for the life of the app.
            await host.RunAsync();
        }
    }
}
