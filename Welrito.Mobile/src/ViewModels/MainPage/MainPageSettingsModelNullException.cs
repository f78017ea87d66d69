/*
 * Message-only exception logged when the settings-model parameter is present but null.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class MainPageSettingsModelNullException : MessageOnlyException
    {
        public MainPageSettingsModelNullException (string errorMessage) : base (errorMessage) { }
    }
}
