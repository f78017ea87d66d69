/*
 * Carries only an error message, which the constructor passes unchanged to the
 * MessageOnlyException base.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    internal class PlaytimeTrackingException : MessageOnlyException
    {
        public PlaytimeTrackingException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
