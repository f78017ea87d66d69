using System;
using System.Globalization;
using Xamarin.Forms;

namespace Welrito.Mobile.Converter
{
    /// <summary>
    /// True where the value is null (ErrorView declares it in its resources).
    /// </summary>
    public class NullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
