/*
 * Adds bindable properties to a choice view and copies each new value onto the view's named
 * children: the selected and unselected icons, the title label and a height container. Each
 * property has a static callback that checks the bindable is this view and the new value has the
 * expected type, then writes it to the child; any other value is ignored. Both glyph callbacks set
 * the title margin, so whichever glyph was set last decides it. Several defaults read
 * Application.Current.Resources during static initialization, so an application with those
 * resources must exist before the type is first used.
 */
using Prism.Common;
using Welrito.Mobile.Resources;
using Color = Microsoft.Maui.Graphics.Color;

namespace Welrito.Mobile.Views.Helper;

public partial class ChoiceAnimatableView
{
    /// <summary>
    /// Like the other properties here, the callback runs only when a value differs from the
    /// default, so the empty default never reaches SelectedIcon by itself.
    /// </summary>
    public static readonly BindableProperty SelectedIconGlyphProperty =
        BindableProperty.Create("SelectedIconGlyph",
            typeof(string),
            typeof(ChoiceAnimatableView),
            "",
            propertyChanged: SelectedIconGlyphChanged);

    /// <summary>
    /// A non-blank glyph gives the title 16 units of margin on left and right; an empty or
    /// whitespace glyph resets it to zero. A null value fails the type check and leaves the icon
    /// and margin unchanged.
    /// </summary>
    private static void SelectedIconGlyphChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not string glyph)
        {
            return;
        }

        view.SelectedIcon.Glyph = glyph;
        view.TitleLabel.Margin = !string.IsNullOrWhiteSpace(glyph) ? new Thickness(16, 0) : new Thickness(0);
    }

    public string SelectedIconGlyph
    {
        get => (string)GetValue(SelectedIconGlyphProperty);
        set => SetValue(SelectedIconGlyphProperty, value);
    }

    /// <summary>
    /// The default is read once from the "SmallButtonFontSize" resource when the type is
    /// initialized, not per instance.
    /// </summary>
    public static readonly BindableProperty SelectedIconSizeProperty =
        BindableProperty.Create("SelectedIconSize",
            typeof(double),
            typeof(ChoiceAnimatableView),
            Application.Current.Resources.GetValue<double>("SmallButtonFontSize"),
            propertyChanged: OnSelectedIconSizeChanged);

    private static void OnSelectedIconSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not double size)
        {
            return;
        }

        view.SelectedIcon.Size = size;
    }

    public double SelectedIconSize
    {
        get => (double)GetValue(SelectedIconSizeProperty);
        set => SetValue(SelectedIconSizeProperty, value);
    }

    /// <summary>
    /// Defaults to a color from ColorLoader; the unselected color further down uses a different
    /// one.
    /// </summary>
    public static readonly BindableProperty SelectedIconColorProperty =
        BindableProperty.Create("SelectedIconColor",
            typeof(Color),
            typeof(ChoiceAnimatableView),
            ColorLoader.ColorMartinique.FormsColor,
            propertyChanged: OnSelectedIconColorChanged);

    private static void OnSelectedIconColorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not Color color)
        {
            return;
        }

        view.SelectedIcon.Color = color;
    }

    public Color SelectedIconColor
    {
        get => (Color)GetValue(SelectedIconColorProperty);
        set => SetValue(SelectedIconColorProperty, value);
    }


    public static readonly BindableProperty UnselectedIconGlyphProperty =
        BindableProperty.Create("UnselectedIconGlyph",
            typeof(string),
            typeof(ChoiceAnimatableView),
            "",
            propertyChanged: UnselectedIconGlyphChanged);

    /// <summary>
    /// This callback also writes the title margin, so it overrides the margin set by the selected
    /// glyph callback when it runs later.
    /// </summary>
    private static void UnselectedIconGlyphChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not string glyph)
        {
            return;
        }

        view.UnselectedIcon.Glyph = glyph;
        // The margin counts the unselected icon's current size, e.g. a size of 14 gives 32 + 14 =
        // 46 on each side. A later size change does not recompute this margin.
        view.TitleLabel.Margin = !string.IsNullOrWhiteSpace(glyph) ? new Thickness(32 + view.UnselectedIcon.Size, 0) : new Thickness(0);
    }

    public string UnselectedIconGlyph
    {
        get => (string)GetValue(UnselectedIconGlyphProperty);
        set => SetValue(UnselectedIconGlyphProperty, value);
    }

    public static readonly BindableProperty UnselectedIconSizeProperty =
        BindableProperty.Create("UnselectedIconSize",
            typeof(double),
            typeof(ChoiceAnimatableView),
            Application.Current.Resources.GetValue<double>("SmallButtonFontSize"),
            propertyChanged: OnUnselectedIconSizeChanged);

    /// <summary>
    /// Changes only the icon size; the title margin keeps the value computed when the unselected
    /// glyph was last set.
    /// </summary>
    private static void OnUnselectedIconSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not double size)
        {
            return;
        }

        view.UnselectedIcon.Size = size;
    }

    public double UnselectedIconSize
    {
        get => (double)GetValue(UnselectedIconSizeProperty);
        set => SetValue(UnselectedIconSizeProperty, value);
    }

    public static readonly BindableProperty UnselectedIconColorProperty =
        BindableProperty.Create("UnselectedIconColor",
            typeof(Color),
            typeof(ChoiceAnimatableView),
            ColorLoader.ColorPurple.FormsColor,
            propertyChanged: OnUnselectedIconColorChanged);

    private static void OnUnselectedIconColorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not Color color)
        {
            return;
        }

        view.UnselectedIcon.Color = color;
    }

    public Color UnselectedIconColor
    {
        get => (Color)GetValue(UnselectedIconColorProperty);
        set => SetValue(UnselectedIconColorProperty, value);
    }

    /// <summary>
    /// The value is used as a font family for both icons. The default is the platform font name
    /// resolved from the "FontAwesomeSolid" resource.
    /// </summary>
    public static readonly BindableProperty FontIconGlyphProperty =
        BindableProperty.Create("FontIconGlyph",
            typeof(string),
            typeof(ChoiceAnimatableView),
            Application.Current.Resources.GetPlatformFontName("FontAwesomeSolid"),
            propertyChanged: OnFontIconGlyphChanged);

    private static void OnFontIconGlyphChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not string value)
        {
            return;
        }

        view.UnselectedIcon.FontFamily = value;
        view.SelectedIcon.FontFamily = value;
    }

    public string FontIconGlyph
    {
        get => (string)GetValue(FontIconGlyphProperty);
        set => SetValue(FontIconGlyphProperty, value);
    }


    /// <summary>
    /// With Standard as the default, the callback first runs when the mode is set to something
    /// else, so Standard's values come from the XAML until then.
    /// </summary>
    public static readonly BindableProperty DisplayModeProperty = BindableProperty.Create(nameof(DisplayMode),
        typeof(DisplayModeState),
        typeof(ChoiceAnimatableView),
        DisplayModeState.Standard,
        propertyChanged: OnDisplayModeStateChanged
    );

    /// <summary>
    /// Returns early when Application.Current is null, because each mode reads its font size from
    /// application resources.
    /// </summary>
    private static void OnDisplayModeStateChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not ChoiceAnimatableView view
            || newvalue is not DisplayModeState state
            || Application.Current is null)
        {
            return;
        }

        // Standard uses "ButtonFontSize" with height 58; StandardLongText keeps height 58 but uses
        // "FontSizeNormal"; Small uses "FontSizeNormal" with height 51.
        switch (state)
        {
            case DisplayModeState.Standard:
                view.TitleLabel.FontSize = Application.Current.Resources.GetValue<double>("ButtonFontSize");
                view.MinimumHeightContainer.HeightRequest = 58;
                break;
            case DisplayModeState.StandardLongText:
                view.TitleLabel.FontSize = Application.Current.Resources.GetValue<double>("FontSizeNormal");
                view.MinimumHeightContainer.HeightRequest = 58;
                break;
            case DisplayModeState.Small:
                view.TitleLabel.FontSize = Application.Current.Resources.GetValue<double>("FontSizeNormal");
                view.MinimumHeightContainer.HeightRequest = 51;
                break;
            // Any value outside the three named states, such as an integer cast to the enum,
            // throws.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public DisplayModeState DisplayMode
    {
        get => (DisplayModeState)GetValue(DisplayModeProperty);
        set => SetValue(DisplayModeProperty, value);
    }

    /// <summary>
    /// InitializeComponent creates the named children that every change callback above writes to.
    /// </summary>
    public ChoiceAnimatableView()
    {
        InitializeComponent();
    }
}
