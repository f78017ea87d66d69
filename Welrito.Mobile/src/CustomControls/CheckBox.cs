using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    /// <summary>
    /// An icon that toggles IsChecked when tapped (the play page's headphones/expert-mode icon);
    /// unchecked it is shown dimmed.
    /// </summary>
    public class CheckBox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false,
            BindingMode.TwoWay, propertyChanged: (bindable, _, newValue) => ((CheckBox)bindable).Opacity = (bool)newValue ? 1.0 : 0.5);

        public CheckBox()
        {
            Opacity = 0.5;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (_, __) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
