// Stands in for the program's host: serves the Blazor WASM app, the sign-in service and the B2B API on https://localhost:5001.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using B2BAdmin50.Server;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
if (!builder.Environment.IsEnvironment("Testing"))
    builder.WebHost.ConfigureKestrel(k => k.ListenLocalhost(5001, o => o.UseHttps(SelfSignedCertificate())));

builder.Services.AddSingleton<Oidc>();
builder.Services.AddSingleton<Store>();

var app = builder.Build();

app.MapStaticAssets();
Oidc.Map(app);
Api.Map(app);
app.MapFallbackToFile("index.html");
app.Run();

static X509Certificate2 SelfSignedCertificate()
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("localhost");
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    using var cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
}

public partial class Program { }
