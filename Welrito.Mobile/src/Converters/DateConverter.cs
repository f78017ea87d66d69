/*
 * Formats a DateTime as hours and minutes in 24-hour form. UTC values are moved to the device's
 * local time first. Converting back is not supported.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Converters
{
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime date = (DateTime)value;
            // Only the Utc kind is shifted; Local and Unspecified values are formatted as stored.
            // For example, 14:30 UTC on a device at UTC+2 shows "16:30".
            if (date.Kind == DateTimeKind.Utc)
            {
                date = (DateTime)value;
                date = date.ToLocalTime();
                return date.ToString("HH:mm");
            }
            else
            {
                date = (DateTime)value;
                return date.ToString("HH:mm");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
