/*
 * Asks the auth manager for the app's version status and acts on it. A mandatory update shows a
 * one-button alert and then opens the new-version link. An optional update shows an update/cancel
 * alert and opens the link only when the user accepts. The bool result tells callers whether to
 * continue: both update paths and a plain pass return true. Errors return true when ignore is set;
 * otherwise a network failure offers a retry and other failures go to ExceptionHandler with a
 * false result. Every dialog and link launch is run on the main thread.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Xamarin.Essentials;

namespace Welrito.Mobile.ViewModels._Helper.AppVersionChecker
{
    public class AppVersionManager : IAppVersionManager
    {
        /// <summary>
        /// Receives a localized message, a log text and the exception. When it is unset, unexpected
        /// errors show up only as the false result.
        /// </summary>
        public Action<string, string, Exception> ExceptionHandler { get; set; }
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IPageDialogService _pageDialogService;
        private readonly IAuthManager _authManager;

        public AppVersionManager(IPageDialogService pageDialogService, IAuthManager authManager)
        {
            _pageDialogService = pageDialogService;
            _authManager = authManager;
        }

        public async Task<bool> CheckAppVersionAsync(bool ignore, CancellationToken cancellationToken)
        {
            try
            {
                var appVersionInfo = await _authManager.CheckAppVersionAsync(cancellationToken);

                // A null flag counts as false. The mandatory flag is checked first, so it takes
                // precedence when both flags are set.
                if (appVersionInfo.NewerVersionMandatory.HasValue && appVersionInfo.NewerVersionMandatory.Value)
                {
                    // A single-button alert only waits for dismissal; the link opens after that,
                    // whatever the user tapped.
                    await MainThread.InvokeOnMainThreadAsync(() => _pageDialogService
                                                                   .DisplayAlertAsync(
                                                                       ResxHelper.Localize("InitialViewModelNewMandatoryVersionAvailableMessage"),
                                                                       ResxHelper.Localize("InitialViewModelNewMandatoryVersionAvailableTitle"),
                                                                       ResxHelper.Localize("InitialViewModelNewMandatoryVersionAvailableUpdateButtonTitle")));
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await OpenUriAsync(new Uri(appVersionInfo.NewVersionUrl));
                    });
                }
                else if (appVersionInfo.NewerVersionAvailable.HasValue && appVersionInfo.NewerVersionAvailable.Value)
                {
                    // True when the user taps the update button, false for cancel.
                    var update = await MainThread.InvokeOnMainThreadAsync(() => _pageDialogService
                                                                                .DisplayAlertAsync(
                                                                                    ResxHelper.Localize("InitialViewModelNewVersionAvailableMessage"),
                                                                                    ResxHelper.Localize("InitialViewModelNewVersionAvailableTitle"), ResxHelper.Localize("InitialViewModelNewVersionAvailableUpdateButtonTitle"),
                                                                                    ResxHelper.Localize("InitialViewModelNewVersionAvailableCancleButtonTitle")));
                    if (update)
                    {
                        await OpenUriAsync(new Uri(appVersionInfo.NewVersionUrl));
                    }
                }
            }
            catch (HttpRequestException)
            {
                // With ignore set, a connectivity failure lets the caller continue as if the check
                // had passed.
                if (ignore)
                {
                    return true;
                }

                var retry = await MainThread.InvokeOnMainThreadAsync(() => _pageDialogService
                                                                           .DisplayAlertAsync(ResxHelper.Localize("ApplicationNoInternetConnectionMessage"),
                                                                               ResxHelper.Localize("ApplicationNoInternetConnectionTitle"), ResxHelper.Localize("ApplicationNoInternetConnectionRetryButtonTitle"),
                                                                               ResxHelper.Localize("ApplicationNoInternetConnectionCancleButtonTitle")));
                if (retry)
                {
                    // The retry calls this method again with ignore false, so each further network
                    // failure shows the dialog again until the check succeeds or the user cancels.
                    return await CheckAppVersionAsync(false, cancellationToken);
                }

                return false;
            }
            catch (Exception ex)
            {
                if (ignore)
                {
                    return true;
                }

                ExceptionHandler?.Invoke(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"Checking app version failed", ex);
                return false;
            }

            // Reached after any handled status, including the mandatory-update path.
            return true;
        }


        /// <summary>
        /// A false result from TryOpenAsync is logged rather than thrown, so callers continue
        /// normally when no app can open the link.
        /// </summary>
        private Task OpenUriAsync(Uri uri)
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
            {
                var opened = await Launcher.TryOpenAsync(uri);
                if (!opened)
                {
                    var errorMessage = $"failed opening uri '{uri}'";
                    _logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                }
            });
        }
    }
}
