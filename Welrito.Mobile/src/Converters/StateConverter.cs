/*
 * Maps a RecordState to the image shown for it. Open and NOK each get their own picture, and every
 * other state (here only OK) falls through to the closed-state image. It converts one way only.
 */
using Welrito.Mobile.Model;
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Converters
{
    public class StateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed RecordState, or the cast throws.
            if ((RecordState)value == RecordState.Open)
            {
                return ImageSource.FromFile("open_state.png");
            }
            else if ((RecordState)value == RecordState.NOK)
            {
                return ImageSource.FromFile("n_participated_state.png");
            }
            else
            {
                return ImageSource.FromFile("closed_state.png");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
