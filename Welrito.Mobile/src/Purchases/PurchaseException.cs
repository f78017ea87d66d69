/*
 * Carries a failed store operation as a typed exception. ExceptionType names the cause, and its
 * enum name becomes the message when no message is given. RetrySuggested repeats an explicit
 * answer when one was passed in; otherwise it is worked out from the type. The enum lists every
 * failure kind the exception can carry.
 */
namespace Welrito.Mobile.Purchases
{
    /// <summary>
    /// A failed store operation; ExceptionType says why.
    /// </summary>
    public class PurchaseException : Exception
    {
        public PurchaseExceptionType ExceptionType { get; }

        /// <summary>
        /// Stays null when the first constructor is used, so RetrySuggested falls back to the type
        /// rule. For example, NetworkProblems gives true and UserCancelled gives false.
        /// </summary>
        private readonly bool? _retrySuggested;

        /// <summary>
        /// As the platform said when it gave an answer; otherwise true when the store could not be
        /// reached, so the same call may succeed a moment later.
        /// </summary>
        public bool RetrySuggested => _retrySuggested
                                      ?? (ExceptionType == PurchaseExceptionType.PurchaseSystemConnectivityError
                                          || ExceptionType == PurchaseExceptionType.NetworkProblems
                                          || ExceptionType == PurchaseExceptionType.PurchaseSystemOffline);

        /// <summary>
        /// Leaves _retrySuggested null, so the type rule applies. The message is the enum name,
        /// e.g. "StoreProblem".
        /// </summary>
        public PurchaseException(PurchaseExceptionType exceptionType, Exception innerException = null)
            : base(exceptionType.ToString(), innerException)
        {
            ExceptionType = exceptionType;
        }

        /// <summary>
        /// A null message falls back to the enum name. The given retrySuggested wins over the type
        /// rule even when they disagree, e.g. false for PurchaseSystemOffline.
        /// </summary>
        public PurchaseException(PurchaseExceptionType exceptionType, bool retrySuggested, Exception innerException, string message)
            : base(message ?? exceptionType.ToString(), innerException)
        {
            ExceptionType = exceptionType;
            _retrySuggested = retrySuggested;
        }
    }

    public enum PurchaseExceptionType
    {
        UnknownError,
        GeneralError,
        UserCancelled,
        PurchaseCancelled,
        PurchaseSystemConnectivityError,
        PurchaseSystemOffline,
        GooglePlayServicesNotAvailable,
        PaymentPending,
        PaymentPendingError,
        PaymentInvalid,
        PaymentNotAllowed,
        ProductAlreadyPurchased,
        ProductAlreadyPurchasedError,
        ProductNotAvailableForPurchase,
        PurchaseInvalid,
        PurchaseNotAllowed,
        InvalidPurchaseState,
        ConsumptionError,
        RestoreError,
        StoreProblem,
        NetworkProblems,
        OperationAlreadyInProgress,
        Ineligible,
        InsufficientPermissions,
        InvalidAppUserId,
        InvalidAppleSubscriptionKey,
        InvalidCredentials,
        InvalidReceipt,
        InvalidSubscriberAttributes,
        MissingReceiptFile,
        ReceiptAlreadyInUse,
        ReceiptInUseByOtherSubscriber,
        UnexpectedBackendResponse,
        UnknownBackendError,
        UnknownNativeReason,
    }
}
