/*
 * Exception type that carries only an error message, which it passes straight to the
 * MessageOnlyException base.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels {
    class InstrumentFetchFailedException : MessageOnlyException {
        public InstrumentFetchFailedException(string errorMessage) : base(errorMessage) {
        }
    }
}
