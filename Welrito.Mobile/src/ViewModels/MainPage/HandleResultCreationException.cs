/*
 * An exception that only carries a message, which it hands unchanged to the MessageOnlyException
 * base.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    internal class HandleResultCreationException : MessageOnlyException
    {
        public HandleResultCreationException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
