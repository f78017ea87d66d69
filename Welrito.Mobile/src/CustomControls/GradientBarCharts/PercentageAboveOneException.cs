/*
 * Exception that carries only a message, passed unchanged to the MessageOnlyException constructor.
 */
using Welrito.Common;

namespace Welrito.Mobile.CustomControls.GradientBarCharts
{
    public class PercentageAboveOneException : MessageOnlyException
    {
        public PercentageAboveOneException(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}
