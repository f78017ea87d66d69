using Xamarin.Forms;

namespace Welrito.Mobile.Common.Helpers
{
    /// <summary>
    /// The device kind the layout code sizes its controls by (DefaultView reads IsPhone).
    /// </summary>
    public static class DeviceInfo
    {
        public static bool IsPhone => Device.Idiom == TargetIdiom.Phone;
    }
}
