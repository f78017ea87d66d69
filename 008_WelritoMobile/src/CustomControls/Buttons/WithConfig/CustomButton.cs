using System.Linq;
using System.Windows.Input;
using Sharpnado.Shades;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Buttons.WithConfig
{
    /// <summary>
    /// A button drawn from its ButtonConfig; a tap runs Command with CommandParameter.
    /// </summary>
    public class CustomButton : ContentView
    {
        public static readonly BindableProperty ButtonConfigProperty = BindableProperty.Create(nameof(ButtonConfig), typeof(ButtonConfiguration), typeof(CustomButton),
                                                                                                propertyChanged: (bindable, _, _) => ((CustomButton)bindable).ApplyConfig());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomButton),
                                                                                           propertyChanged: (bindable, _, newValue) => ((CustomButton)bindable)._button.Command = (ICommand)newValue);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomButton),
                                                                                                    propertyChanged: (bindable, _, newValue) => ((CustomButton)bindable)._button.CommandParameter = newValue);

        private readonly Button _button = new Button { CornerRadius = 24, HeightRequest = 48 };
        private readonly Shadows _shadows = new Shadows();

        public ButtonConfiguration ButtonConfig
        {
            get => (ButtonConfiguration)GetValue(ButtonConfigProperty);
            set => SetValue(ButtonConfigProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public CustomButton()
        {
            _shadows.Content = _button;
            Content = _shadows;
        }

        private void ApplyConfig()
        {
            var config = ButtonConfig;
            if (config == null)
            {
                return;
            }

            _button.Text = config.GetText();
            _button.Background = config.GetButtonBackground();
            _button.TextColor = config.GetColor();
            _button.FontFamily = config.GetFontFamily();
            if (config.GetFontSize() is var fontSize && fontSize > 0)
            {
                _button.FontSize = fontSize;
            }

            _shadows.Shades = config.GetShades() ?? Enumerable.Empty<Shade>();
        }
    }
}
