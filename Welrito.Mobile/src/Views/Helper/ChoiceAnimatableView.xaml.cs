/*
 * Exposes bindable properties that copy each new value onto child elements created by
 * InitializeComponent: two font icons (SelectedIcon and UnselectedIcon), a title label and a
 * height container. Each change callback checks the bindable's type and the new value's type and
 * does nothing if either check fails. Changing either glyph also moves the title label's margin,
 * so the two glyph properties share that one piece of state. The default sizes and the default
 * font family are read from the Prism application's resources when the type's static fields
 * initialize, so the application and those resource keys must exist before the first instance is
 * created.
 */
using System;
using Prism;
using Prism.Common;
using Welrito.Mobile.Model;
using Welrito.Mobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrismApplicationBase = Prism.PrismApplicationBase;

namespace Welrito.Mobile.Views.Helper
{
    public partial class ChoiceAnimatableView : FrameAnimatableViewBase
    {
        /// <summary>
        /// The default is an empty string. Setting a blank glyph clears the title margin, and any
        /// other glyph pushes the title 16 units in from both sides.
        /// </summary>
        public static readonly BindableProperty SelectedIconGlyphProperty = BindableProperty.Create(nameof(SelectedIconGlyph), typeof(string), typeof(ChoiceAnimatableView), "", propertyChanged: SelectedIconGlyphChanged);

