// Stands in for the sign-in service (Azure AD B2C): a plain OpenID Connect provider for MSAL.js's redirect flow with PKCE.
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace B2BAdmin50.Server;

public class Oidc
{
    record Grant(string User, string Role, string Language, string ClientId, string Scope, string Nonce, string Challenge, string Method);

    static readonly string[] Roles = { "SuperAdmin", "Admin", "ContentManager", "AnalitycManager", "SyncManager", "OrderManager" };
    const string Tenant = "localtenant";
    /// <summary>
    /// The signing key and its kid are created anew for each instance, so tokens issued before a
    /// restart no longer verify afterwards, whereas B2C publishes keys that stay the same from one
    /// session to the next.
    /// </summary>
    readonly RSA key = RSA.Create(2048);
    readonly string kid = Guid.NewGuid().ToString("N");
    readonly ConcurrentDictionary<string, Grant> codes = new(), refreshTokens = new();

    static string Authority(HttpRequest r, string policy) => $"{r.Scheme}://{r.Host}/b2c/{policy}/";
    static string B64(byte[] bytes) => Base64Url.EncodeToString(bytes);
    static string NewSecret() => B64(RandomNumberGenerator.GetBytes(32));

    public static string UserId(string user) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(user.ToLowerInvariant()))).ToString();

    public static void Map(WebApplication app)
    {
        var b2c = app.MapGroup("/b2c/{policy}");
        b2c.MapGet("/v2.0/.well-known/openid-configuration", Discovery);
        b2c.MapGet("/.well-known/openid-configuration", Discovery);
        b2c.MapGet("/discovery/v2.0/keys", (Oidc o) => Results.Json(o.Jwks()));
        b2c.MapGet("/oauth2/v2.0/authorize", SignInForm);
        b2c.MapPost("/oauth2/v2.0/authorize", (HttpRequest r, Oidc o) => o.Authorize(r));
        b2c.MapPost("/oauth2/v2.0/token", (HttpRequest r, string policy, Oidc o) => o.Token(r, policy));
        b2c.MapGet("/oauth2/v2.0/logout", (HttpRequest r) =>
        {
            string uri = r.Query["post_logout_redirect_uri"], state = r.Query["state"];
            if (string.IsNullOrEmpty(uri)) return Results.Content("<p>Signed out.</p>", "text/html");
            return Results.Redirect(string.IsNullOrEmpty(state) ? uri : uri + (uri.Contains('?') ? "&" : "?") + "state=" + Uri.EscapeDataString(state));
        });
    }

    static IResult Discovery(HttpRequest r, string policy)
    {
        var a = Authority(r, policy);
        return Results.Json(new Dictionary<string, object>
        {
            ["issuer"] = a + "v2.0/",
            ["authorization_endpoint"] = a + "oauth2/v2.0/authorize",
            ["token_endpoint"] = a + "oauth2/v2.0/token",
            ["end_session_endpoint"] = a + "oauth2/v2.0/logout",
            ["jwks_uri"] = a + "discovery/v2.0/keys",
            ["response_modes_supported"] = new[] { "query", "fragment", "form_post" },
            ["response_types_supported"] = new[] { "code" },
            ["scopes_supported"] = new[] { "openid", "offline_access" },
            ["subject_types_supported"] = new[] { "pairwise" },
            ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
            ["token_endpoint_auth_methods_supported"] = new[] { "none" },
            ["code_challenge_methods_supported"] = new[] { "S256", "plain" },
            ["claims_supported"] = new[] { "oid", "sub", "name", "extension_testRole", "extension_Language", "tfp", "nonce", "iss", "aud", "iat", "nbf", "exp" }
        });
    }

    static IResult SignInForm()
    {
        var options = (IEnumerable<string> values) => string.Concat(values.Select(v => $"<option>{v}</option>"));
        return Results.Content($"""
            <!DOCTYPE html><html><head><meta charset="utf-8"><title>Sign in</title></head><body>
            <h1>Sign in (local stand-in)</h1>
            <form method="post">
            <p><label>User name <input id="user" name="user" value="admin" required></label></p>
            <p><label>Role <select id="role" name="role">{options(Roles)}</select></label></p>
            <p><label>Language <select id="language" name="language">{options(new[] { "en", "sr" })}</select></label></p>
            <p><button id="signin" type="submit">Sign in</button></p>
            </form></body></html>
            """, "text/html");
    }

    async Task<IResult> Authorize(HttpRequest r)
    {
        var q = r.Query;
        var form = await r.ReadFormAsync();
        string redirect = q["redirect_uri"], user = form["user"], role = form["role"], language = form["language"];
        // Any redirect_uri is accepted and no password is asked here, unlike B2C, which redirects
        // only to reply URLs registered for the application and checks the user's credentials
        // itself.
        if (string.IsNullOrEmpty(redirect) || string.IsNullOrWhiteSpace(user) || !Roles.Contains(role))
            return Results.BadRequest("redirect_uri, user and a known role are required");
        var code = NewSecret();
        // A code here stays redeemable until it is first used, while B2C authorization codes
        // expire after a short time.
        codes[code] = new Grant(user.Trim(), role, language, q["client_id"], q["scope"], q["nonce"], q["code_challenge"], q["code_challenge_method"]);
        var args = "code=" + Uri.EscapeDataString(code) + "&client_info=" + ClientInfo(user.Trim());
        if (!string.IsNullOrEmpty(q["state"])) args += "&state=" + Uri.EscapeDataString(q["state"]);
        return Results.Redirect(redirect + (q["response_mode"] == "query" ? (redirect.Contains('?') ? "&" : "?") : "#") + args);
    }

    async Task<IResult> Token(HttpRequest r, string policy)
    {
        var form = await r.ReadFormAsync();
        Grant grant;
        if (form["grant_type"] == "authorization_code")
        {
            // The client_id and redirect_uri sent with the code are not compared with those of the
            // authorize request here, as B2C does.
            if (!codes.TryRemove(form["code"].ToString(), out grant))
                return Error("invalid_grant", "unknown or used code");
            if (!string.IsNullOrEmpty(grant.Challenge))
            {
                string verifier = form["code_verifier"];
                var expected = grant.Method == "plain" ? verifier : B64(SHA256.HashData(Encoding.ASCII.GetBytes(verifier ?? "")));
                if (expected != grant.Challenge) return Error("invalid_grant", "code_verifier does not match code_challenge");
            }
        }
        else if (form["grant_type"] == "refresh_token")
        {
            if (!refreshTokens.TryGetValue(form["refresh_token"].ToString(), out grant))
                return Error("invalid_grant", "unknown refresh_token");
            grant = grant with { Nonce = null, Scope = string.IsNullOrEmpty(form["scope"]) ? grant.Scope : form["scope"].ToString() };
        }
        else return Error("unsupported_grant_type", "authorization_code or refresh_token");

        var refresh = NewSecret();
        // Refresh tokens here are kept and accepted for as long as the process runs, although
        // refresh_token_expires_in reports a lifetime that B2C enforces.
        refreshTokens[refresh] = grant;
        var scopes = (grant.Scope ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Where(s => s is not ("openid" or "profile" or "offline_access")).ToArray();
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var oid = UserId(grant.User);
        JsonObject Claims() => new()
        {
            ["iss"] = Authority(r, policy) + "v2.0/", ["sub"] = oid, ["aud"] = grant.ClientId, ["iat"] = now, ["nbf"] = now, ["exp"] = now + 3600,
            ["oid"] = oid, ["tid"] = Tenant, ["name"] = grant.User, ["extension_testRole"] = grant.Role, ["extension_Language"] = grant.Language,
            ["tfp"] = policy, ["ver"] = "1.0"
        };
        var id = Claims();
        if (!string.IsNullOrEmpty(grant.Nonce)) id["nonce"] = grant.Nonce;
        var access = Claims();
        access["scp"] = string.Join(' ', scopes.Select(s => s[(s.LastIndexOf('/') + 1)..]));
        return Results.Json(new Dictionary<string, object>
        {
            ["token_type"] = "Bearer", ["expires_in"] = 3600, ["ext_expires_in"] = 3600, ["scope"] = string.Join(' ', scopes),
            ["access_token"] = Jwt(access), ["id_token"] = Jwt(id), ["refresh_token"] = refresh, ["refresh_token_expires_in"] = 86400,
            ["client_info"] = ClientInfo(grant.User)
        });
    }

    static IResult Error(string error, string description) =>
        Results.Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, statusCode: 400);

    static string ClientInfo(string user) => B64(JsonSerializer.SerializeToUtf8Bytes(new { uid = UserId(user), utid = Tenant }));

    string Jwt(JsonObject claims)
    {
        var head = B64(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", kid }));
        var body = B64(Encoding.UTF8.GetBytes(claims.ToJsonString()));
        return head + "." + body + "." + B64(key.SignData(Encoding.ASCII.GetBytes(head + "." + body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
    }

    object Jwks()
    {
        var p = key.ExportParameters(false);
        return new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid, n = B64(p.Modulus), e = B64(p.Exponent) } } };
    }
}
