/*
 * Carries just a message to MessageOnlyException and adds no state or behaviour of its own.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Base
{
    public class NavigationParameterRequiredException : MessageOnlyException
    {
        public NavigationParameterRequiredException(string message) : base(message)
        {
        }
    }
}
