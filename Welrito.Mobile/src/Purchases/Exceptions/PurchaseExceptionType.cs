/*
 * Purchase failure categories: offline or unreachable store, user cancellation, disallowed or
 * invalid payment, restore, consumption and invalid state.
 */
namespace Welrito.Mobile.Purchases.Exceptions
{
	public enum PurchaseExceptionType
	{
		PurchaseSystemOffline,
		UserCancelled,
		UnknownError,
		PaymentNotAllowed,
		PaymentInvalid,
		RestoreError,
		ConsumptionError,
		GeneralError,
		PurchaseSystemConnectivityError,
		InvalidPurchaseState,
	}
}
