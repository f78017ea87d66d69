using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.Buttons.WithConfig.Config
{
    /// <summary>
    /// How a CustomButton looks. Every value left unset is taken from BasedOn, so a page names a
    /// default configuration from the resources and sets only its text.
    /// </summary>
    public abstract class ButtonConfiguration : IMarkupExtension<ButtonConfiguration>
    {
        public ButtonConfiguration BasedOn { get; set; }

        public string Text { get; set; }

        public Brush ButtonBackground { get; set; }

        public Color Color { get; set; } = Color.Default;

        public string FontFamily { get; set; }

        public double FontSize { get; set; }

        public IEnumerable<Shade> Shades { get; set; }

        public string GetText() => Text ?? BasedOn?.GetText();

        public Brush GetButtonBackground() => ButtonBackground ?? BasedOn?.GetButtonBackground();

        public Color GetColor() => Color != Color.Default ? Color : BasedOn?.GetColor() ?? Color.Default;

        public string GetFontFamily() => FontFamily ?? BasedOn?.GetFontFamily();

        public double GetFontSize() => FontSize > 0 ? FontSize : BasedOn?.GetFontSize() ?? 0;

        public IEnumerable<Shade> GetShades() => Shades ?? BasedOn?.GetShades();

        public ButtonConfiguration ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    /// <summary>
    /// A filled button.
    /// </summary>
    public class ContainedButtonConfiguration : ButtonConfiguration
    {
    }
}
