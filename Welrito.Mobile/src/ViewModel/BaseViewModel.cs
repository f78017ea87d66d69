/*
 * Provides an obsolete base for view models, with busy, title, error and retry state stored
 * through ObservableObject's GetValue and SetValue. Pages call SecureOnAppearing, which runs the
 * OnAppearing hook and turns any exception into a localized error state plus a logged event.
 * HandleError does the same with caller-supplied messages and then runs an optional callback. Back
 * navigation goes through the shared App.ObsoleteNavigationService, both from the back button and
 * from GoBackCommand. Setting IsBusy or IsError raises its own event after the value is stored.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Base;
using Welrito.Mobile.ViewModels.Obsolete;

namespace Welrito.Mobile.ViewModel
{
	[Obsolete("BaseViewModel")]
    public abstract class BaseViewModel : ObservableObject, IHasUiHandlers, IIsBusinessAware, INotifyPropertyChanged, IHasTracking, IHandleNavigationArguments, IHasErrorIndicator {
        /// <summary>
        /// Static, so every view model shares one tracker. BehaviorTracker reads this field on each
        /// access, so it returns null until something assigns it.
        /// </summary>
        public static IBehaviorTracker ObsoleteBehaviorTracker;
        public IBehaviorTracker BehaviorTracker => ObsoleteBehaviorTracker;

        public virtual bool IsBusy {
            get { return GetValue<bool>(); }
            set {
                SetValue<bool>(value);
                // Raised on every set, whether or not the value actually changed.
                OnIsBusyChanged(new EventArgs());
            }
        }

        public bool IsBusyUiIndicator { get; set; }

        public virtual string PageTitle {
            get { return GetValue<string>(); }
            set { SetValue<string>(value); }
        }

        public void SecureOnAppearing() {
            // Catching here means a failing subclass OnAppearing shows up as IsError and
            // ErrorMessage instead of propagating into the page's Appearing event.
            try {
                OnAppearing();
            } catch (Exception e) {
                ErrorOccured(e);
            }
        }

        protected virtual void OnAppearing() { }

        private void ErrorOccured(Exception cause) {
            IsError = true; 
            ErrorMessage = ResxHelper.Localize("BaseVieModelDefaultErrorMessage");
            Logger.TrackEvent("Some error", cause);
        }

        public virtual void OnDisappearing() { }

        public virtual void OnLayoutChanged() { }

        public virtual void CleanUp() { }

        public virtual bool OnBackButtonPressed() {
            // GoBackAsync is started without being awaited, and returning true reports the back
            // press as handled.
            App.ObsoleteNavigationService.GoBackAsync();
            return true;
        }

        #region GoBack

        public virtual ICommand GoBackCommand {
            get { 
                // The command is created on first access and cached in _goBackCommand, so every
                // binding gets the same instance.
                return _goBackCommand ?? (_goBackCommand = 
                      new BusinessAwareCommand (this, () => {
                          App.ObsoleteNavigationService.GoBackAsync();
                      }));
            }
        }
        ICommand _goBackCommand;
        #endregion

        #region ErrorIndicator
        public virtual string ErrorMessage {
            get {
                return GetValue<string> ();
            }
            set {
                SetValue (value);
            }
        }

        public virtual bool IsError {
            get {
                return GetValue<bool> ();
            }
            set {
                SetValue (value);
                // The event fires after the new value is stored, on every set.
                OnErrorStateChanged (new EventArgs ());
            }
        }

        public virtual Action RetryAction
        {
            get
            {
                return GetValue<Action>();
            }
            set
            {
                SetValue(value);
            }
        }

        public virtual event EventHandler ErrorStateChanged;

        public virtual void OnErrorStateChanged(EventArgs args) {
            // The null check skips raising when nobody is subscribed.
            if (ErrorStateChanged != null) {
                ErrorStateChanged(this, args);
            }
        }


        #endregion

        public event EventHandler IsBusyChanged;

        protected virtual void OnIsBusyChanged(EventArgs args) {
            if (IsBusyChanged != null) {
                IsBusyChanged (this, args);
            }
        }

        public virtual void OnNavigating(System.Collections.Generic.IDictionary<string, object> navigationParams) {
        }

        public void HandleError(string messageForUi, string messageForDev, Exception ex, Action callback = null) {
            // IsError is set before ErrorMessage, so ErrorStateChanged handlers still see the
            // previous message text. The callback runs only after the event is logged.
            IsError = true;
            ErrorMessage = messageForUi;
            Logger.TrackEvent(messageForDev, ex);
                if (callback != null) {
                    callback();
                }
        }

        public void HandleError(string messageForUi, string messageForDev, Action callback = null)
        {
            // Same order as the overload above, but the event is logged without an exception.
            IsError = true;
            ErrorMessage = messageForUi;
            Logger.TrackEvent(messageForDev);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
