/*
 * View cell with a bindable SelectedBackgroundColor property, bound one way and defaulting to
 * Color.Default.
 */
using Welrito.Mobile.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class ExtendedViewCell : BaseViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCell),
                Color.Default, BindingMode.OneWay);

        /// <summary>
        /// The cell only stores this value through the bindable property.
        /// </summary>
        public Color SelectedBackgroundColor
        {
            get => (Color) GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }
    }
}
