/*
 * Base for tab view models without instrument handling. IsActive raises IsActiveChanged only when
 * its value actually changes, and the constructor subscribes OnIsActiveChanged so subclasses can
 * react by overriding it.
 */
using System;
using Prism;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Repositories;

namespace Welrito.Mobile.ViewModels.Base
{
    public abstract class PrismTabViewModelBase : PrismViewModelBase, IActiveAware
    {
        private bool _isActive;

        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Same-value assignments stop here, so neither IsActiveChanged nor
                // OnIsActiveChanged follows.
                if (value == _isActive) return;
                SetProperty(ref _isActive, value);
                RaiseIsActiveChanged();
            }
        }

        public PrismTabViewModelBase(INavigationService navigationService,
            IPageDialogService pageDialogService, IDeviceService deviceService,
            IBehaviorTracker behaviorTracker) 
            : base(navigationService, pageDialogService, deviceService, behaviorTracker)
        {
            IsActiveChanged += OnIsActiveChanged;
        }

        /// <summary>
        /// Empty by default; overriding it is the hook for tab activation and deactivation.
        /// </summary>
        protected virtual void OnIsActiveChanged(object sender, EventArgs args)
        {

        }

        private void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
