/*
 * Serves as the base class for Rg popup pages used with Prism. It wraps the appearing,
 * disappearing and destroy callbacks in try/catch blocks that log errors, and forwards them to
 * virtual Safe* hooks that subclasses override instead. It keeps a list of registered Skia
 * components and redraws them each time the page appears. Events go to a lazily resolved behavior
 * tracker and to App Center Analytics, with the runtime type name as sender. iOS safe-area insets
 * and size changes are passed on to the overridable OnSafeAreaInsetsSet and OnScreenSizeAllocated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NLog;
using Prism.Common;
using Rg.Plugins.Popup.Pages;
using Welrito.Mobile.Common;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PageExtension = Welrito.Mobile.Extensions.PageExtension;

namespace Welrito.Mobile.Views.Base
{
    public abstract partial class PrismPopupPageBase : PopupPage, ISafeAreaInsetsAware, Prism.Navigation.IDestructible
    {
        protected readonly Logger Logger;
        private string _nameOfType;
        private IBehaviorTracker _behaviorTracker;
        /// <summary>
        /// Filled by RegisterSkiaComponent, and each entry is redrawn on every OnAppearing.
        /// </summary>
        private readonly IList<IHasSkia> _skiaComponents = new List<IHasSkia>();
        /// <summary>
        /// Stays true until the first OnAppearing gets past tracking, and is reported as the
        /// IsFirstOnAppearing event property.
        /// </summary>
        private bool _isFirstOnAppearing = true;
        /// <summary>
        /// Both start at 0 and are overwritten only after the IsSizeAllocated check in
        /// OnSizeAllocated passes.
        /// </summary>
        private double _width;
        private double _height;

        public Thickness SafeAreaInsets
        {
            get => _safeAreaInsets;
            // The value is always stored, but the hook runs only for non-empty insets, so all-zero
            // insets leave Padding as it was.
            set
            {
                _safeAreaInsets = value;
                if (!value.IsEmpty)
                {
                    OnSafeAreaInsetsSet(value);
                }
            }
        }

        private Thickness _safeAreaInsets;

        public PrismPopupPageBase(Logger logger)
        {
            InitializeComponent();
            Logger = logger;
        }

        /// <summary>
        /// The Contains check means a second registration of an equal component only logs a
        /// warning. A new component is notified and redrawn at once, so it draws without waiting
        /// for the next appearing.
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

        public virtual void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            Padding = safeAreaInsets;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only the iOS-specific SafeAreaInsets property reacts here. The current value is read
            // through the platform configuration and routed through the SafeAreaInsets setter, so
            // empty insets are skipped.
            if (propertyName == Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsetsProperty.PropertyName)
            {
                var safeAreaInsets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
                SafeAreaInsets = safeAreaInsets;
            }
        }

        /// <summary>
        /// This is sealed, so subclasses override SafeOnAppearing. An exception from the base call,
        /// the hook, the redraw or tracking is logged and swallowed. If it happens before the flag
        /// is cleared, the next appearing reports IsFirstOnAppearing as true again.
        /// </summary>
        protected sealed override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                SafeOnAppearing();
                InvalidateSkiaComponents();
                // The event name is passed explicitly, so it reads "OnAppearing" and the sender is
                // the concrete page's type name.
                Track(new Dictionary<string, object>
                {
                    {"IsFirstOnAppearing", _isFirstOnAppearing}
                }, "OnAppearing");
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
        }

        /// <summary>
        /// This is sealed; exceptions from SafeOnDisappearing are logged and not rethrown.
        /// </summary>
        protected sealed override void OnDisappearing()
        {
            try
            {
                SafeOnDisappearing();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        protected virtual void SafeOnDisappearing()
        {
        }

        /// <summary>
        /// These overrides and the ones below only call the base implementations.
        /// </summary>
        protected override void OnAppearingAnimationBegin()
        { 
            base.OnAppearingAnimationBegin();
        }

        protected override void OnAppearingAnimationEnd()
        { 
            base.OnAppearingAnimationEnd();
        }

        protected override void OnDisappearingAnimationBegin()
        { 
            base.OnDisappearingAnimationBegin();
        }

        protected override void OnDisappearingAnimationEnd()
        { 
            base.OnDisappearingAnimationEnd();
        }

        protected override System.Threading.Tasks.Task OnAppearingAnimationBeginAsync()
        {
            return base.OnAppearingAnimationBeginAsync();
        }

        protected override System.Threading.Tasks.Task OnAppearingAnimationEndAsync()
        {
            return base.OnAppearingAnimationEndAsync();
        }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationBeginAsync()
        {
            return base.OnDisappearingAnimationBeginAsync();
        }

        protected override System.Threading.Tasks.Task OnDisappearingAnimationEndAsync()
        {
            return base.OnDisappearingAnimationEndAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        /// <summary>
        /// Method invoked when the <see cref="Page"/> is laid out during a layout pass and its <see cref="VisualElement.Width"/> / <see cref="VisualElement.Height"/> value has been set.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The check is made against the stored size, not the incoming one. When it passes, the
            // new size is stored and subclasses get the screen size computed by GetScreenSize.
            if (!this.IsSizeAllocated(_width, _height))
            {
                return;
            }
            _width = width;
            _height = height;
            OnScreenSizeAllocated(this.GetScreenSize());
        }

        protected virtual void OnScreenSizeAllocated(DeviceScreenSize screenSize)
        {
        }

        /// <summary>
        /// CallerMemberName makes the event name default to the calling method. For example,
        /// Track() inside OnTapped logs "OnTapped" to both the behavior tracker and App Center.
        /// </summary>
        protected void Track([CallerMemberName] string eventName = "")
        {
            GetBehaviorTracker()?.LogEvent(GetNameOfType(), eventName);
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, new Dictionary<string, string> {{"sender", GetNameOfType()} });
        }

        protected void Track(IDictionary<string, object> eventProperties, [CallerMemberName] string eventName = "")
        {
            GetBehaviorTracker().LogEvent(GetNameOfType(), eventName, eventProperties);
            // Values are converted with ToString and null stays null. A "sender" key set by the
            // caller is overwritten. For example, {IsFirstOnAppearing: true} on a page named
            // MyPopup becomes {IsFirstOnAppearing: "True", sender: "MyPopup"}.
            var propertiesForAppCenter = new Dictionary<string, string>(eventProperties.ToDictionary(e => e.Key, e => e.Value?.ToString()));
            propertiesForAppCenter["sender"] = GetNameOfType();
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, propertiesForAppCenter);
        }

        private void InvalidateSkiaComponents()
        {
            foreach (var skiaComponent in _skiaComponents)
            {
                skiaComponent.InvalidateSurface();
            }
        }

        private string GetNameOfType()
        {
            // GetType returns the runtime subclass, so the cached name is that of the concrete
            // popup, not of this base.
            return _nameOfType ?? (_nameOfType = GetType().Name);
        }

        private IBehaviorTracker GetBehaviorTracker()
        {
            // The tracker is resolved from the Prism container on first use, and Initialize runs
            // once per page instance; later calls reuse the same tracker.
            if (_behaviorTracker == null)
            {
                _behaviorTracker = App.ResolvePrismService<IBehaviorTracker>();
                _behaviorTracker.Initialize();
            }
            return _behaviorTracker;
        }

        /// <summary>
        /// Called when the popup leaves for good; subclasses release their handlers in SafeDestroy.
        /// </summary>
        public void Destroy()
        {
            // Exceptions from SafeDestroy are logged with the base class name and swallowed, so
            // the caller of Destroy never sees them.
            try
            {
                SafeDestroy();
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Something went wrong destroying {nameof(PrismPopupPageBase)}");
            }
        }

        protected virtual void SafeDestroy()
        {
        }
    }
}
