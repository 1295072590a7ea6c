// Stand-in for Syncfusion.Licensing (licence registration). The program registers its key at start;
// the stand-in keeps the string it was given and checks nothing.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        internal static string RegisteredKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }
    }
}
