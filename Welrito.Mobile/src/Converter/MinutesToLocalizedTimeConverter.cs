/*
 * Formats an int minute count by passing num.ToTodayTime() into the localized
 * CustomTimeSliderTimeFormat string. Any other value type throws ArgumentException, and converting
 * back is not supported.
 */
using System;
using System.Globalization;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Xamarin.Forms;

namespace Welrito.Mobile.Converter
{
    public class MinutesToLocalizedTimeConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is int num) return ResxHelper.Localize("CustomTimeSliderTimeFormat", num.ToTodayTime());
			throw new ArgumentException("provided value wos not type of int");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
