/*
 * A settings row that shows an icon, a headline and a description. Each bindable property is
 * copied into a named XAML child when it changes. The icon comes from either an image source or an
 * icon-font identifier, and setting one hides the element used by the other. Subclasses reach the
 * toggle switch and arrow image through protected getters.
 */
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.SettingsEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class SettingsEntryBase : ContentView
    {
        /// <summary>
        /// Each property defaults to null and binds one way; its value reaches the view only
        /// through OnPropertyChanged below.
        /// </summary>
        public static readonly BindableProperty IconImageSourceProperty =
           BindableProperty.Create("IconImageSource", typeof(ImageSource), typeof(SettingsEntryBase), null, BindingMode.OneWay, null);

        public static readonly BindableProperty HeadlineProperty =
          BindableProperty.Create("Headline", typeof(string), typeof(SettingsEntryBase), null, BindingMode.OneWay, null);

        public static readonly BindableProperty DescriptionProperty =
           BindableProperty.Create("Description", typeof(string), typeof(SettingsEntryBase), null, BindingMode.OneWay, null);

        public static readonly BindableProperty IconFontIconIdentifierProperty =
           BindableProperty.Create("IconFontIconIdentifier", typeof(string), typeof(SettingsEntryBase), null, BindingMode.OneWay, null);

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public string Headline
        {
            get => (string)GetValue(HeadlineProperty);
            set => SetValue(HeadlineProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string IconFontIconIdentifier
        {
            get => (string)GetValue(IconFontIconIdentifierProperty);
            set => SetValue(IconFontIconIdentifierProperty, value);
        }

        /// <summary>
        /// This must run before any property is set, because OnPropertyChanged writes to the named
        /// children that InitializeComponent creates.
        /// </summary>
        public SettingsEntryBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SetValue raises this with the property name after a value changes, so the nameof cases
        /// match the registered property names.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(IconImageSource):
                    // The element hidden here is never made visible again in this class, so
                    // setting both icon properties leaves both icon elements hidden.
                    IconIconFontLabel.IsVisible = false;
                    IconSvgCachedImage.Source = IconImageSource;
                    break;

                case nameof(IconFontIconIdentifier):
                    IconSvgCachedImage.IsVisible = false;
                    IconIconFontLabel.Text = IconFontIconIdentifier;
                    break;

                case nameof(Headline):
                    HeadlineLabel.Text = Headline;
                    break;

                case nameof(Description):
                    DescriptionLabel.Text = Description;
                    break;
            }
        }

        /// <summary>
        /// This gives subclasses access to the XAML switch field, which the generated partial class
        /// keeps private.
        /// </summary>
        protected Switch GetToggleSwitch()
        {
            return ToggleSwitch;
        }

        protected Image GetArrowCachedImage()
        {
            return ArrowCachedImage;
        }
    }
}
