/*
 * Supplies the InAppBilling plugin manager and whether payment is supported.
 */
using Plugin.InAppBilling.Abstractions;

namespace Welrito.Mobile.Purchases.Impl
{
	public interface ICrossInAppBillingProvider
	{
		IInAppBilling GetManager();
		bool IsPaymentSupported();
	}
}
