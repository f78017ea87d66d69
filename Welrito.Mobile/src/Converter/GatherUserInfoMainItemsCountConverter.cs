/*
 * Ignores its input and returns the number of onboarding steps: one base step plus one for each
 * optional template whose position is non-negative. GatherUserInfoIndicatorVisibilityConverter
 * uses this same count minus one as its highest index.
 */
using System;
using System.Globalization;
using Welrito.Mobile.ViewModels.Onboarding.GatherUserInfo;
using Xamarin.Forms;

namespace Welrito.Mobile.Converter
{
    public class GatherUserInfoMainItemsCountConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
	        // The result ranges from 1, when every position is negative, to 6, when all five are
	        // set.
	        var max = 1 +
	                  (GatherUserInfoTemplatesPosition.GatherInstrumentSelection < 0 ? 0 : 1) +
	                  (GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble < 0 ? 0 : 1) +
	                  (GatherUserInfoTemplatesPosition.GatherInfoExperience < 0 ? 0 : 1) +
	                  (GatherUserInfoTemplatesPosition.GatherInfoInstrumentAvailable < 0 ? 0 : 1) +
	                  (GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice < 0 ? 0 : 1);
	        return max;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
