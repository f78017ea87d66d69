/*
 * Base exception for purchase failures; it stores the failure kind, puts it in the message and can
 * wrap the underlying exception.
 */
using System;
using Welrito.Mobile.Purchases.Api;

namespace Welrito.Mobile.Purchases.Exceptions
{
    public class PurchaseException : Exception
    {
        public PurchaseExceptionType ExceptionType { get; }

        public PurchaseException(PurchaseExceptionType exceptionType, Exception baseException = null)
            : base($"failed to execute purchase: {exceptionType}", baseException)
        {
            ExceptionType = exceptionType;
        }
    }
}
