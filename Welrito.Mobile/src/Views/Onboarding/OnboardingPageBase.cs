using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding
{
    /// <summary>
    /// Base of the onboarding screens: portrait only; a page either sets its content directly or
    /// through ContainerView, which derived base pages fill in XAML.
    /// </summary>
    public abstract class OnboardingPageBase : PrismPageBase
    {
        public static readonly BindableProperty ContainerViewProperty = BindableProperty.Create(nameof(ContainerView), typeof(View), typeof(OnboardingPageBase),
                                                                                                 propertyChanged: (bindable, _, newValue) => ((OnboardingPageBase)bindable).Content = (View)newValue);

        public View ContainerView
        {
            get => (View)GetValue(ContainerViewProperty);
            set => SetValue(ContainerViewProperty, value);
        }

        protected OnboardingPageBase(IDeviceOrientationService deviceOrientationService, Logger logger) : base(logger)
        {
            deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }
    }
}
