/*
 * Extends the Xamarin.Forms Slider with SafeMinimum, SafeMaximum and SafeValue. These bindable
 * properties store each requested bound or value in a private field and apply it to Minimum,
 * Maximum and Value only when the current range allows, so bindings can deliver them in any order.
 * Whichever handler can apply its own setting also reapplies the other stored settings. After
 * either safe bound has been used, user drags are copied back into SafeValue so its two-way
 * binding sees them.
 */
using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Slider
{
    public class TaltatraUiKitSlider : Xamarin.Forms.Slider
    {
        #region SafeMaximum

        public static readonly BindableProperty SafeMaximumProperty = BindableProperty.Create(nameof(SafeMaximum), typeof(double), typeof(TaltatraUiKitSlider), defaultBindingMode: BindingMode.TwoWay,  propertyChanged: SafeMaximumPropertyChanged);
        /// <summary>
        /// Last requested maximum, kept so SafeMinimumPropertyChanged can restore it.
        /// _isSafeSettingsUsed enables the write-back of drags into SafeValue.
        /// </summary>
        double _localMaximum;
        bool _isSafeSettingsUsed;
        private static void SafeMaximumPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var slider = bindable as TaltatraUiKitSlider;
            if (slider == null) { return; }

            var maximum = newvalue as double?;
            if (maximum == null) { return; }

            slider._isSafeSettingsUsed = true;
            // Stored even when it cannot be applied yet, so it can be restored later.
            slider._localMaximum = (double)maximum;
            if (maximum <= slider.Minimum) { return; }

            // Avoids Maximum < Minimum crash
            if(slider.Minimum < maximum) {
                slider.Maximum = (double)maximum;
            }

            // After the range is widened, the stored minimum and value are reapplied; if
            // SafeMinimum was never set, _localMinimum is 0 and Minimum becomes 0. Example: with
            // Minimum 0 and Maximum 1, a SafeMinimum of 50 is only stored; a SafeMaximum of 100
            // then sets Maximum to 100, Minimum to 50 and Value to the stored value.
            slider.Minimum = slider._localMinimum;
            slider.Value = slider._localValue;
        }

        public double SafeMaximum
        {
            get => (double)GetValue(SafeMaximumProperty);
            set => SetValue(SafeMaximumProperty, value);
        }
        #endregion
        #region SafeMinimum

        public static readonly BindableProperty SafeMinimumProperty = BindableProperty.Create(nameof(SafeMinimum), typeof(double), typeof(TaltatraUiKitSlider), defaultBindingMode: BindingMode.TwoWay, propertyChanged: SafeMinimumPropertyChanged);
        double _localMinimum;
        bool _isSafeMinimumUsed;
        private static void SafeMinimumPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var slider = bindable as TaltatraUiKitSlider;
            if (slider == null) { return; }

            var minimum = newvalue as double?;
            if (minimum == null) { return; }


            slider._isSafeSettingsUsed = true;
            slider._localMinimum = (double)minimum;
            slider._isSafeMinimumUsed = true;
            // A minimum at or above the current Maximum is only stored, and it is applied once a large
            // enough SafeMaximum arrives.
            if (minimum >= slider.Maximum) { return; }

            // Avoids Minimum > Maximum crash
            if (slider.Minimum < slider._localMaximum)
            {
                slider.Maximum = slider._localMaximum;
            }
            
            slider.Minimum = (double)minimum;
            slider.Value = slider._localValue;
        }

        public double SafeMinimum
        {
            get => (double)GetValue(SafeMinimumProperty);
            set => SetValue(SafeMinimumProperty, value);
        }
        #endregion
        #region SafeValue

        public static readonly BindableProperty SafeValueProperty = BindableProperty.Create(nameof(SafeValue), typeof(double), typeof(TaltatraUiKitSlider), defaultBindingMode: BindingMode.TwoWay, propertyChanged: SafeValuePropertyChanged);
        double _localValue;
        private static void SafeValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var slider = bindable as TaltatraUiKitSlider;
            if (slider == null) { return; }

            var value = newvalue as double?;
            if (value == null) { return; }


            slider._localValue = (double)value;
            // Out-of-range values are only stored; the bound handlers apply _localValue once the
            // range covers it.
            if (value < slider.Minimum || value > slider.Maximum) { return; }

            // Reapplies a minimum that was deferred earlier, provided it stays below Maximum.
            if (slider._isSafeMinimumUsed && slider._localMinimum < slider.Maximum)
            {
                slider.Minimum = slider._localMinimum;
            }
            slider.Value = (double)value;
        }

        public double SafeValue
        {
            get => (double)GetValue(SafeValueProperty);
            set => SetValue(SafeValueProperty, value);
        }
        #endregion

        public double TrackHeight { get; set; } = 4;

        public TaltatraUiKitSlider()
        {
            MinimumTrackColor = ColorLoader.ColorPurple.FormsColor;
            MaximumTrackColor = ColorLoader.ColorLightGray.FormsColor;

            // Makes each change of Value, whether from the user or from the handlers above, reach
            // TaltatraUiKitSlider_ValueChanged.
            ValueChanged += TaltatraUiKitSlider_ValueChanged;
            
        }

        private void TaltatraUiKitSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if(!(sender is TaltatraUiKitSlider slider))
            {
                return;
            }

            // Copies the new position into SafeValue so TwoWay bindings receive drags. The
            // resulting SafeValuePropertyChanged assigns Value the number it already holds.
            if (_isSafeSettingsUsed)
            {
                SafeValue = e.NewValue;
            }
        }
    }
}
