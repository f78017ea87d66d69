/*
 * Decides which onboarding page follows the hint page by asking the server whether the
 * preferred-learning-method question should be shown. Initialize starts a preload through a cached
 * request handler. ContinueAsync later builds a handler from the same arguments and fetches the
 * answer. Any failure of that fetch is logged and treated as false, so the user moves on to the
 * age page rather than being stopped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingHintPageViewModel : OnboardingViewModelBase, IInitialize
    {
        private readonly IWebRequestManager _webRequestManager;

        public OnboardingHintPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                           IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                           IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider, IWebRequestManager webRequestManager)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                   mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _webRequestManager = webRequestManager;
        }

        public void Initialize(INavigationParameters parameters)
        {
            // preload for later
            CreatePreferredLearningMethodRequestHandler().Preload();
        }

        [SuppressMessage("ReSharper", "AsyncVoidLambda")]
        protected override async Task ContinueAsync()
        {
            // Defaults to false, so an exception and a server answer of false both lead to the age
            // page.
            var isPreferredLearningMethodShown = false;
            try
            {
                BoolHolder                   result = await CreatePreferredLearningMethodRequestHandler().FetchAndGetOrRethrowAsync(this);
                isPreferredLearningMethodShown = result.Value;
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so onboarding keeps moving; only the log records
                // that the lookup failed.
                Logger.Error(e, "failed when call IsPreferredLearningMethodQuestionShownAsync");
            }

            // True sends the user to the learning-method question; anything else skips straight to
            // the age page.
            if (isPreferredLearningMethodShown)
            {
                await this.NavigateAsync("OnboardingPreferredLearningMethodPage");
            }
            else
            {
                await this.NavigateAsync("OnboardingAgePage");
            }
        }

        /// <summary>
        /// A new handler is created on each call. The preload and the later fetch both pass this
        /// view model, the same lambda and the same two name strings, so both are built from
        /// identical arguments.
        /// </summary>
        private IWebRequestHandler<BoolHolder> CreatePreferredLearningMethodRequestHandler()
        {
            return _webRequestManager.FetchCached(this, (client, token) => client.IsPreferredLearningMethodQuestionShownAsync(token),
                                                  nameof(OnboardingHintPageViewModel), "IsPreferredLearningMethodQuestionKey");
        }
    }
}
