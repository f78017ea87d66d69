/*
 * Plays an ordered list of videos passed in navigation parameters, building one VideoInfo per
 * video with durations fetched concurrently. It resumes where the user left off by reading a
 * position record from local storage, keyed by the video id parameter. Previous and next move the
 * current index and reset every video's initial play time. Stepping past the last video deletes
 * the stored record and navigates back, and if an explanation model was passed it first reports
 * the explanation as completed. Leaving early through DefaultGoBackAsync saves the current URL and
 * position, and both exit paths execute the view's dispose command first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.LearnPath;
using Welrito.Mobile.TaltatraVideoPlayer;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.WebRequestManagement.Api;
using Prism.Services;


namespace Welrito.Mobile.ViewModels.Videos
{
    public class VideoPageViewModel : PrismViewModelBase, IInitializeAsync
    {
        /// <summary>
        /// Navigation parameter keys: the video list is required, the id enables resume, and the
        /// explanation model enables reporting on finish.
        /// </summary>
        public const string VideoParamKey = "VideoParamKey";
        public const string VideoIdParamKey = "VideoIdParamKey";
        public const string ExplanationModelParamKey = "ExplanationModelParamKey";

        private readonly IMobileStorage _localStorage;
        private readonly IWebRequestManager _webRequestManager;
        private readonly IGuidGenerator _guidGenerator;
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
        
        /// <summary>
        /// -1 means no video is selected, so CurrentVideo stays null until InitializeAsync sets a
        /// valid index.
        /// </summary>
        private int _currentVideoIndex = -1;
        private ExplanationModel? _explanationModel;
        private Guid? _videoId;
        private readonly IVideoMetadataService _videoMetadataService;

        private IReadOnlyList<VideoInfo>? _videos;
        public IReadOnlyList<VideoInfo>? Videos
        {
            get => _videos;
            private set => SetProperty(ref _videos, value);
        }

        private ICommand? _onErrorOccuredCommand;

        /// <summary>
        /// Created on first access; errors reported by the video player are shown with the
        /// localized generic message.
        /// </summary>
        public ICommand OnErrorOccuredCommand => _onErrorOccuredCommand ??= new TrackableDelegateCommand<Exception>(
                this,
                GetCommandName(),
                exception =>
                    HandleError(
                        ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"),
                        "error reported by video player",
                        exception,
                        null));

        private ICommand? _disposeVideoViewCommand;
        /// <summary>
        /// Set from outside; this view model only executes it with a null argument before leaving
        /// and skips it when it is unset.
        /// </summary>
        public ICommand? DisposeVideoViewCommand
        {
            get => _disposeVideoViewCommand;
            set => SetProperty(ref _disposeVideoViewCommand, value);
        }

        public int CurrentVideoIndex
        {
            get => _currentVideoIndex;
            private set
            {
                // SetProperty returns true only when the value changes, so logging and the
                // CurrentVideo notification happen only on a real index change.
                if (SetProperty(ref _currentVideoIndex, value))
                {
                    Logger.Info($"Current video index is {_currentVideoIndex} and video url is {CurrentVideo.SourceUri}");
                    RaisePropertyChanged(nameof(CurrentVideo));
                }
            }
        }

        /// <summary>
        /// Bounds-checked, so an unloaded list or an index of -1 gives null instead of throwing.
        /// </summary>
        public VideoInfo? CurrentVideo => Videos != null && CurrentVideoIndex >= 0 && CurrentVideoIndex < Videos.Count
            ? Videos[CurrentVideoIndex]
            : null;

        private TimeSpan _currentVideoPosition;
        /// <summary>
        /// Kept current from outside and read by DefaultGoBackAsync to save the resume position.
        /// </summary>
        public TimeSpan CurrentVideoPosition
        {
            get => _currentVideoPosition;
            set => SetProperty(ref _currentVideoPosition, value);
        }

        public VideoPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IMainThreadService mainThreadService,
            Logger logger,
            IVideoMetadataService videoMetadataService,
            IWebRequestManager webRequestManager,
            IGuidGenerator guidGenerator,
            ILearnPathProgressFetcher learnPathProgressFetcher,
            IEnvironmentProvider environmentProvider)
            : base(
                navigationService,
                pageDialogService,
                deviceService,
                behaviorTracker,
                authManager,
                mobileStorageFactory,
                mainThreadService,
                logger,
                environmentProvider)
        {
            _videoMetadataService = videoMetadataService;
            _webRequestManager = webRequestManager;
            _guidGenerator = guidGenerator;
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _localStorage = mobileStorageFactory.LocalStorage;
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // A missing parameter or an empty list is logged as fatal and the page navigates back;
            // ToList materializes the sequence once for the later lookups.
            if (!parameters.TryGetValue<IEnumerable<VideoModel>>(VideoParamKey, out var videoEnumerable) ||
                videoEnumerable.ToList() is not { } videos ||
                videos.Any() == false)
            {
                Logger.Fatal($"{nameof(VideoPageViewModel)} should be initialized with {nameof(VideoParamKey)}");
                await DefaultGoBackAsync().ConfigureAwait(true);
                return;
            }

            var videoPositionPlaybackInfo = new VideoPositionPlaybackInfo();
            // Without a non-empty id nothing is restored here, and DefaultGoBackAsync saves
            // nothing later because _videoId stays null.
            if (parameters.TryGetValue<Guid>(VideoIdParamKey, out var id) && id != Guid.Empty)
            {
                _videoId = id;
                videoPositionPlaybackInfo = _localStorage.Get<VideoPositionPlaybackInfo>(GetVideoPositionPlaybackInfoKey(id)) ?? new VideoPositionPlaybackInfo();
            }
            else
            {
                Logger.Error($"{nameof(VideoPageViewModel)} should be initialized with {nameof(VideoIdParamKey)}");
            }

            // Optional; when absent, FinishAsync simply navigates back without reporting a result.
            parameters.TryGetValue(ExplanationModelParamKey, out _explanationModel);

            var videoList = new List<VideoInfo>();
            // Durations are fetched for all videos concurrently; Task.WhenAll returns results in
            // input order, so Videos lines up with videos and the FindIndex result below indexes
            // Videos correctly.
            var tasks = videos.Select(async x =>
            {
                var duration = await _videoMetadataService.GetVideoDurationAsync(x.VideoUrl).ConfigureAwait(false);
                var initialPositon = TimeSpan.Zero;
                // Only the video whose URL matches the stored one resumes; for example, a stored
                // 90000 ms starts it at 1:30 and the others start at zero.
                if (x.VideoUrl.ToString() == videoPositionPlaybackInfo.CurrentVideoUrl)
                {
                    initialPositon = TimeSpan.FromMilliseconds(videoPositionPlaybackInfo.VideoPosition);
                }

                return new VideoInfo(x.VideoUrl,
                    false,
                    AspectRatio.Fit,
                    true,
                    VideoRepeatMode.Off,
                    x.IsAutoContinue,
                    initialPositon,
                    duration);
            });

            videoList.AddRange(await Task.WhenAll(tasks));

            Videos = videoList;

            var currentIndex = videos.FindIndex(x => x.VideoUrl.ToString() == videoPositionPlaybackInfo.CurrentVideoUrl);
            // No match, as with a fresh default record, starts playback at the first video.
            if (currentIndex < 0)
            {
                currentIndex = 0;
            }

            CurrentVideoIndex = currentIndex;
        }

        protected override Task DefaultGoBackAsync()
        {
            DisposeVideoViewCommand?.Execute(null);
            // Nothing is saved without a current video or an id, and the navigation still
            // proceeds.
            if (CurrentVideo == null || _videoId == null)
            {
                return base.DefaultGoBackAsync();
            }

            // Position is stored in milliseconds together with the URL, which is the form
            // InitializeAsync compares on the next open.
            _localStorage.Set(GetVideoPositionPlaybackInfoKey(_videoId.Value), new VideoPositionPlaybackInfo
            {
                VideoPosition = CurrentVideoPosition.TotalMilliseconds,
                CurrentVideoUrl = Videos[CurrentVideoIndex].SourceUri.ToString(),
            });

            return base.DefaultGoBackAsync();
        }

        private string GetVideoPositionPlaybackInfoKey(Guid id)
        {
            // The key combines the class name and the id, so each video id has its own resume
            // record.
            return $"{nameof(VideoPageViewModel)}/{id}";
        }

        public void PlayPreviousVideo()
        {
            // No-op on the first video.
            if (_currentVideoIndex <= 0)
            {
                return;
            }

            ResetVideoInitialTimePlay();
            CurrentVideoIndex--;
        }

        public Task PlayNextVideoAsync()
        {
            // On the last video, next finishes instead; for example, with 3 videos at index 2, 2 +
            // 1 >= 3 calls FinishAsync.
            if (_currentVideoIndex + 1 >= _videos.Count)
            {
                return FinishAsync();
            }

            ResetVideoInitialTimePlay();
            CurrentVideoIndex++;
            return Task.CompletedTask;
        }

        private async Task FinishAsync()
        {
            DisposeVideoViewCommand?.Execute(null);

            if (_videoId != null)
            {
                // The resume record is deleted so the next open starts from the first video at
                // zero.
                _localStorage.Remove(GetVideoPositionPlaybackInfoKey(_videoId.Value));
            }

            if (_explanationModel == null)
            {
                await GoBackAsync().ConfigureAwait(true);
            }
            else
            {
                var parameters = new NavigationParameters();
                // The completed-lesson parameter is added only when the result was created
                // successfully; otherwise the page goes back with empty parameters.
                if (await CreateExplanationResultAsync().ConfigureAwait(true))
                {
                    parameters.Add("CurrentCompletedLessonEntryNavParamKey",
                        new CurrentCompletedLessonEntryNavParam(_explanationModel));
                }

                await GoBackAsync(parameters).ConfigureAwait(true);
            }
        }

        private void ResetVideoInitialTimePlay()
        {
            foreach (var video in Videos)
            {
                video.ResetInitialTimePlay();
            }
        }

        private async Task<bool> CreateExplanationResultAsync()
        {
            if (_explanationModel == null)
            {
                // Only reachable if called without a model; it is logged and reported as failure.
                Logger.Fatal(
                    new ExplanationModelInvalidException(
                        $"Could not create explanation result. {nameof(_explanationModel)} is invalid"),
                    $"Could not create explanation result. {nameof(_explanationModel)} is invalid");
                return false;
            }

            var explanationEntryId = _explanationModel.Id;
            var lessonId = _explanationModel.LessonId;
            Track(new Dictionary<string, object>
            {
                { "ExplanationId", explanationEntryId },
                { "LessonId", lessonId }
            });

            // The call returns no body, so success is wrapped as a BoolHolder(true) response with
            // status 200; on new data the cached explanation progress for the lesson and
            // instrument group is cleared, and IsSuccess decides the return value.
            return (await _webRequestManager.FetchUncachedWithoutCancellation<BoolHolder>(
                        async client =>
                        {
                            await client.CreateExplanationResultAsync(explanationEntryId,
                                _guidGenerator.NewGuid());
                            return new CustomAzureResponse<BoolHolder>(new BoolHolder(true), "custom", 200);
                        })
                    .WithDefaultFailureHandlers(
                        this,
                        "ApplicationAnUnexpectedErrorOccuredMessage",
                        "Something went wrong creating explanation entry result")
                    .OnNewDataAsync(_ =>
                        _learnPathProgressFetcher.NukeExplanationIdsWithFinishedInfosCacheForAsync(lessonId,
                            _explanationModel
                                .InstrumentGroupId)
                    )
                    .FetchAsync()
                ).IsSuccess();
        }
    }
}
