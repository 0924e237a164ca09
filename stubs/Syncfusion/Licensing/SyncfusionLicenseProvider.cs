// Stand-in for Syncfusion.Licensing: no licence key exists here, so every key is refused and nothing is treated as licensed.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static bool RegisterLicense(string licenseKey) => false;
    }
}
