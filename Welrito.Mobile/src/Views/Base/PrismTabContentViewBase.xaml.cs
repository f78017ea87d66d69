/*
 * Serves as the base for tab content views. It holds an IsActive flag set from outside and passes
 * app sleep and resume on to subclasses only while that flag is true. Changes to the flag raise
 * activation or deactivation hooks. Safe-area insets become padding by default. Tracking helpers
 * send events to a lazily resolved behavior tracker and to App Center, with the runtime type name
 * as sender.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.AppModel;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Base
{
    public abstract partial class PrismTabContentViewBase : ContentView, ISafeAreaInsetsAware, ILazyViewActiveAware, IApplicationLifecycleAware
    {
        private IBehaviorTracker _behaviorTracker;
        private string _nameOfType;
        private bool _isActive;

        /// <summary>
        /// Set from outside. Sleep and resume reach subclasses only while this is true; a change
        /// calls OnTabViewActivated or OnTabViewDeactivated.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Setting the current value does nothing, so the hooks fire only on real
                // transitions. The flag starts false, so an initial false raises no hook.
                if (value == _isActive) return;
                _isActive = value;
                if (value) OnTabViewActivated();
                else OnTabViewDeactivated();
            }
        }

        protected virtual void OnTabViewActivated()
        {
        }

        protected virtual void OnTabViewDeactivated()
        {
        }

        public PrismTabContentViewBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There is no empty-insets check here, so all-zero insets reset Padding to zero.
        /// </summary>
        public virtual void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            Padding = safeAreaInsets;
        }

        public void OnResume()
        {
            // While the tab is inactive the resume is dropped, not deferred, so OnResumeActive is
            // not called later when it activates.
            if(!IsActive) return;
            OnResumeActive();
        }

        public virtual void OnResumeActive()
        {
        }

        public void OnSleep()
        {
            if (!IsActive) return;
            OnSleepActive();
        }

        public virtual void OnSleepActive()
        {
        }

        public IBehaviorTracker GetBehaviorTracker()
        {
            // The tracker is resolved from the Prism container on first call, and Initialize runs
            // once per view instance. The method is public, so outside callers share the same
            // tracker.
            if (_behaviorTracker == null)
            {
                _behaviorTracker = App.ResolvePrismService<IBehaviorTracker>();
                _behaviorTracker.Initialize();
            }
            return _behaviorTracker;
        }

        protected void Track([CallerMemberName] string eventName = "")
        {
            GetBehaviorTracker()?.LogEvent(GetNameOfType(), eventName);
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, new Dictionary<string, string> { { "sender", GetNameOfType() } });
        }

        protected void Track(IDictionary<string, object> eventProperties, [CallerMemberName] string eventName = "")
        {
            GetBehaviorTracker().LogEvent(GetNameOfType(), eventName, eventProperties);
            // Values become strings via ToString, keeping nulls. The "sender" entry replaces any
            // caller key of that name.
            var propertiesForAppCenter = new Dictionary<string, string>(eventProperties.ToDictionary(e => e.Key, e => e.Value?.ToString()));
            propertiesForAppCenter["sender"] = GetNameOfType();
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, propertiesForAppCenter);
        }

        private string GetNameOfType()
        {
            return _nameOfType ?? (_nameOfType = GetType().Name);
        }
    }
}
