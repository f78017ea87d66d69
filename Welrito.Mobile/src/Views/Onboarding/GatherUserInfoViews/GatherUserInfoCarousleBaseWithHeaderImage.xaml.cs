/*
 * Provides a reusable header-image view with headline, subheadline and image exposed as bindable
 * properties so pages can set or bind them from XAML. It also implements ISafeAreaInsetsAware:
 * when insets arrive, it resizes two spacer BoxViews found by name in its own XAML tree to the top
 * and bottom insets.
 */
using Welrito.Mobile.CustomControls.Util;
using Welrito.Mobile.Interfaces.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class GatherUserInfoCarousleBaseWithHeaderImage : ContentView, ISafeAreaInsetsAware {
        /// <summary>
        /// Defaults to an empty string, so an unset or unbound headline yields empty text instead
        /// of null.
        /// </summary>
        public static readonly BindableProperty HeadlineProperty =
            BindableProperty.Create ( nameof (Headline), typeof (string),
                typeof (GatherUserInfoCarousleBaseWithHeaderImage), defaultValue: string.Empty );

        public string Headline {
            get => (string) GetValue ( HeadlineProperty );
            set => SetValue ( HeadlineProperty, value );
        }

        public static readonly BindableProperty SubHeadlineProperty =
            BindableProperty.Create ( nameof (SubHeadline), typeof (string),
                typeof (GatherUserInfoCarousleBaseWithHeaderImage), defaultValue: string.Empty );

        public string SubHeadline {
            get => (string) GetValue ( SubHeadlineProperty );
            set => SetValue ( SubHeadlineProperty, value );
        }

        /// <summary>
        /// No default is given, so ImageSource stays null until set or bound.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create ( nameof (ImageSource), typeof (ImageSource),
                typeof (GatherUserInfoCarousleBaseWithHeaderImage) );

        public ImageSource ImageSource {
            get => (ImageSource) GetValue ( ImageSourceProperty );
            set => SetValue ( ImageSourceProperty, value );
        }

        public GatherUserInfoCarousleBaseWithHeaderImage () {
            // Builds the XAML tree that OnSafeAreaInsetsSet later searches for the Notch and Chin
            // elements.
            InitializeComponent ();
        }

        /// <summary>
        /// Searches recursively, so the spacers may sit at any depth in the XAML; for example
        /// insets with Top 44 and Bottom 34 give Notch height 44 and Chin height 34.
        /// </summary>
        public void OnSafeAreaInsetsSet ( Thickness safeAreaInsets ) {
            BoxView notch = LayoutSearchUtil.FindElementRecursively<BoxView> ( this, "Notch" );
            notch.HeightRequest = safeAreaInsets.Top;

            BoxView chin = LayoutSearchUtil.FindElementRecursively<BoxView> ( this, "Chin" );
            chin.HeightRequest = safeAreaInsets.Bottom;
        }
    }
}
