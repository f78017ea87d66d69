/*
 * Plays a staged entrance on this onboarding page: when the page appears it locks orientation to
 * portrait, then reveals three views one at a time. Each view slides to its layout position and
 * fades in over 500 ms, and the limiter boxes are revealed with the second and third views. Bottom
 * padding follows the safe-area inset.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Welrito.Mobile.Views.Onboarding.SpecialOffer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("ReSharper", "Xaml.BindingWithContextNotResolved")]
    public partial class SocialProofPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        /// <summary>
        /// Order sets the reveal sequence, and index i here is paired with limiter i - 1.
        /// </summary>
        private readonly IReadOnlyList<View> _viewsNeedToBeAnimated;
        private readonly IReadOnlyList<BoxView> _limiterViews;

        public SocialProofPage(IDeviceOrientationService deviceOrientationService)
            : base(LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
            _viewsNeedToBeAnimated = new View[]
            {
                ReviewsContainer,
                AppleImage,
                StudentsLabel
            };
            _limiterViews = new BoxView[]
            {
                Limiter1,
                Limiter2
            };
        }

        protected override void SafeOnAppearing()
        {
            _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
            // Not awaited, so appearing finishes at once while the animation keeps running.
            DoAnimationAsync();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Only the bottom inset is applied; the other sides stay zero.
            Padding = new Thickness(0, 0, 0, safeAreaInsets.Bottom);
        }

        private async Task DoAnimationAsync()
        {
            for (var i = 0; i < _viewsNeedToBeAnimated.Count; i++)
            {
                var view = _viewsNeedToBeAnimated[i];
                var tasks = new List<Task>
                {
                    view.TranslateTo(0, 0),
                    view.FadeTo(1, 500),
                };
                // View 0 gets no limiter, view 1 gets Limiter1 and view 2 gets Limiter2; the
                // bounds check skips any view past the limiter count.
                var currentLimiterIndex = i - 1;
                if (currentLimiterIndex >= 0 && currentLimiterIndex < _limiterViews.Count)
                {
                    var currentLimiter = _limiterViews[currentLimiterIndex];
                    tasks.Add(currentLimiter.TranslateTo(0, 0));
                    tasks.Add(currentLimiter.FadeTo(1, 500));
                }

                // Waiting here keeps the reveal sequential, so the next view starts only after
                // this view and its limiter finish.
                await Task.WhenAll(tasks);
            }
        }
    }
}
