/*
 * Message-only exception logged when the SettingsModel navigation parameter is absent.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.MainPage
{
    public class SettingsModelNavigationParameterNotFoundException : MessageOnlyException
    {
        public SettingsModelNavigationParameterNotFoundException (string errorMessage) : base (errorMessage) { }
    }
}
