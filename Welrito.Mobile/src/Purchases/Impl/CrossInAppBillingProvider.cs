/*
 * Hands out the plugin's current billing manager and whether in-app payments are supported on this
 * device.
 */
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;

namespace Welrito.Mobile.Purchases.Impl
{
    public class CrossInAppBillingProvider : ICrossInAppBillingProvider
    {
        public IInAppBilling GetManager()
        {
            return CrossInAppBilling.Current;
        }

        public bool IsPaymentSupported()
        {
            return CrossInAppBilling.IsSupported;
        }
    }
}
