/*
 * Negates a bound bool; any non-bool value, null included, converts to true, while ConvertBack
 * returns the value unchanged rather than negating it again.
 */
using System;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat;

namespace Syncfusion.Maui.Chat.Internals
{
    internal class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return !(bool)value;
            }
            else
                return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
