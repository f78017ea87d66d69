/*
 * Multiplies a numeric binding value by AspectRatioMultiplier on the way to the view and divides
 * by it on the way back. A value that cannot become a double, or a null multiplier, passes through
 * unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Welrito.Mobile.Converter
{
	public class KeepAspectRatioConverter: IValueConverter
	{
		public double? AspectRatioMultiplier { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			return InternalConvert(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
			return InternalConvert(value, true);
        }

		private object InternalConvert(object value, bool convertBack = false)
		{
			try
			{
				// Throws for values with no double conversion; the catch returns those values as
				// given.
				var val = System.Convert.ToDouble(value);
				if (AspectRatioMultiplier == null)
				{
					return value;
				}
				// The result is a nullable double. For example, 200 with a multiplier of 1.5 gives
				// 300, and 300 converts back to 200.
				return convertBack
					? val / AspectRatioMultiplier
					: val * AspectRatioMultiplier;
			}
			catch
			{
				return value;
			}
		}
	}
}
