/*
 * Carries the id, UTC transaction time and token of a completed purchase, with a ToString that
 * lists all three values.
 */
using System;

namespace Welrito.Mobile.Purchases.Api
{
    public class PurchaseResult
    {
        public string PurchaseId { get; }
        public DateTime TransactionDateUtc { get; }
        public string PurchaseToken { get; }

        /// <summary>
        /// Arguments are stored as given, with no null checks.
        /// </summary>
        public PurchaseResult(string purchaseId, DateTime transactionDateUtc, string purchaseToken)
        {
            PurchaseId = purchaseId;
            TransactionDateUtc = transactionDateUtc;
            PurchaseToken = purchaseToken;
        }

        public override string ToString()
        {
            return $"{nameof(PurchaseId)}: {PurchaseId}, " +
                   $"{nameof(TransactionDateUtc)}: {TransactionDateUtc}, " +
                   $"{nameof(PurchaseToken)}: {PurchaseToken}";
        }
    }
}
