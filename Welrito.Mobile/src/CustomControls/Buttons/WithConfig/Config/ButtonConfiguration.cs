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

        public string IconGlyph { get; set; }

        public string IconFontFamily { get; set; }

        public Thickness Padding { get; set; }

        public string GetText() => Text ?? BasedOn?.GetText();

        public Brush GetButtonBackground() => ButtonBackground ?? BasedOn?.GetButtonBackground();

        public Color GetColor() => Color != Color.Default ? Color : BasedOn?.GetColor() ?? Color.Default;

        public string GetFontFamily() => FontFamily ?? BasedOn?.GetFontFamily();

        public double GetFontSize() => FontSize > 0 ? FontSize : BasedOn?.GetFontSize() ?? 0;

        public IEnumerable<Shade> GetShades() => Shades ?? BasedOn?.GetShades();

        public string GetIconGlyph() => IconGlyph ?? BasedOn?.GetIconGlyph();

        public string GetIconFontFamily() => IconFontFamily ?? BasedOn?.GetIconFontFamily();

        public ButtonConfiguration ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    /// <summary>
    /// A filled button.
    /// </summary>
    public class ContainedButtonConfiguration : ButtonConfiguration
    {
        /// <summary>
        /// With IsUsingDifferentColor the text takes TextColor and the icon keeps Color.
        /// </summary>
        public bool IsUsingDifferentColor { get; set; }

        public Color TextColor { get; set; } = Color.Default;

        /// <summary>
        /// How icon and text stand to each other, with Spacing between them.
        /// </summary>
        public StackOrientation StackOrientation { get; set; }

        public double Spacing { get; set; }

        public Thickness IconPadding { get; set; }

        public double IconSize { get; set; }
    }

    /// <summary>
    /// A button that shows only its text (a link).
    /// </summary>
    public class TextButtonConfiguration : ButtonConfiguration
    {
        public TextButtonOrder TextButtonOrder { get; set; }
    }

    /// <summary>
    /// A button that shows an icon glyph (e.g. close, back).
    /// </summary>
    public class IconButtonConfiguration : ButtonConfiguration
    {
        public double IconSize { get; set; }
    }

    /// <summary>
    /// A button with a border and no fill; SubText is a second, smaller line under the text.
    /// </summary>
    public class OutlinedButtonConfiguration : ButtonConfiguration
    {
        public string SubText { get; set; }

        public double SubTextFontSize { get; set; }

        public Color BorderColor { get; set; } = Color.Default;

        public string GetSubText() => SubText ?? (BasedOn as OutlinedButtonConfiguration)?.GetSubText();

        public Color GetBorderColor() => BorderColor != Color.Default ? BorderColor : (BasedOn as OutlinedButtonConfiguration)?.GetBorderColor() ?? Color.Default;
    }
}
