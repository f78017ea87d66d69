/*
 * Plays the video of an explanation and, when the page is closed, records on the server that the
 * explanation was viewed before going back. Initialize takes the ExplanationModel from the
 * navigation parameters and picks its video. CloseCommand creates the explanation result and
 * clears the cached finished-explanation data for the lesson, so that progress is fetched again,
 * then navigates back.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Core.Interfaces;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public class ExplanationDetailInVideoPageViewModel : PrismViewModelBase, IInitialize
    {
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;

        /// <summary>
        /// Key under which the caller must pass the ExplanationModel when navigating here.
        /// </summary>
        public const string ExplanationModelNavParamKey = "ExplanationModelNavParamKey";

        private readonly IWebRequestManager _webRequestManager;
        private readonly IGuidGenerator _guidGenerator;

        private ExplanationModel _explanationModel;

        private string _videoUrl;
        public string VideoUrl
        {
            get { return _videoUrl; }
            set { SetProperty(ref _videoUrl, value); }
        }

        private ICommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                // Created on first access; closing always goes through result creation before
                // navigating back.
                return _closeCommand ?? (_closeCommand = new TrackableDelegateCommand(this, GetCommandName(), GoBackExplanationResultAwareAsync));
            }
        }

        public ExplanationDetailInVideoPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager
            , IMobileStorageFactory mobileStorageFactory
            , IWebRequestManager webRequestManager
            , IGuidGenerator guidGenerator
            , ILearnPathProgressFetcher learnPathProgressFetcher
            )
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _webRequestManager = webRequestManager;
            _guidGenerator = guidGenerator;
            _learnPathProgressFetcher = learnPathProgressFetcher;
        }

        public void Initialize(INavigationParameters parameters)
        {
            if (parameters.TryGetValue(ExplanationModelNavParamKey, out ExplanationModel explanationModel))
            {
                // Only the first entry with a non-empty VideoUrl is played; any later video
                // entries are ignored.
                var videoUrlExplanationEntry = explanationModel.ExplanationEntryModels.FirstOrDefault(e => !string.IsNullOrEmpty(e.VideoUrl));
                // The model is stored even when no entry has a video, so closing still records a
                // result.
                _explanationModel = explanationModel;
                if (videoUrlExplanationEntry != null)
                {
                    // Without a video entry VideoUrl keeps its previous value, which is null for a
                    // new instance.
                    VideoUrl = videoUrlExplanationEntry.VideoUrl;
                }
            }
        }

        private async Task GoBackExplanationResultAwareAsync()
        {
            // Awaited first so the request and the cache clearing finish before the page is left.
            await CreateExplanationResultAsync();
            await GoBackAsync();
        }

        private Task CreateExplanationResultAsync()
        {
            // Without the model, its lesson id or its own id no result can be built; the problem
            // is logged as fatal and closing continues without a request.
            if (_explanationModel == null || _explanationModel.LessonId == null || _explanationModel.Id == null)
            {
                Logger.Fatal(new MessageOnlyException("Could not create explanation result. _explanationModel, _explanationModel.LessonId or explanationModel.Id are invalid"), "Could not create explanation result. _explanationModel, _explanationModel.LessonId or explanationModel.Id are invalid");
                return Task.CompletedTask;
            }

            // Each call sends a freshly generated Guid with the explanation id; after a successful
            // response the finished-explanation cache for this lesson and instrument group is
            // cleared, so the lesson's progress is fetched anew.
            return _webRequestManager.FetchUncachedWithoutCancellation(client => client.CreateExplanationResultWithHttpMessagesAsync(_explanationModel.Id.Value, _guidGenerator.NewGuid()))
                .WithDefaultFailureHandlers(this, errorMessageResxKey: "ApplicationAnUnexpectedErrorOccuredMessage",
                    errorMessageInternal: "Something went wrong creating explanation entry result")
                .OnNewDataAsync((ExplanationResult response) => _learnPathProgressFetcher.NukeExplanationIdsWithFinishedInfosCacheForAsync(_explanationModel.LessonId.Value, _explanationModel.InstrumentGroupId))
                .FetchAsync();
        }
    }
}
