/*
 * Provides a localized page title and a language-specific image name.
 */
using Welrito.Mobile.ViewModel;
using System;
using System.Globalization;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Theory
{
    public class TheoryViewModel : BaseViewModel
    {
        public override string PageTitle => Welrito.Mobile.Helper.ResxHelper.Localize("RootPageTabTheoryTitle");

        public string ImageName
        {
			get
			{
				// A culture such as de-DE has the two-letter code "de" and gets Theory_DE.png,
				// while any other language gets Theory_EN.png.
				var languageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

				if (languageCode == "de")
				{
					return "Theory_DE.png";
				}

				return "Theory_EN.png";
			}
        }
    }
}
