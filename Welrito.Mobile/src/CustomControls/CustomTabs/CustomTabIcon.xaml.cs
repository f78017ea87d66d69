/*
 * Displays one tab of a custom tab bar as an icon, a title and a notification badge, all declared
 * in the matching XAML. Each bindable property has a change callback that copies the new value
 * onto a named child element. Xamarin.Forms does not raise that callback for a property's default
 * value, so the children keep their XAML look until a property is first set to a different value.
 */
using Welrito.Mobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.CustomTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTabIcon
    {
        /// <summary>
        /// A change here restyles both the icon and the title through OnIsActiveChanged, and the
        /// binding defaults to TwoWay like every property of this control.
        /// </summary>
        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(
                nameof(IsActive),
                typeof(bool),
                typeof(CustomTabIcon),
                false,
                BindingMode.TwoWay,
                propertyChanged: OnIsActiveChanged);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                nameof(Title),
                typeof(string),
                typeof(CustomTabIcon),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnTitleChanged);

        public static readonly BindableProperty IconGlyphProperty =
            BindableProperty.Create(
                nameof(IconGlyph),
                typeof(string),
                typeof(CustomTabIcon),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnIconGlyphPropertyChanged);

        /// <summary>
        /// This default is resolved once, when the type's static fields initialise, from
        /// Application.Current.Resources, so the application and its resources must exist before
        /// the first CustomTabIcon is touched. Being a default, it reaches the icon source only if
        /// the XAML already uses it or a different value is set later.
        /// </summary>
        public static readonly BindableProperty IconFontFamilyProperty =
            BindableProperty.Create(
                nameof(IconFontFamily),
                typeof(string),
                typeof(CustomTabIcon),
                ResourceDictionaryExtensions.GetPlatformFontName(Application.Current.Resources, "FontAwesomeSolid"),
                BindingMode.TwoWay,
                propertyChanged: OnIconFontFamilyPropertyChanged);

        public static readonly BindableProperty ShowNotificationBadgeProperty =
            BindableProperty.Create(
                nameof(ShowNotificationBadge),
                typeof(bool),
                typeof(CustomTabIcon),
                false,
                BindingMode.TwoWay,
                propertyChanged: OnShowNotificationBadgePropertyChanged);


        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string IconGlyph
        {
            get => (string)GetValue(IconGlyphProperty);
            set => SetValue(IconGlyphProperty, value);
        }

        public string IconFontFamily
        {
            get => (string)GetValue(IconFontFamilyProperty);
            set => SetValue(IconFontFamilyProperty, value);
        }

        public bool ShowNotificationBadge
        {
            get => (bool)GetValue(ShowNotificationBadgeProperty);
            set => SetValue(ShowNotificationBadgeProperty, value);
        }


        /// <summary>
        /// InitializeComponent builds the named children (IconImageSource, IconImage, TitleLabel,
        /// NotificationBadge) that every change callback writes to.
        /// </summary>
        public CustomTabIcon()
        {
            InitializeComponent();
        }


        private static void OnIsActiveChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The pattern match returns early unless the sender is this control and the value is a
            // bool, so the static callback never casts blindly.
            if (!(bindable is CustomTabIcon customTabIcon && newvalue is bool isActive))
                return;

            var activeColor = ColorLoader.ColorPurple.FormsColor;
            var inactiveColor = ColorLoader.ColorMartinique.FormsColor;
            // Active means the purple colour at full opacity for icon and title. Inactive means
            // the Martinique colour, with the icon faded to 0.4 but the title only to 0.85,
            // leaving the label more visible than the icon.
            if (isActive)
            {
                customTabIcon.IconImageSource.Color = activeColor;
                customTabIcon.IconImage.Opacity = 1;

                customTabIcon.TitleLabel.TextColor = activeColor;
                customTabIcon.TitleLabel.Opacity = 1;
            }
            else
            {
                customTabIcon.IconImageSource.Color = inactiveColor;
                customTabIcon.IconImage.Opacity = 0.4;

                customTabIcon.TitleLabel.TextColor = inactiveColor;
                customTabIcon.TitleLabel.Opacity = 0.85;
            }
        }

        private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null title fails the string test, so setting Title to null leaves the previous
            // label text in place.
            if (!(bindable is CustomTabIcon customTabIcon && newvalue is string title))
                return;

            customTabIcon.TitleLabel.Text = title;
        }

        private static void OnIconGlyphPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // As with Title, a null glyph is ignored and the old glyph stays on the icon source.
            if (!(bindable is CustomTabIcon customTabIcon && newvalue is string iconGlyph))
                return;

            customTabIcon.IconImageSource.Glyph = iconGlyph;
        }

        private static void OnIconFontFamilyPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null font family is ignored, so the icon keeps its current font.
            if (!(bindable is CustomTabIcon customTabIcon && newvalue is string iconFontFamily))
                return;

            customTabIcon.IconImageSource.FontFamily = iconFontFamily;
        }

        private static void OnShowNotificationBadgePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Visibility follows the flag directly, so false hides the badge.
            if (!(bindable is CustomTabIcon customTabIcon && newvalue is bool showNotificationBadge))
                return;

            customTabIcon.NotificationBadge.IsVisible = showNotificationBadge;
        }
    }
}
