/*
 * Exception that carries only a message, named for a purchase result whose expiration time is
 * null.
 */
using Welrito.Common;

namespace Welrito.Mobile.Purchases
{
    public class PurchaseResultExpirationAtNullReferenceException : MessageOnlyException
    {
        public PurchaseResultExpirationAtNullReferenceException(string message) : base(message)
        {
        }
    }
}
