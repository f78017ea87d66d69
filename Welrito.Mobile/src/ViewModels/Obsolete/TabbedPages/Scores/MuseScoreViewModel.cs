/*
 * Provides a localized page title and a language-specific image name.
 */
using Welrito.Mobile.ViewModel;
using System;
using System.Globalization;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Scores
{
    public class MuseScoreViewModel : BaseViewModel
    {
        public override string PageTitle => Welrito.Mobile.Helper.ResxHelper.Localize("MuseScorePageTitle");

        public string ImageName
        {
			get
			{
				// A culture such as de-CH has the two-letter code "de" and gets MuseScore_DE.png,
				// while any other language gets MuseScore_EN.png.
				var languageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

				if (languageCode == "de")
				{
					return "MuseScore_DE.png";
				}

				return "MuseScore_EN.png";
			}
        }
    }
}
