/*
 * Error for a missing instrument group; it carries only its message, through MessageOnlyException.
 */
using Welrito.Common;

namespace Welrito.Mobile.Helper.OnBoardingHelpers
{
    public class InstrumentGroupNotFoundException : MessageOnlyException
    {
        public InstrumentGroupNotFoundException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
