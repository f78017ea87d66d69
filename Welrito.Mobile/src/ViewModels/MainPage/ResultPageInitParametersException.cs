/*
 * Message-only exception type for invalid result-page initialization parameters.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class ResultPageInitParametersException : MessageOnlyException
    {
        public ResultPageInitParametersException(string errorMessage) : base(errorMessage) { }
    }
}
