/*
 * Shows a settings row with a visible switch and keeps that switch and the bindable Toggled value
 * in step both ways: flipping the switch writes Toggled, and any change to Toggled, including one
 * from a binding, is pushed back to the switch.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.SettingsEntry
{
    public class SettingsToggleEntry : SettingsEntryBase
    {
        public SettingsToggleEntry()
        {
            // The switch comes from the base class; at construction Toggled still holds its
            // default, false.
            var toggleSwitch = GetToggleSwitch();
            toggleSwitch.Toggled += ToggleSwitchOnToggled;
            toggleSwitch.IsVisible = true;
            toggleSwitch.IsToggled = Toggled;
        }

        private void ToggleSwitchOnToggled(object sender, ToggledEventArgs e)
        {
            Toggled = e.Value;
        }

        public bool Toggled
        {
            get => (bool)GetValue(ToggledProperty);
            set => SetValue(ToggledProperty, value);
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // This does not loop, because setting a value equal to the current one raises no
            // further change or Toggled event.
            if (propertyName == nameof(Toggled))
            {
                GetToggleSwitch().IsToggled = Toggled;
            }
        }

        /// <summary>
        /// Two-way by default, so switch flips reach a bound source without the binding asking for
        /// it.
        /// </summary>
        public static readonly BindableProperty ToggledProperty =
            BindableProperty.Create(nameof(Toggled), typeof(bool), typeof(SettingsToggleEntry), defaultBindingMode: BindingMode.TwoWay);
    }
}
