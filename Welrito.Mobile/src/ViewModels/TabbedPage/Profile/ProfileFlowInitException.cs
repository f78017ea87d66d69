/*
 * An exception that carries only an error message, which it passes unchanged to the base exception
 * type.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class ProfileFlowInitException : MessageOnlyException
    {
        public ProfileFlowInitException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
