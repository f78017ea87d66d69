/*
 * A button whose image and text follow two bindable properties: each change handler writes
 * straight into the Button's own ImageSource or Text, and nothing reads them back.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.MainPage
{
    /// <summary>
    /// A button showing the beat's note image (ImageIdentifier) and the current tempo (Bpm); a tap
    /// runs Command.
    /// </summary>
    public class BpmButtonWithImageIdentifierAsSourceAndLivefeedback : Button
    {
        public static readonly BindableProperty ImageIdentifierProperty = BindableProperty.Create(nameof(ImageIdentifier), typeof(string), typeof(BpmButtonWithImageIdentifierAsSourceAndLivefeedback),
            propertyChanged: (bindable, _, newValue) => ((BpmButtonWithImageIdentifierAsSourceAndLivefeedback)bindable).ImageSource = newValue as string);

        public static readonly BindableProperty BpmProperty = BindableProperty.Create(nameof(Bpm), typeof(double), typeof(BpmButtonWithImageIdentifierAsSourceAndLivefeedback), 0.0,
            propertyChanged: (bindable, _, newValue) => ((BpmButtonWithImageIdentifierAsSourceAndLivefeedback)bindable).Text = $"{(double)newValue:N0}");

        public string ImageIdentifier
        {
            get => (string)GetValue(ImageIdentifierProperty);
            set => SetValue(ImageIdentifierProperty, value);
        }

        public double Bpm
        {
            get => (double)GetValue(BpmProperty);
            set => SetValue(BpmProperty, value);
        }
    }
}
