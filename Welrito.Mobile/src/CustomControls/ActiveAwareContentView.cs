/*
 * Lets a content view take part in Prism's active-aware handling. Setting IsActive to a new value
 * raises a property change and IsActiveChanged, then calls an activation or deactivation hook that
 * subclasses can override.
 */
using System;
using Prism;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class ActiveAwareContentView : ContentView, IActiveAware
    {
        private bool _isActive;

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Setting the same value again returns early, so neither the events nor the hooks
                // fire twice.
                if (value == _isActive)
                {
                    return;
                }

                _isActive = value;

                OnPropertyChanged(nameof(IsActive));
                IsActiveChanged?.Invoke(this, EventArgs.Empty);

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

        public event EventHandler IsActiveChanged;

        protected virtual void OnTabViewActivated()
        {
        }

        protected virtual void OnTabViewDeactivated()
        {
        }
    }
}
