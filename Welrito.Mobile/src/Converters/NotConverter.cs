/*
 * Any value that is not the bool true, including null or a non-bool, gives true, and true gives
 * false, in both directions.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Welrito.Mobile.Converters
{
    /// <summary>
    /// Negates a bool, both ways.
    /// </summary>
    public class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}
