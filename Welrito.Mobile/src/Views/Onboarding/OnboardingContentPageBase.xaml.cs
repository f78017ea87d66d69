/*
 * Defines an abstract onboarding page with three bindable properties: Title, Subtitle and
 * ContentView. Each property-changed callback pushes the new value into a named XAML element:
 * TitleLabel, SubtitleLabel or ViewContent. All three bindings are one-time, so a bound value is
 * applied once from its source. Subclasses pass the orientation service and logger through to the
 * base class.
 */
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class OnboardingContentPageBase
            : OnboardingPageBase
    {
        /// <summary>
        /// The default is null and callbacks fire only on change, so TitleLabel keeps its XAML
        /// markup until a non-null value is set.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                "Title",
                typeof(FormattedString),
                typeof(OnboardingContentPageBase),
                null,
                BindingMode.OneTime,
                null,
                OnTitleChanged);

        private static void OnTitleChanged(
            BindableObject bindable,
            object oldvalue,
            object newvalue)
        {
            // If the property is set on any other BindableObject type, the callback does nothing.
            if (!(bindable is OnboardingContentPageBase page))
            {
                return;
            }

            // A FormattedString goes to FormattedText and a plain string goes to Text. Null or any
            // other type leaves the label as it was.
            if (newvalue is FormattedString)
            {
                page.TitleLabel.FormattedText = (FormattedString)newvalue;
            }
            else if (newvalue is string)
            {
                page.TitleLabel.Text = (string)newvalue;
            }
        }

        public FormattedString Title
        {
            set => SetValue(TitleProperty, value);
            get => (FormattedString)GetValue(TitleProperty);
        }

        public static readonly BindableProperty SubtitleProperty =
            BindableProperty.Create(
                "Subtitle",
                typeof(FormattedString),
                typeof(OnboardingContentPageBase),
                null,
                BindingMode.OneTime,
                null,
                OnSubtitleChanged);

        private static void OnSubtitleChanged(
            BindableObject bindable,
            object oldvalue,
            object newvalue)
        {
            if (!(bindable is OnboardingContentPageBase page))
            {
                return;
            }

            if (newvalue is FormattedString)
            {
                page.SubtitleLabel.FormattedText = (FormattedString)newvalue;
            }
            else if (newvalue is string)
            {
                page.SubtitleLabel.Text = (string)newvalue;
            }

            // Unlike the title, the subtitle label is hidden when the value becomes null. Its
            // previous text stays in the label, but it is not shown.
            page.SubtitleLabel.IsVisible = newvalue != null;
        }

        public FormattedString Subtitle
        {
            set => SetValue(SubtitleProperty, value);
            get => (FormattedString)GetValue(SubtitleProperty);
        }

        public static readonly BindableProperty ContentViewProperty =
            BindableProperty.Create(
                "ContentView",
                typeof(View),
                typeof(OnboardingContentPageBase),
                null,
                BindingMode.OneTime,
                null,
                OnContentChanged);

        private static void OnContentChanged(
            BindableObject bindable,
            object oldvalue,
            object newvalue)
        {
            // A null or non-View value is ignored, so the previous content stays in ViewContent.
            if (!(bindable is OnboardingContentPageBase page &&
                newvalue is View view))
            {
                return;
            }

            page.ViewContent.Content = view;
        }

        public View ContentView
        {
            set => SetValue(ContentViewProperty, value);
            get => (View)GetValue(ContentViewProperty);
        }

        /// <summary>
        /// InitializeComponent creates the named elements that the callbacks write to, and it runs
        /// after the base constructor finishes.
        /// </summary>
        protected OnboardingContentPageBase(
                IDeviceOrientationService deviceOrientationService,
                Logger logger)
                : base(deviceOrientationService, logger) =>
            InitializeComponent();
    }
}
