/*
 * A numeric-keyboard entry that clears its text when focused. When focus leaves, it restores the
 * earlier text if nothing was typed, then keeps the integer value within Min..Max. It shows a
 * localized short toast whenever it clamps the value or cannot parse it. OnFocused saves the text
 * into a field that OnUnfocused reads, so the two handlers work as a pair for each edit.
 */
using System;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI.Platform;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class NumericEntry : Entry
    {

        /// <summary>
        /// Lower bound, default 0. A value below it, or any text that fails to convert, becomes Min
        /// when focus leaves.
        /// </summary>
        public static readonly BindableProperty MinProperty =
            BindableProperty.Create(
                "Min",
                typeof(int),
                typeof(NumericEntry),
                0,
                BindingMode.OneWay);

        /// <summary>
        /// Upper bound, default 200. Values above it are replaced by Max when focus leaves.
        /// </summary>
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(
                "Max",
                typeof(int),
                typeof(NumericEntry),
                200,
                BindingMode.OneWay);

        private string _tempText;

        /// <summary>
        /// Resolved once per instance, when the field initializer runs during construction.
        /// </summary>
        private readonly IToastMessenger _toastMessenger = App.ResolvePrismService<IToastMessenger>();

        public int Min
        {
            get => (int)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public NumericEntry()
        {
            Keyboard = Keyboard.Numeric;
            Unfocused += OnUnfocused;
            Focused += OnFocused;
        }

        private void OnFocused(object sender, FocusEventArgs focusEventArgs)
        {
            // The old text is kept so that leaving the field without typing can put it back; the
            // field is then shown empty for fresh input.
            _tempText = Text;
            Text = "";
        }

        private void OnUnfocused(object sender, FocusEventArgs focusEventArgs)
        {
            try
            {
                // Only empty text with a saved value is restored. For example, focus on "42" and
                // leave without typing, and Text goes back to "42".
                if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(_tempText))
                {
                    Text = _tempText;
                }

                // Non-numeric or out-of-range text throws and is handled by the catch. With Min 0
                // and Max 200, typing "250" sets Text to "200" and shows the too-high toast.
                var value = Convert.ToInt32(Text);
                if (value < Min)
                {
                    Text = Min.ToString();
                    _toastMessenger.ShortAlert(ResxHelper.Localize("NumericEntryValueTooLow"));
                }
                else if (value > Max)
                {
                    Text = Max.ToString();
                    _toastMessenger.ShortAlert(ResxHelper.Localize("NumericEntryValueTooHigh"));
                }
            }
            catch
            {
                // Any exception raised in the try block ends here, and Text is set to Min.
                Text = Min.ToString();
                _toastMessenger.ShortAlert(ResxHelper.Localize("NumericEntryValueInAnInvalidFormat"));
            }
        }
    }
}
