// Stand-in for Syncfusion.Licensing (SyncfusionLicenseProvider). No Syncfusion licence can be had
// here, so the provider refuses every key: nothing is ever recorded as licensed.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Refuses the key. No key is valid for this stand-in, so nothing is stored.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
