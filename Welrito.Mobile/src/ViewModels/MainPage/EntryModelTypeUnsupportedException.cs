/*
 * An exception with no state of its own: the constructor passes its message straight to
 * MessageOnlyException.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    internal class EntryModelTypeUnsupportedException : MessageOnlyException
    {
        public EntryModelTypeUnsupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
