/*
 * Fetches the onboarding song list from a public, cached endpoint and can warm that data ahead of
 * time. Preload uses a handler without cancellation and hands it a callback that downloads each
 * song's image, then its solo and backing tracks. GetOnboardingSongsAsync uses a handler tied to
 * the caller's cancellation token and default failure handlers, and never returns null: a missing
 * handler, a missing value or an empty list all come back as an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Welrito.Common;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels._Helper.OnBoardingSongsFetcher
{
    public class OnboardingSongsFetcher : IOnboardingSongsFetcher
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IWebRequestManager _webRequestManager;
        private readonly IFileDownloadManager _fileDownloadManager;

        public OnboardingSongsFetcher(IWebRequestManager webRequestManager, IFileDownloadManager fileDownloadManager)
        {
            _webRequestManager = webRequestManager;
            _fileDownloadManager = fileDownloadManager;
        }

        /// <summary>
        /// Fire-and-forget warm-up: the callback first downloads every cover image, then walks the
        /// songs again for the audio, so all images are requested before any track. Solo and
        /// backing URLs are optional and skipped when null.
        /// </summary>
        public void Preload()
        {
            CreateRequestHandler()?.Preload(async (songs, cancellationToken) =>
            {
                foreach (var song in songs)
                {
                    await _fileDownloadManager.DownloadFileFromUrlAsync(song.ImageUrl, cancellationToken)
                        .ConfigureAwait(false);
                }

                foreach (var song in songs)
                {
                    if (song.SoloTrackUrl != null)
                    {
                        await _fileDownloadManager.DownloadFileFromUrlAsync(song.SoloTrackUrl, cancellationToken)
                            .ConfigureAwait(false);
                    }

                    if (song.BackingTrackUrl != null)
                    {
                        await _fileDownloadManager.DownloadFileFromUrlAsync(song.BackingTrackUrl, cancellationToken)
                            .ConfigureAwait(false);
                    }
                }
            });
        }

        /// <summary>
        /// Any outcome other than a non-empty server list yields a new empty list. An empty result
        /// is also logged at Fatal level.
        /// </summary>
        public async Task<IReadOnlyList<ClientGeneralTrack>> GetOnboardingSongsAsync(IHasUiHandlers handlers)
        {
            IReadOnlyList<ClientGeneralTrack>? tracksFromServer;

            var requestHandler = CreateRequestHandler(handlers);
            if (requestHandler == null)
            {
                return new List<ClientGeneralTrack>();
            }

            // Failures are surfaced through the caller's UI handlers using the resource key and
            // log message given here, before the value is read from the response.
            var response = await requestHandler
                .WithDefaultFailureHandlers(handlers, "ApplicationAnUnexpectedErrorOccuredMessage",
                    "Something went wrong getting onboarding songs")
                .OnNewDataSynchronous(tracks => tracksFromServer = tracks.ToList())
                .FetchAsync()
                .ConfigureAwait(false);

            // The value returned is the response's, with null replaced by an empty list, whatever
            // the data callback assigned earlier.
            tracksFromServer = response.Value ?? new List<ClientGeneralTrack>();

            if (tracksFromServer != null && tracksFromServer.Any())
            {
                return tracksFromServer ?? new List<ClientGeneralTrack>();
            }

            Logger.Fatal(new OnboardingSongsEmptyException("Server returned no onboarding songs. Returning empty list."),
                "Server returned no onboarding songs. Returning empty list.");
            return new List<ClientGeneralTrack>();
        }

        /// <summary>
        /// Cancellable variant used by GetOnboardingSongsAsync. It passes the same class and method
        /// names as the parameterless overload.
        /// </summary>
        private IWebRequestHandler<IReadOnlyList<ClientGeneralTrack>> CreateRequestHandler(
            IHasRequestsCancellationToken hasRequestsCancellationToken)
        {
            return _webRequestManager
                .PublicFetchCached(hasRequestsCancellationToken, (client, cancellationToken) =>
                    client.GetPublicOnboardingSongsAsync(cancellationToken), nameof(OnboardingSongsFetcher),
                    nameof(GetOnboardingSongsAsync));
        }

        /// <summary>
        /// Variant without cancellation, used only by Preload.
        /// </summary>
        private IWebRequestHandler<IReadOnlyList<ClientGeneralTrack>> CreateRequestHandler()
        {
            return _webRequestManager
                .PublicFetchCachedWithoutCancellation(client => client.GetPublicOnboardingSongsAsync(),
                    nameof(OnboardingSongsFetcher), nameof(GetOnboardingSongsAsync));
        }
    }

    /// <summary>
    /// Used only as the exception object attached to the Fatal log entry for an empty song list. It
    /// is never thrown here.
    /// </summary>
    public class OnboardingSongsEmptyException : MessageOnlyException
    {
        public OnboardingSongsEmptyException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
