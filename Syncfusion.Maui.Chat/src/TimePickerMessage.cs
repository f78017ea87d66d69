using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// Class for TimePickerMessage.
    /// </summary>
    public class TimePickerMessage : TextMessage, ITimePickerMessage
    {
        #region Properties

        /// <summary>
        /// Using a BindableProperty as the backing store for SelectedTime.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static new readonly BindableProperty SelectedTimeProperty =
            BindableProperty.Create(
                nameof(SelectedTime),
                typeof(TimeSpan),
                typeof(TimePickerMessage),
                TimeSpan.Zero,
                BindingMode.TwoWay
                );

        /// <summary>
        /// Gets or sets the selected time value of the time picker.
        /// </summary>
        public TimeSpan SelectedTime
        {
            // The value is stored through SelectedTimeProperty, which defaults to TimeSpan.Zero
            // and binds two-way by default, so a picker bound to it writes the user's choice back
            // here.
            get { return (TimeSpan)GetValue(SelectedTimeProperty); }
            // Going through SetValue raises property-change notification, so bound views see the
            // new time without extra code.
            set { SetValue(SelectedTimeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the message is a time picker input.
        /// </summary>
        internal bool IsTimePickerInput { get; set; }

        #endregion
    }
}
