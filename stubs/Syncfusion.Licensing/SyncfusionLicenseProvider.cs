// Stand-in for Syncfusion.Licensing (not served here): the app registers the UI component
// library's key at start-up. The stand-in controls need no key, so the string is only kept.
// This is not a licence check of the apps themselves.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The last key passed to RegisterLicense.</summary>
        internal static string RegisteredKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            RegisteredKey = licenseKey;
        }
    }
}
