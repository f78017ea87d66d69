/*
 * Adds to the Entry a two-way bindable boolean that both reflects and drives keyboard focus.
 * Setting the property calls Focus or Unfocus, and the control's focus events write the property
 * back.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.SearchAsYouTypeEntry
{
    public class FocusEntry : Entry
    {
        /// <summary>
        /// Two-way by default, so focus changes made by the user reach a bound source.
        /// </summary>
        public static readonly BindableProperty CustomIsFocusedProperty = BindableProperty.Create(
            propertyName: "CustomIsFocused",
            returnType: typeof(bool),
            declaringType: typeof(FocusEntry),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnFocusPropertyChanged);

        public bool CustomIsFocused
        {
            get => (bool)GetValue(CustomIsFocusedProperty);
            set => SetValue(CustomIsFocusedProperty, value);
        }

        private static void OnFocusPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Does nothing unless the target is a FocusEntry and the new value is a bool.
            if (bindable is FocusEntry entry && newvalue is bool newValue)
            {
                if (newValue)
                {
                    entry.Focus();
                }
                else
                {
                    entry.Unfocus();
                }
            }
        }

        public FocusEntry()
        {
            // Writing back the value the property already holds raises no change callback, so this
            // does not call Focus again.
            Focused += (sender, args) =>
            {
                CustomIsFocused = true;
            };

            Unfocused += (sender, args) =>
            {
                CustomIsFocused = false;
            };
        }
    }
}
