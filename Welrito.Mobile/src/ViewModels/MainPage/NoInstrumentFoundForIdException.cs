/*
 * A message-only exception: the constructor forwards its text to MessageOnlyException and adds
 * nothing else.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class NoInstrumentFoundForIdException : MessageOnlyException
    {
        public NoInstrumentFoundForIdException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
