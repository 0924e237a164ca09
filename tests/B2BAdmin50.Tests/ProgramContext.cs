/*
 * Renders the admin App with bUnit against an in-process host started from Program under the
 * Testing environment. The components' HttpClient is that host's test client, and the host's Store
 * is exposed so tests can check what the endpoints wrote. The constructor adds the client
 * services, a fixed sign-in built from the given role and language, a token provider that always
 * succeeds, and the role policies. Open navigates before it renders, and disposal shuts the host
 * down after the renderer.
 */
using System.Security.Claims;
using B2BAdmin.ViewModels;
using B2BAdmin50.Helpers;
using B2BAdmin50.Server;
using Blazored.LocalStorage;
using Blazored.SessionStorage;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace B2BAdmin50.Tests;

/// <summary>
/// Renders the program's components with the services Program.cs registers, signed in with the
/// claims the sign-in stand-in issues, its HttpClient pointed at stubs/Server started in-process.
/// </summary>
public class ProgramContext : BunitContext
{
    /// <summary>
    /// WebApplicationFactory builds and starts the host on first use of Services or CreateClient,
    /// so nothing runs until Store or the HttpClient is first resolved.
    /// </summary>
    public WebApplicationFactory<global::Program> Server { get; } =
        new WebApplicationFactory<global::Program>().WithWebHostBuilder(b => b.UseEnvironment("Testing"));

    /// <summary>
    /// Resolved from the host's container, not the bUnit one, so it is the instance the server's
    /// endpoints read and write.
    /// </summary>
    public Store Store => Server.Services.GetRequiredService<Store>();

    /// <param name="role">The signed-in user's role; null opens the program signed out.</param>
    static ProgramContext() => DefaultWaitTimeout = TimeSpan.FromSeconds(30);

    public ProgramContext(string role = "Admin", string language = "en")
    {
        // Loose mode answers JS calls that no test has set up with default results instead of
        // throwing, so components and the Blazored storage services can call into JavaScript.
        JSInterop.Mode = JSRuntimeMode.Loose;
        var configuration = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
            .AddInMemoryCollection(new Dictionary<string, string> { ["BasePath"] = "http://localhost/", ["SmartApiBasePath"] = "http://localhost/smartapi/" })
            .Build();
        Services.AddSingleton<IConfiguration>(configuration);
        Services.AddSingleton<LocalState>();
        Services.AddSingleton<CreateDiscountWizardModel>();
        Services.AddSingleton<IBreadcrumbService, BreadcrumbService>();
        Services.AddSingleton<IMenuService, MenuService>();
        Services.AddBlazoredLocalStorage();
        Services.AddBlazoredSessionStorage();
        // The factory runs once, on first resolve, so the whole context shares one client whose
        // requests go straight into the in-process host.
        Services.AddSingleton(_ => Server.CreateClient());
        Services.AddLocalization();
        Services.AddScoped<SignOutSessionStateManager>();
        Services.AddSingleton<IAccessTokenProvider, TokenProvider>();
        Services.AddSingleton<AuthenticationStateProvider>(new SignedIn(role, language));
        Services.AddCascadingAuthenticationState();
        // The policies as Program.cs defines them when RoleClaim is "extension_testRole".
        Services.AddAuthorizationCore(options =>
        {
            // Each policy needs an authenticated user whose extension_testRole claim is one of the
            // listed values; with the default role Admin, every policy except Analitic passes.
            void Policy(string name, params string[] roles) => options.AddPolicy(name, p => p.RequireAuthenticatedUser().RequireClaim("extension_testRole", roles));
            Policy("General", "SuperAdmin", "Admin", "ContentManager", "AnalitycManager", "SyncManager");
            Policy("Settings", "SuperAdmin", "Admin", "ContentManager", "SyncManager");
            Policy("Content", "SuperAdmin", "Admin", "ContentManager");
            Policy("Sync", "SuperAdmin", "Admin", "SyncManager");
            Policy("Analitic", "SuperAdmin", "AnalitycManager");
            Policy("Orders", "SuperAdmin", "Admin", "AnalitycManager", "OrderManager");
        });
        Services.AddSingleton<IAuthorizationService, DefaultAuthorizationService>();
        Services.AddSingleton<IAuthorizationPolicyProvider, DefaultAuthorizationPolicyProvider>();
    }

    /// <summary>Renders the program's App at the given address, as the browser would open it.</summary>
    public IRenderedComponent<App> Open(string uri)
    {
        // Navigating first sets the current address before App's first render; a relative address
        // resolves against bUnit's localhost base.
        Services.GetRequiredService<NavigationManager>().NavigateTo(uri);
        return Render<App>();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
            Server.Dispose();
    }

    /// <summary>
    /// A null role gives an identity with no authentication type, which counts as signed out.
    /// Otherwise the identity is authenticated as "test", with "name" as its name claim type and
    /// extension_testRole as its role claim type, so Identity.Name is "Test User" and IsInRole
    /// matches the given role.
    /// </summary>
    private class SignedIn(string role, string language) : AuthenticationStateProvider
    {
        public override Task<AuthenticationState> GetAuthenticationStateAsync() =>
            Task.FromResult(new AuthenticationState(new ClaimsPrincipal(role == null ? new ClaimsIdentity() : new ClaimsIdentity(new[]
            {
                new Claim("oid", "7d3c5c1e-8a41-4e59-9a52-0c2d7c1b0a11"), new Claim("name", "Test User"),
                new Claim("extension_testRole", role), new Claim("extension_Language", language),
            }, "test", "name", "extension_testRole"))));
    }

    private class TokenProvider : IAccessTokenProvider
    {
        private static AccessTokenResult Token() =>
            new(AccessTokenResultStatus.Success, new AccessToken { Value = "test-token", Expires = DateTimeOffset.Now.AddHours(1) }, null, null);

        public ValueTask<AccessTokenResult> RequestAccessToken() => ValueTask.FromResult(Token());

        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options) => ValueTask.FromResult(Token());
    }
}
