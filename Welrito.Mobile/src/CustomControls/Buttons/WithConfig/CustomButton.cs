/*
 * Wraps a Forms Button in a Sharpnado Shadows view. Setting ButtonConfig resolves each look value
 * through the configuration's BasedOn chain and copies the results onto the button, the shadows
 * and, for outlined configurations, the border. Command and CommandParameter are passed straight
 * to the inner button, which is what runs on a tap. IsColorAnimationActive starts or stops a
 * repeating opacity animation on that button.
 */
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
        /// <summary>
        /// ApplyConfig runs only when a different configuration object is assigned, so changing
        /// properties of the assigned object afterwards is not reflected.
        /// </summary>
        public static readonly BindableProperty ButtonConfigProperty = BindableProperty.Create(nameof(ButtonConfig), typeof(ButtonConfiguration), typeof(CustomButton),
                                                                                                propertyChanged: (bindable, _, _) => ((CustomButton)bindable).ApplyConfig());

        /// <summary>
        /// The wrapper keeps no command logic of its own; the inner button runs the forwarded
        /// Command.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomButton),
                                                                                           propertyChanged: (bindable, _, newValue) => ((CustomButton)bindable)._button.Command = (ICommand)newValue);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomButton),
                                                                                                    propertyChanged: (bindable, _, newValue) => ((CustomButton)bindable)._button.CommandParameter = newValue);

        /// <summary>
        /// While active the button pulses (fades out and in) to draw attention to itself.
        /// </summary>
        public static readonly BindableProperty IsColorAnimationActiveProperty = BindableProperty.Create(nameof(IsColorAnimationActive), typeof(bool), typeof(CustomButton), false,
                                                                                                          propertyChanged: (bindable, _, newValue) => ((CustomButton)bindable).AnimateColor((bool)newValue));

        /// <summary>
        /// A corner radius of half the height (24 of 48) makes the button's ends fully round.
        /// </summary>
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

        public bool IsColorAnimationActive
        {
            get => (bool)GetValue(IsColorAnimationActiveProperty);
            set => SetValue(IsColorAnimationActiveProperty, value);
        }

        public CustomButton()
        {
            // Shadows must wrap the button, so the button becomes the shadow view's content and
            // the shadow view becomes this view's content.
            _shadows.Content = _button;
            Content = _shadows;
        }

        private void ApplyConfig()
        {
            var config = ButtonConfig;
            if (config == null)
            {
                // A null configuration leaves the button looking as it last did.
                return;
            }

            _button.Text = config.GetText();
            _button.Background = config.GetButtonBackground();
            _button.TextColor = config.GetColor();
            _button.FontFamily = config.GetFontFamily();
            // A font size of 0 means no configuration in the chain set one, so the button keeps
            // its default size.
            if (config.GetFontSize() is var fontSize && fontSize > 0)
            {
                _button.FontSize = fontSize;
            }

            // An empty sequence stands in when no configuration in the chain sets shades.
            _shadows.Shades = config.GetShades() ?? Enumerable.Empty<Shade>();

            if (config.GetIconGlyph() is string glyph)
            {
                // The icon takes the TextColor set just above, so icon and text share the resolved
                // color.
                _button.ImageSource = new FontImageSource { Glyph = glyph, FontFamily = config.GetIconFontFamily(), Color = _button.TextColor };
                // With TextFirst the icon moves to the right of the text, keeping the button's
                // current spacing.
                if (config is TextButtonConfiguration { TextButtonOrder: TextButtonOrder.TextFirst })
                {
                    _button.ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, _button.ContentLayout.Spacing);
                }
            }

            if (config is OutlinedButtonConfiguration outlined)
            {
                _button.BorderColor = outlined.GetBorderColor();
                _button.BorderWidth = 1;
                if (outlined.GetSubText() is string subText)
                {
                    // The subtext becomes a second line of the same text; for example, "Start" and
                    // "3 songs" give "Start\n3 songs".
                    _button.Text = $"{_button.Text}\n{subText}";
                }
            }
        }

        private void AnimateColor(bool active)
        {
            // Any running pulse is stopped and the opacity reset to 1.0 first, so switching the
            // flag off leaves the button fully visible and switching it on never stacks two
            // animations.
            this.AbortAnimation(nameof(IsColorAnimationActive));
            _button.Opacity = 1.0;
            if (active)
            {
                // Each 1000 ms run eases opacity from 1.0 to 0.6, and the repeat callback reads
                // the property, so the loop continues only while IsColorAnimationActive stays
                // true.
                new Animation(opacity => _button.Opacity = opacity, 1.0, 0.6, Easing.SinInOut)
                    .Commit(this, nameof(IsColorAnimationActive), length: 1000, repeat: () => IsColorAnimationActive);
            }
        }
    }
}
