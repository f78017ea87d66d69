/*
 * Holds the Syncfusion license key string as a compile-time constant.
 */
namespace Welrito.Mobile.Constants
{
    public static class LicenseInformationConstants
    {
        public const string SyncfusionLicenseKey = "YOUR_SYNCFUSION_LICENSE_KEY";
    }   
}
