/*
 * Redirects the app as soon as this page is shown. When navigation arrives, OnNavigatedTo asks the
 * injected root-tab-page navigator for a target, passing this view model and the
 * instrument-selection page key, then navigates to whatever it returns. The navigator is the only
 * state this class keeps.
 */
using System;
using Prism.Navigation;
using Prism.Services;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Helper.RootTabPageNavigator;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels.TabbedPage
{
    public class PreRootTabPageViewModel : PrismViewModelBase, INavigatedAware
    {
        #region Private members

        private readonly IRootTabPageNavigator _rootTabPageNavigator;

        #endregion

        public PreRootTabPageViewModel(INavigationService navigationService,
                                       IPageDialogService pageDialogService,
                                       IDeviceService deviceService,
                                       IBehaviorTracker behaviorTracker,
                                       IAuthManager authManager,
                                       IRootTabPageNavigator rootTabPageNavigator,
                                       IMobileStorageFactory mobileStorageFactory) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _rootTabPageNavigator = rootTabPageNavigator;
        }


        #region INavigatedAware

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// This is async void because Prism calls it as a void interface method. Errors from the
        /// lookup or the navigation are caught here and passed to HandleError with a localization
        /// key; they are not thrown to the caller.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                var rootTabPageNavTarget = await _rootTabPageNavigator.GetRootTabPageNavTargetAsync(this, ActivePageKeys.InstrumentSelectionPage.ToString());
                // Runs only after the target has been resolved.
                await NavigateAsync(rootTabPageNavTarget);
            }
            catch (Exception e)
            {
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage", $"Something went wrong getting current instrument or navigating to instrumentSelectionPage/RootTabPage", e);
            }
        }

        #endregion
    }
}
