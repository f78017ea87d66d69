/*
 * Navigates to the login page. When the push manager reports that its access flow is required, it
 * goes to a push-permission page first. That page receives the login path, prefixed with "../" and
 * URL-encoded, as a query parameter under the key it defines. Every navigation here is gated by
 * CheckAppVersionAsync, run without ignoring errors, and happens only when that check returns
 * true.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Welrito.Mobile.Auth;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels._Helper.AppVersionChecker;
using Welrito.Mobile.ViewModels.Onboarding;

namespace Welrito.Mobile.ViewModels._Helper.PushNotificationAccessFlowManager
{
    public class PushNotificationAccessFlowManager : IPushNotificationAccessFlowManager
    {
        private readonly PushNotifications.IPushNotificationManager _pushNotificationManager;
        private readonly IAppVersionManager _appVersionManager;

        public PushNotificationAccessFlowManager(PushNotifications.IPushNotificationManager pushNotificationManager, IAppVersionManager appVersionManager)
        {
            _pushNotificationManager = pushNotificationManager;
            _appVersionManager = appVersionManager;
        }

        public async Task NavigateToLoginPageWithPushAccessCheckAsync(CancellationToken cancellationToken, PrismViewModelBase vm)
        {
            // The auth flow target is carried as a query parameter inside the path string itself.
            var loginPageNavPath = $"LoginPage?AuthFlowTargetNavigationParamName={AuthFlowTarget.Login}";
            if (await _pushNotificationManager.PushNotificationAccessFlowIsRequiredAsync(cancellationToken))
            {
                // Encoding keeps the inner '?' and '=' from being read as part of the outer query;
                // for example, '?' becomes %3f and '=' becomes %3d.
                var encodedNavigationTarget = HttpUtility.UrlEncode("../" + loginPageNavPath);
                await NavigateToWithVersionCheckAsync($"PushNotificationAccessPage?{PushNotificationAccessPageViewModel.NavigationParameterNavigationTargetKey}={encodedNavigationTarget}", cancellationToken, vm);
            }
            else
            {
                await NavigateToWithVersionCheckAsync(loginPageNavPath, cancellationToken, vm);
            }
        }

        public Task NavigateToWithVersionCheckAsync(string navigationTarget, CancellationToken cancellationToken, PrismViewModelBase prismViewModelBase)
        {
            return NavigateWhenAppVersionIsValidAsync(_appVersionManager.CheckAppVersionAsync(false, cancellationToken), navigationTarget, prismViewModelBase);
        }

        /// <summary>
        /// Takes an already started check task. A false result, from a declined retry or an
        /// unexpected error, skips navigation without any further notice.
        /// </summary>
        private async Task NavigateWhenAppVersionIsValidAsync(Task<bool> checkAppVersionTask, string navigationTarget, PrismViewModelBase prismViewModelBase)
        {
            var checkAppVersionResult = await checkAppVersionTask;
            if (checkAppVersionResult)
            {
                await prismViewModelBase.NavigateAsync(navigationTarget);
            }
        }
    }
}
