/*
 * A PanCardView carousel that adds one bindable boolean, IsInstrumentGroupPreconfigured. Its
 * change callback parses the new value's string form and writes the result back to the same
 * property on that carousel.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class OnBoardingPanCard : PanCardView.CarouselView
    {
        /// <summary>
        /// Defaults to false and binds one way. Every change runs the callback below.
        /// </summary>
        public static readonly BindableProperty IsInstrumentGroupPreconfiguredProperty =
            BindableProperty.Create(
                "IsInstrumentGroupPreconfigured",
                typeof(bool),
                typeof(OnBoardingPanCard),
                false,
                BindingMode.OneWay,
                propertyChanged: IsInstrumentGroupPreconfiguredPropertyChanged);

        public bool IsInstrumentGroupPreconfigured
        {
            get => (bool)GetValue(IsInstrumentGroupPreconfiguredProperty);
            set => SetValue(IsInstrumentGroupPreconfiguredProperty, value);
        }

        private static void IsInstrumentGroupPreconfiguredPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Bindables of any other type are ignored.
            if (!(bindable is OnBoardingPanCard onBoardingPanCard))
            {
                return;
            }
            // A new value is written back only when its string form parses as a boolean, such as
            // "True" or "False". Otherwise the callback stops.
            if (!bool.TryParse(newvalue?.ToString(), out var isPreconfigured))
            {
                return;
            }

            onBoardingPanCard.IsInstrumentGroupPreconfigured = isPreconfigured;
        }
    }
}
