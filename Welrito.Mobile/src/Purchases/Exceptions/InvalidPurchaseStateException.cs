/*
 * Signals a purchase that came back in a state other than Purchased, keeping that state and
 * tagging the base exception as InvalidPurchaseState.
 */
using System;

using Welrito.Mobile.Purchases.Api;

namespace Welrito.Mobile.Purchases.Exceptions
{
    public class InvalidPurchaseStateException : PurchaseException
    {
        public Plugin.InAppBilling.Abstractions.PurchaseState PurchaseState { get; }

        public InvalidPurchaseStateException(Plugin.InAppBilling.Abstractions.PurchaseState purchaseState)
            : base(PurchaseExceptionType.InvalidPurchaseState)
        {
            // Passing Purchased throws ArgumentException instead, so callers may only create this
            // exception after checking the state.
            if (purchaseState == Plugin.InAppBilling.Abstractions.PurchaseState.Purchased)
            {
                throw new ArgumentException("purchase seems to be valid, no InvalidPurchaseStateException may be constructed");
            }
            
            PurchaseState = purchaseState;
        }
    }
}
