/*
 * Custom exception type that carries a message and, optionally, the exception that caused it.
 */
using System;

namespace Welrito.Mobile.Droid.FirebaseAppInstanceIdRetrieval
{
    public class FirebaseAppInstanceIdRetrievalException : Exception
    {
        public FirebaseAppInstanceIdRetrievalException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException, so its type and stack trace stay
        /// available to whoever catches this one.
        /// </summary>
        public FirebaseAppInstanceIdRetrievalException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
