/*
 * Base for tab view models that need a current instrument. It tracks tab activation through
 * IActiveAware. On every real change of IsActive, it runs the subclass hook only from inside the
 * base class's SetCurrentInstrument call. The constructor wires the class's own handler to
 * IsActiveChanged, so assigning IsActive is what triggers the hook. Subclasses supply
 * OnIsActiveChangedWithInstrumentInitialized.
 */
using System;
using System.Threading.Tasks;
using Prism;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Repositories;

namespace Welrito.Mobile.ViewModels.Base
{
    public abstract class PrismInstrumentRequiredTabBaseViewModel : PrismInstrumentRequiredBaseViewModel, IActiveAware
    {
        private bool _isActive;

        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Is called when IsActive changed and CurrentInstrument was already initialized. So it is guaranteed that CurrentInstrument is set.
        /// </summary>
        protected abstract Task OnIsActiveChangedWithInstrumentInitialized();

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Returning on an unchanged value keeps the event, and so the instrument hook,
                // from firing again when the same state is reassigned.
                if (value == _isActive) return;
                SetProperty(ref _isActive, value);
                RaiseIsActiveChanged();
            }
        }

        protected PrismInstrumentRequiredTabBaseViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService, 
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper) 
            : base(navigationService, 
                pageDialogService, 
                deviceService,
                behaviorTracker, 
                authManager,
                currentInstrumentHelper)
        {
            IsActiveChanged += OnIsActiveChanged;
        }

        protected async void OnIsActiveChanged(object sender, EventArgs args)
        {
            // The hook is passed as a callback instead of being awaited directly, so it runs under
            // SetCurrentInstrument.
            await SetCurrentInstrument(async () =>
            {
                await OnIsActiveChangedWithInstrumentInitialized();
            });
        }

        private void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
