/*
 * Exception that carries a message together with the exception that caused it.
 */
namespace Welrito.Mobile.Helper.AppVersionChecker
{
    public class UrlOpenException : Exception
    {
        public UrlOpenException(Exception innerException, string message) : base(message, innerException)
        {
        }
    }
}
