/*
 * Lesson detail page that rebuilds its content view on each device orientation change, rebinds it
 * to the view model and scrolls to the current lesson entry. The constructor subscribes to the
 * orientation service and SafeDestroy unsubscribes, so the pair brackets the page's lifetime.
 * Initialize shows the entries list at once when navigation marks the page as coming from a
 * preload.
 */
using System.Linq;
using Prism.Navigation;
using Welrito.Mobile.ViewModels.LearnPath;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Views.Subscription;
using Welrito.Mobile.Views.Helper.Subscriptions;

namespace Welrito.Mobile.Views.LearnPath

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LessonDetailPage : PrismPageWithNavigationHeaderBase, IInitialize, IOfferSubscriptionAnimation
    {
        /// <summary>
        /// Navigation parameter key; a true bool stored under it makes Initialize set the entries
        /// list to full opacity.
        /// </summary>
        public const string LessonDetailPageFromPreloadNavParamKey = "LessonDetailPageFromPreloadNavParamKey";

        private readonly IDeviceOrientationService _deviceOrientationService;

        public AnimationDirection AnimationDirection => AnimationDirection.TopRight;

        public LessonDetailPage(IDeviceOrientationService deviceOrientationService)
            : base(NLog.LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            // SafeDestroy removes this same handler, so the service keeps no reference to a
            // destroyed page.
            _deviceOrientationService.OrientationChanged += OnDeviceOrientationChanged;
            InitializeComponent();
            ViewModelLocator.SetAutowirePartialView(SpecialOfferCountdown, this);
        }

        public void Initialize(INavigationParameters parameters)
        {
            // A missing key or a false value leaves the list's opacity as the XAML set it.
            if (parameters.TryGetValue(LessonDetailPageFromPreloadNavParamKey, out bool isFromPreload) && isFromPreload)
            {
                LessonDetailContentView.LessonEntriesCollectionView.Opacity = 1;
            }
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();
            _deviceOrientationService.OrientationChanged -= OnDeviceOrientationChanged;
        }

        private void OnDeviceOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // The new view replaces the page content and inherits the page's BindingContext, so
            // the two bindings below resolve against the view model.
            var visibleLessonDetailContentView = new LessonDetailContentView
            {
                LessonEntriesCollectionView =
                {
                    Opacity = 1
                }
            };
            visibleLessonDetailContentView.SetBinding(LessonDetailContentView.IsShowingOnlineTutorInfoProperty,
                nameof(LessonDetailPageViewModel.IsShowingOnlineTutorInfo));
            visibleLessonDetailContentView.SetBinding(LessonDetailContentView.ScrollToCommandProperty,
                nameof(LessonDetailPageViewModel.ScrollToCommand));
            
            Content = visibleLessonDetailContentView;
            if (BindingContext is not LessonDetailPageViewModel lessonDetailPageV)
                return;

            // Takes the first entry whose lesson is flagged current; a null entry list, no flagged
            // entry or an unset scroll command ends the method without scrolling.
            var currentEntry = lessonDetailPageV.LessonEntries?.FirstOrDefault(x => x.LessonEntry?.IsCurrent == true);
            if (currentEntry == null || visibleLessonDetailContentView.ScrollToCommand == null)
                return;

            visibleLessonDetailContentView.ScrollToCommand.ExecuteAsync(new ScrollToCommandParameter(currentEntry, true));
        }
    }
}
