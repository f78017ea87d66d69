/*
 * Base page that routes page and app lifecycle events (appearing, disappearing, resume, sleep,
 * destroy) through sealed wrappers to overridable Safe* hooks and to a lazy-loaded Content view
 * that implements the matching interface. Each wrapper catches and logs exceptions, so a failing
 * hook never reaches the caller. Lifecycle events are also tracked through a lazily resolved
 * behavior tracker and AppCenter Analytics, tagged with the concrete page type name. Registered
 * Skia components are redrawn on appearing and resume. Size changes raise an orientation event,
 * iOS safe-area changes become page padding, and hardware back presses are forwarded to the bound
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Microsoft.AppCenter.Analytics;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Welrito.Mobile.Views.Base
{
    public abstract partial class PrismPageBase : ContentPage, ISafeAreaInsetsAware, IApplicationLifecycleAware, IDestructible
    {
        public const string IsFirstOnAppearingTrackingKey = "IsFirstOnAppearing";

        protected readonly Logger Logger;
        private readonly IList<IHasSkia> _skiaComponents = new List<IHasSkia>();
        /// <summary>
        /// Cleared after the first OnAppearing has been tracked, so only the first appearance
        /// reports true under IsFirstOnAppearingTrackingKey.
        /// </summary>
        private bool _isFirstOnAppearing = true;

        private double _width;
        private double _height;

        private static PageOrientation _currentPageOrientation;

        private Thickness _safeAreaInsets;
        public Thickness SafeAreaInsets
        {
            get => _safeAreaInsets;
            // The value is always stored, but the hook runs only for a non-empty thickness, so an
            // empty inset never resets Padding.
            set
            {
                _safeAreaInsets = value;
                if (!value.IsEmpty)
                {
                    OnSafeAreaInsetsSet(value);
                }
            }
        }

        private string _nameOfType;
        private IBehaviorTracker _behaviorTracker;

        public event EventHandler<PageOrientationEventArgs> OrientationChanged;

        public PrismPageBase(Logger logger)
        {
            InitializeComponent();
            Logger = logger;
            NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// Returning true marks the press as handled. The page is never popped here; the view
        /// model's command decides what happens.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            bool HandleBackButtonPress(PrismViewModelBase viewModel)
            {
                // Posted to the main thread, so the command runs after this method has already
                // returned true.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    viewModel.HardwareBackButtonPressedCommand.Execute(null);
                });
                return true;
            }

            // With one page or none on the stack there is nowhere to go back to, so the press is
            // left to the platform.
            if (Navigation.NavigationStack.Count <= 1)
            {
                return false;
            }

            if (BindingContext is PrismViewModelBase mainViewModel)
            {
                return HandleBackButtonPress(mainViewModel);
            }
            // Fallback for lazy pages whose own BindingContext is not a view model but whose inner
            // content's is.
            if (Content is BaseLazyViewWithParentPage baseLazyViewWithParentPage && baseLazyViewWithParentPage.Content?.BindingContext is PrismViewModelBase lazyViewContentViewModel)
            {
                return HandleBackButtonPress(lazyViewContentViewModel);
            }

            Logger.Error(new NoViewModelFoundForBindingException("A prism page was instantiated but no propper viemodel for binding were found. Check prismlogger"), "A prism page was instantiated but no propper viemodel for binding were found. Check prismlogger");
            return false;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Reads the iOS-specific safe-area insets each time that property changes and pushes
            // them through the SafeAreaInsets setter.
            if (propertyName == Page.SafeAreaInsetsProperty.PropertyName)
            {
                var safeAreaInsets = Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
                SafeAreaInsets = safeAreaInsets;
            }
        }

        /// <summary>
        /// By default applies the insets as padding. Overrides that skip the base call keep content
        /// under the unsafe areas.
        /// </summary>
        public virtual void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            Padding = safeAreaInsets;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The check uses the previously stored size, not the incoming one; when it fails,
            // nothing is stored and no events are raised.
            if (!this.IsSizeAllocated(_width, _height))
            {
                return;
            }
            _width = width;
            _height = height;
            OnScreenSizeAllocated(this.GetScreenSize());
            // Width strictly below height gives Vertical, otherwise Horizontal: 400x800 is
            // Vertical, and a square 800x800 is Horizontal.
            var orientationChangeEventArgs = new PageOrientationEventArgs(width < height ? PageOrientation.Vertical : PageOrientation.Horizontal, width, height);
            HandleOrientationChangePlatformDependent(orientationChangeEventArgs.Orientation);
            OrientationChanged?.Invoke(this, orientationChangeEventArgs);
        }

        protected virtual void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
        }

        /// <summary>
        /// Duplicates are found with List.Contains, i.e. by Equals. A new component is notified and
        /// redrawn at once, and it is redrawn again on each later appearing or resume.
        /// </summary>
        public void RegisterSkiaComponent(IHasSkia skiaComponent)
        {
            if (!_skiaComponents.Contains(skiaComponent))
            {
                _skiaComponents.Add(skiaComponent);
                skiaComponent.SkiaComponentRegistered();
                skiaComponent.InvalidateSurface();
            }
            else
            {
                Logger.Warn("suppressed duplicate registration of skia component (hash: {0})", skiaComponent.GetHashCode());
            }
        }

        /// <summary>
        /// CallerMemberName makes the event name the calling member, e.g. "OnResume" when called
        /// from OnResume. The event goes to both trackers, with the page type name as sender.
        /// </summary>
        protected void Track([CallerMemberName] string eventName = "")
        {
            GetBehaviorTracker()?.LogEvent(GetNameOfType(), eventName);
            Analytics.TrackEvent(eventName, new Dictionary<string, string> {{"sender", GetNameOfType()}});
        }

        protected void Track(IDictionary<string, object> eventProperties, [CallerMemberName] string eventName = "")
        {
            GetBehaviorTracker().LogEvent(GetNameOfType(), eventName, eventProperties);
            // Property values are turned into strings for AppCenter, with null values kept as
            // null. The "sender" entry is set after copying, so it overwrites any caller-supplied
            // "sender" key.
            var eventPropertiesStringDictionary = new Dictionary<string, string>(eventProperties.ToDictionary(e => e.Key, e => e.Value?.ToString()))
                                                  {["sender"] = GetNameOfType()};
            Analytics.TrackEvent(eventName, eventPropertiesStringDictionary);
        }

        /// <summary>
        /// Sealed, so subclasses extend through SafeOnAppearing. The order is base, lazy content,
        /// subclass hook, Skia redraw, tracking. An exception skips the remaining steps and is only
        /// logged.
        /// </summary>
        protected sealed override void OnAppearing()
        {

            try
            {
                base.OnAppearing();
                if (Content is ILazyViewLifecycleAware lazyView)
                {
                    lazyView.OnAppearing();
                }

                SafeOnAppearing();

                InvalidateSkiaComponents();

                // Tracked before the flag is cleared, so the first appearance logs true and every
                // later one logs false.
                Track(new Dictionary<string, object>
                {
                    [IsFirstOnAppearingTrackingKey] = _isFirstOnAppearing
                });
                if (_isFirstOnAppearing)
                {
                    _isFirstOnAppearing = false;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        protected virtual void SafeOnAppearing()
        {
            HandleSafeAreaOnBackPressPlatformDependent();
        }

        /// <summary>
        /// The subclass hook runs before the lazy content is told, the reverse of the OnAppearing
        /// order.
        /// </summary>
        protected sealed override void OnDisappearing()
        {
            try
            {
                SafeOnDisappearing();
                if (Content is ILazyViewLifecycleAware lazyView)
                {
                    lazyView.OnDisappearing();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        protected virtual void SafeOnDisappearing()
        {
        }

        public void OnResume()
        {
            try
            {
                // Content is checked against IApplicationLifecycleAware here, not the lazy-view
                // interface used for appearing and disappearing.
                if (Content is IApplicationLifecycleAware lazyView)
                {
                    lazyView.OnResume();
                }
                SafeOnResume();
                InvalidateSkiaComponents();
                Track();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        protected virtual void SafeOnResume()
        {
        }

        public void OnSleep()
        {
            try
            {
                if (Content is IApplicationLifecycleAware lazyView)
                {
                    lazyView.OnSleep();
                }
                SafeOnSleep();
                Track();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        protected virtual void SafeOnSleep()
        {
        }

        private void HandleSafeAreaOnBackPressPlatformDependent()
        {
        }

        private void InvalidateSkiaComponents()
        {
            foreach (var skiaComponent in _skiaComponents)
            {
                skiaComponent.InvalidateSurface();
            }
        }

        private void HandleOrientationChangePlatformDependent(PageOrientation pageOrientation)
        {
        }

        /// <summary>
        /// Caches the runtime type name, so a subclass reports its own name rather than
        /// PrismPageBase.
        /// </summary>
        private string GetNameOfType()
        {
            return _nameOfType ?? (_nameOfType = GetType().Name);
        }

        /// <summary>
        /// Resolved from the Prism container and initialized on first use only; later calls return
        /// the same cached instance.
        /// </summary>
        public IBehaviorTracker GetBehaviorTracker()
        {
            if (_behaviorTracker == null)
            {
                _behaviorTracker = App.ResolvePrismService<IBehaviorTracker>();
                _behaviorTracker.Initialize();
            }

            return _behaviorTracker;
        }

        /// <summary>
        /// The subclass hook runs before the lazy content is destroyed. A failure in SafeDestroy
        /// also skips destroying the content, and is only logged.
        /// </summary>
        public void Destroy()
        {
            try
            {
                SafeDestroy();

                if (Content is IDestructible lazyView)
                {
                    lazyView.Destroy();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Something went wrong destroying {nameof(PrismPageBase)}");
            }
        }

        protected virtual void SafeDestroy()
        {
        }
    }
}
