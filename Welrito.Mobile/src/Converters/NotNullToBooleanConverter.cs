/*
 * Gives false only for null, and converting back throws NotSupportedException, so the converter
 * suits one-way bindings only.
 */
using System.Globalization;
using Xamarin.Forms;

namespace Welrito.Mobile.Converters
{
    /// <summary>
    /// True for any value but null.
    /// </summary>
    public class NotNullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
