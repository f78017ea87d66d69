/*
 * Turns a step index into a bool that is true while the index does not exceed the last onboarding
 * step position. The step count is one base step plus each optional template whose position is
 * non-negative. Converting back is not supported.
 */
using System;
using System.Globalization;
using Welrito.Mobile.ViewModels.Onboarding.GatherUserInfo;
using Xamarin.Forms;

namespace Welrito.Mobile.Converter
{
    public class GatherUserInfoIndicatorVisibilityConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			// One always-present step plus one per position that is zero or greater, minus one,
			// gives the highest valid index. For example, with all five positions set, max is 1 +
			// 5 - 1 = 5.
			var max = 1 + 
			          (GatherUserInfoTemplatesPosition.GatherInstrumentSelection < 0 ? 0 : 1) +
			          (GatherUserInfoTemplatesPosition.GatherInfoBassOrTreble < 0 ? 0 : 1) +
			          (GatherUserInfoTemplatesPosition.GatherInfoExperience < 0 ? 0 : 1) +
			          (GatherUserInfoTemplatesPosition.GatherInfoInstrumentAvailable < 0 ? 0 : 1) +
			          (GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice < 0 ? 0 : 1) - 1;
			// A non-int value counts as index 0, so it yields true, because max can never be below
			// 0.
			return (value is int index ? index : 0) <= max;
        }

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
