using System;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat;

namespace Syncfusion.Maui.Chat.Internals
{
    //Converts the value to boolean value
    internal class TextMessageViewVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //When the message content is empty, the view for message content would not be displayed  
            if (value != null)
            {
                // A value that is not an ITextMessage makes message null, and reading Text then
                // throws.
                ITextMessage message = value as ITextMessage;

                if (string.IsNullOrEmpty(message.Text))
                {
                    message = null;
                    return false;
                }
                message = null;
                return true;
            }
            else
                return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return false;
        }
    }
}
