/*
 * Provides a localized page title and a language-specific image name.
 */
using Welrito.Mobile.ViewModel;
using System;
using System.Globalization;

namespace Welrito.Mobile.ViewModels.Obsolete.TabbedPages.Freelance
{
    public class FreelanceViewModel : BaseViewModel
    {
        public override string PageTitle => Helper.ResxHelper.Localize("RootPageTabFreelanceTitle");

        public string ImageName
        {
			get
			{
				// A culture such as de-AT has the two-letter code "de" and gets the German image,
				// while any other language falls back to English.
				var languageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

				if (languageCode == "de")
				{
					return "Freelance_DE.png";
				}

				return "Freelance_EN.png";
			}
        }
    }
}
