using NLog;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Base
{
    /// <summary>
    /// Base of the view models behind a tab's content: the tab's lazy view initializes it
    /// (TabInternalInitializeAsync), tells it when it appears or disappears and when the tab gets
    /// or loses the focus, and shows its error view while IsError is true.
    /// </summary>
    public abstract class TabViewModel : PrismInstrumentRequiredBaseViewModel, ILazyViewLifecycleAware, ILazyViewActiveAware, IErrorView, INavigatedAware, Prism.AppModel.IApplicationLifecycleAware
    {
        private bool _isActive;
        private bool _isChildOfTabPage = true;

        protected TabViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                               IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                               ICurrentInstrumentHelper currentInstrumentHelper, IMainThreadService mainThreadService, Logger logger,
                               IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper,
                   mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }

        /// <summary>
        /// True while the view model serves a tab of the tab page; a page of its own showing the
        /// same content sets it to false.
        /// </summary>
        public bool IsChildOfTabPage
        {
            get => _isChildOfTabPage;
            set => SetProperty(ref _isChildOfTabPage, value);
        }

        /// <summary>
        /// While true, the tab shows its error view instead of the content.
        /// </summary>
        public virtual bool IsError => false;

        /// <summary>
        /// Whether the tab is the one shown; a change calls OnTabViewActivated or
        /// OnTabViewDeactivated.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (value == _isActive)
                {
                    return;
                }

                SetProperty(ref _isActive, value);
                if (value)
                {
                    OnTabViewActivated();
                }
                else
                {
                    OnTabViewDeactivated();
                }
            }
        }

        protected override Task InternalInitializeAsync(INavigationParameters parameters)
        {
            return TabInternalInitializeAsync(parameters);
        }

        /// <summary>
        /// Loads the tab's content once the current instrument is known.
        /// </summary>
        protected virtual Task TabInternalInitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// The app's resume and sleep reach the tab's view model only while its tab is the one
        /// shown, as for the tab's view (PrismTabContentViewBase).
        /// </summary>
        public void OnResume()
        {
            if (IsActive) SafeOnResume();
        }

        public void OnSleep()
        {
            if (IsActive) SafeOnSleep();
        }

        public virtual void SafeOnResume()
        {
        }

        public virtual void SafeOnSleep()
        {
        }

        protected virtual void OnTabViewActivated()
        {
        }

        protected virtual void OnTabViewDeactivated()
        {
        }

        /// <summary>
        /// Navigation to and from the page holding the tab (e.g. coming back from a lesson) reaches
        /// the tab's view model through SafeOnNavigatedTo/From.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            SafeOnNavigatedTo(parameters);
            // A sheet the shown tab opened (the violin tuner's help) goes back naming the page to open next.
            if (IsActive)
            {
                await PrismNextPageAwareViewModelBase.OpenNextPageAsync(this, parameters).ConfigureAwait(false);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            SafeOnNavigatedFrom(parameters);
        }

        protected virtual void SafeOnNavigatedTo(INavigationParameters parameters)
        {
        }

        protected virtual void SafeOnNavigatedFrom(INavigationParameters parameters)
        {
        }
    }
}
