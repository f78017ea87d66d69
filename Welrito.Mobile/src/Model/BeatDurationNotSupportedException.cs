/*
 * Signals an unsupported beat duration, passing only the given message to MessageOnlyException.
 */
using Welrito.Common;

namespace Welrito.Mobile.Model
{
    internal class BeatDurationNotSupportedException : MessageOnlyException
    {
        public BeatDurationNotSupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