        /// <summary>
        /// Both glyph callbacks overwrite TitleLabel.Margin, so whichever glyph was set last
        /// decides the margin. For example, a selected glyph gives Thickness(16, 0), and an
        /// unselected glyph set afterwards with icon size 20 replaces it with Thickness(52, 0).
        /// </summary>
        static void SelectedIconGlyphChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ChoiceAnimatableView iconImageView && newvalue is string fontIconGlyph)
            {
                iconImageView.SelectedIcon.Glyph = fontIconGlyph;
                ((View)iconImageView.TitleLabel).Margin = string.IsNullOrWhiteSpace(fontIconGlyph) ? new Thickness(0) : new Thickness(16, 0);
            }
        }
        public string SelectedIconGlyph
        {
            get => (string)GetValue(SelectedIconGlyphProperty);
            set => SetValue(SelectedIconGlyphProperty, value);
        }

        /// <summary>
        /// The resource lookup runs once, when the static field initializes. The result is shared
        /// as the default by every instance and is not re-read if the resource changes later.
        /// </summary>
        public static readonly BindableProperty SelectedIconSizeProperty = BindableProperty.Create(nameof(SelectedIconSize), 
            typeof(double), typeof(ChoiceAnimatableView), PrismApplicationBase.Current.Resources.GetValue<double>("SmallButtonFontSize"), propertyChanged: OnSelectedIconSizeChanged);

        static void OnSelectedIconSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A value of the wrong type leaves the icon's current size in place.
            if (!(bindable is ChoiceAnimatableView imageView)) return;
            if (!(newvalue is double sizeImageAware)) return;
            imageView.SelectedIcon.Size = sizeImageAware;
        }
        public double SelectedIconSize
        {
            get => (double)GetValue(SelectedIconSizeProperty);
            set => SetValue(SelectedIconSizeProperty, value);
        }

        /// <summary>
        /// The default colour comes from ColorLoader when the type initializes.
        /// </summary>
        public static readonly BindableProperty SelectedIconColorProperty = BindableProperty.Create(nameof(SelectedIconColor),
            typeof(Color), typeof(ChoiceAnimatableView), ColorLoader.ColorMartinique.FormsColor, propertyChanged: OnSelectedIconColorChanged);

        static void OnSelectedIconColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChoiceAnimatableView imageView)) return;
            if (!(newvalue is Color color)) return;
            imageView.SelectedIcon.Color = color;
        }
        public Color SelectedIconColor
        {
            get => (Color)GetValue(SelectedIconColorProperty);
            set => SetValue(SelectedIconColorProperty, value);
        }

        public static readonly BindableProperty UnselectedIconGlyphProperty = BindableProperty.Create(nameof(UnselectedIconGlyph), typeof(string), typeof(ChoiceAnimatableView), "", propertyChanged: UnselectedIconGlyphChanged);

        /// <summary>
        /// Unlike the selected glyph, this margin depends on the icon's size at the moment the
        /// glyph changes. It is 32 plus UnselectedIcon.Size on each side, so a size of 20 gives
        /// Thickness(52, 0). Changing UnselectedIconSize later does not recompute the margin, so
        /// set the size before the glyph.
        /// </summary>
        static void UnselectedIconGlyphChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is ChoiceAnimatableView iconImageView && newvalue is string fontIconGlyph)
            {
                iconImageView.UnselectedIcon.Glyph = fontIconGlyph;
                ((View)iconImageView.TitleLabel).Margin = string.IsNullOrWhiteSpace(fontIconGlyph)
                        ? new Thickness(0)
                        : new Thickness(32 + iconImageView.UnselectedIcon.Size, 0);
            }
        }
        public string UnselectedIconGlyph
        {
            get => (string)GetValue(UnselectedIconGlyphProperty);
            set => SetValue(UnselectedIconGlyphProperty, value);
        }

        public static readonly BindableProperty UnselectedIconSizeProperty = BindableProperty.Create(nameof(UnselectedIconSize),
            typeof(double), typeof(ChoiceAnimatableView), PrismApplicationBase.Current.Resources.GetValue<double>("SmallButtonFontSize"), propertyChanged: OnUnselectedIconSizeChanged);

        static void OnUnselectedIconSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChoiceAnimatableView imageView)) return;
            if (!(newvalue is double sizeImageAware)) return;
            // Only the icon's size is updated here. The title margin computed from the old size
            // stays as it was.
            imageView.UnselectedIcon.Size = sizeImageAware;
        }
        public double UnselectedIconSize
        {
            get => (double)GetValue(UnselectedIconSizeProperty);
            set => SetValue(UnselectedIconSizeProperty, value);
        }

        /// <summary>
        /// This default differs from the selected icon's default colour, so the two states look
        /// different even when no colours are set.
        /// </summary>
        public static readonly BindableProperty UnselectedIconColorProperty = BindableProperty.Create(nameof(UnselectedIconColor),
            typeof(Color), typeof(ChoiceAnimatableView), ColorLoader.ColorPurple.FormsColor, propertyChanged: OnUnselectedIconColorChanged);

        static void OnUnselectedIconColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChoiceAnimatableView imageView)) return;
            if (!(newvalue is Color color)) return;
            imageView.UnselectedIcon.Color = color;
        }
        public Color UnselectedIconColor
        {
            get => (Color)GetValue(UnselectedIconColorProperty);
            set => SetValue(UnselectedIconColorProperty, value);
        }

        /// <summary>
        /// Despite its name, the value is assigned to FontFamily on both icons, so it must be a
        /// font family name. The default is the platform font name that the resources map to
        /// "FontAwesomeSolid".
        /// </summary>
        public static readonly BindableProperty FontIconGlyphProperty = BindableProperty.Create(nameof(FontIconGlyph), 
            typeof(string), typeof(ChoiceAnimatableView), PrismApplicationBase.Current.Resources.GetPlatformFontName("FontAwesomeSolid"), 
            propertyChanged: OnFontIconGlyphChanged);

        static void OnFontIconGlyphChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // One value drives both icons, so they always share a font family after a change.
            if (bindable is ChoiceAnimatableView imageView && newvalue is string fontIconGlyph)
            {
                imageView.UnselectedIcon.FontFamily = fontIconGlyph;
                imageView.SelectedIcon.FontFamily = fontIconGlyph;
            }
        }
        public string FontIconGlyph
        {
            get => (string)GetValue(FontIconGlyphProperty);
            set => SetValue(FontIconGlyphProperty, value);
        }
        
        public enum DisplayModeState
        {
            Standard, StandardLongText, Small
        }

        public static readonly BindableProperty DisplayModeProperty = BindableProperty.Create(nameof(DisplayMode), typeof(DisplayModeState), typeof(ChoiceAnimatableView), DisplayModeState.Standard, propertyChanged: OnDisplayModeStateChanged);

        static void OnDisplayModeStateChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (!(bindable is ChoiceAnimatableView imageView)) return;
            if (!(newvalue is DisplayModeState stateAware)) return;

            // Standard uses the button font size with a 58-unit height. StandardLongText keeps the
            // 58-unit height but uses the smaller "FontSizeNormal" size. Small uses
            // "FontSizeNormal" with a 51-unit height. The font sizes are looked up on every change
            // rather than cached.
            switch (stateAware)
            {
                case DisplayModeState.Standard:
                    imageView.TitleLabel.FontSize = PrismApplicationBase.Current.Resources.GetValue<double>("ButtonFontSize");
                    imageView.MinimumHeightContainer.HeightRequest = 58;
                    break;
                case DisplayModeState.StandardLongText:
                    imageView.TitleLabel.FontSize = PrismApplicationBase.Current.Resources.GetValue<double>("FontSizeNormal");
                    imageView.MinimumHeightContainer.HeightRequest = 58;
                    break;
                case DisplayModeState.Small:
                    imageView.TitleLabel.FontSize = PrismApplicationBase.Current.Resources.GetValue<double>("FontSizeNormal");
                    imageView.MinimumHeightContainer.HeightRequest = 51;
                    break;
                default:
                    // This is reached only when an integer that matches no member is cast to
                    // DisplayModeState and assigned.
                    throw new ArgumentOutOfRangeException();
            };
        }

        public DisplayModeState DisplayMode
        {
            get => (DisplayModeState)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }

        /// <summary>
        /// InitializeComponent creates the named child elements that every change callback writes
        /// to.
        /// </summary>
        public ChoiceAnimatableView()
        {
            InitializeComponent();
        }
    }
}
