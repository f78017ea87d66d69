/*
 * Runs the onboarding skill evaluation as a binary search over evaluation tracks fetched for the
 * current instrument, showing one track at a time as a parsed MusicXML score. A "can play" answer
 * moves the lower bound above the shown track, a "can not play" answer moves the upper bound below
 * it, and the middle of the remaining range is shown next. After a fixed number of answers, the
 * level of the last chosen track minus a handicap is saved and the finished page opens. Too few
 * tracks or an unparsable score save level 0 and go straight to the intro page.
 */
using System;
using System.Xml;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.WebRequestManagement.Api;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MusicXml.Lib;
using MusicXml.Lib.Domain;
using System.Windows.Input;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.BehaviorTracking;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using System.Collections.Generic;
using Prism.Events;
using System.Threading.Tasks;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class SkillLevelPageViewModel : PrismInstrumentRequiredBaseViewModel
    {
        /// <summary>
        /// With fewer entries than this, no search runs and level 0 is saved instead.
        /// </summary>
        private const int MinimumNumberOfSkillLevelEntries = 3;
        /// <summary>
        /// Subtracted from the chosen entry's level number, and results below zero are clamped to
        /// 0; for example, LevelEntryNumber 12 gives a saved level of 5.
        /// </summary>
        private const int LevelHandicap = 7;

        private readonly IWebRequestManager _webRequestManager;

        public SkillLevelPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IWebRequestManager webRequestManager,
            IAuthManager authManager,
            ICurrentInstrumentHelper currentInstrumentHelper)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, currentInstrumentHelper)
        {
            this._webRequestManager = webRequestManager;
        }

        public override async Task GoBackAsync()
        {
        }

        /// <summary>
        /// Search state: _leftIdx and _rightIdx bound the entries still in question, and
        /// _currentIdx is the one on screen, set to the middle of that range every time the bounds
        /// change.
        /// </summary>
        private int _currentIdx;
        private int _leftIdx;
        private int _rightIdx;

        private Score _scoreSheet;
        public Score ScoreSheet
        {
            get => _scoreSheet;
            set => SetProperty(ref _scoreSheet, value);
        }

        /// <summary>
        /// Counts the answers given; the search stops when it reaches MaxCycles.
        /// </summary>
        private int _currentCycle;
        public int CurrentCycle
        {
            get => _currentCycle;
            private set => SetProperty(ref _currentCycle, value);
        }

        /// <summary>
        /// Set to floor(log2(entry count)), so 8 entries allow 3 answers and 3 entries allow 1.
        /// </summary>
        private int _maxCycles;
        public int MaxCycles
        {
            get => _maxCycles;
            private set => SetProperty(ref _maxCycles, value);
        }

        #region commands
        private ICommand _canPlayCommand;

        public ICommand CanPlayCommand
        {
            get => _canPlayCommand
                   ?? (_canPlayCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), CanPlayAsync));
            set => SetProperty(ref _canPlayCommand, value);
        }
        /// <summary>
        /// Example with 8 entries, starting at index 3 of 0..7: "can play" gives left 4 and current
        /// 5; a second gives left 6 and current 6; a third gives left 7 and current 7, and since
        /// that is the third answer, index 7's level is saved.
        /// </summary>
        private async Task CanPlayAsync()
        {
            // move right
            _leftIdx = _currentIdx + 1;
            _currentIdx = _leftIdx + ((_rightIdx - _leftIdx) / 2);

            // increment cycle and test
            if (++CurrentCycle >= MaxCycles)
            {
                await SaveSkillLevelAsync(CalculateSkillLevel());
                await SkillLevelEvaluationFinishedAsync();
            }
            else
            {
                await UpdateScoreSheetAsync(_skillEvaluationEntries[_currentIdx].MusicXml);
            }
        }
        private ICommand _canNotPlayCommand;

        public ICommand CanNotPlayCommand
        {
            get => _canNotPlayCommand
                  ?? (_canNotPlayCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), CanNotPlayAsync));
            set => SetProperty(ref _canNotPlayCommand, value);
        }
        /// <summary>
        /// Mirror of CanPlayAsync, with the upper bound dropping below the shown entry. With 3
        /// entries (one answer allowed) starting at index 1, "can not play" gives right 0 and
        /// current 0, so the saved level is 0.
        /// </summary>
        private async Task CanNotPlayAsync()
        {
            // move left
            _rightIdx = _currentIdx - 1;
            _currentIdx = _leftIdx + ((_rightIdx - _leftIdx) / 2);

            // increment cycle and test
            if (++CurrentCycle >= MaxCycles)
            {
                await SaveSkillLevelAsync(CalculateSkillLevel());
                await SkillLevelEvaluationFinishedAsync();
            }
            else
            {
                await UpdateScoreSheetAsync(_skillEvaluationEntries[_currentIdx].MusicXml);
            }
        }
        #endregion

        private IList<SkillEvaluationEntry> _skillEvaluationEntries = new List<SkillEvaluationEntry>();

        /// <summary>
        /// The entries must be loaded before the count check and the index setup, because both
        /// depend on the list the fetch fills in.
        /// </summary>
        protected override async Task OnNavigatingToWithInstrumentInitialized(INavigationParameters parameters)
        {
            await LoadSkillEvaluationDataAsync();

            // _skillEvaluationEntries starts as an empty list, so if no data is delivered the
            // count is 0 and the fallback branch runs.
            int trackCount = _skillEvaluationEntries.Count;

            if(trackCount <MinimumNumberOfSkillLevelEntries)
            {
                Logger.Error("Too few skill evaluation entries, setting skill level to fallback: {0}.", 0);
                await SaveSkillLevelAsync(0);
                await SkillLevelEvaluationFinishedAsync(true);
            }
            else
            {
                MaxCycles = (int)Math.Log(trackCount, 2);

                _leftIdx = 0;
                _rightIdx = Math.Max(trackCount - 1, 0);
                _currentIdx = _leftIdx + ((_rightIdx - _leftIdx) / 2);

                // Shows the middle entry first; with 8 entries that is index 3.
                await UpdateScoreSheetAsync(_skillEvaluationEntries[_currentIdx].MusicXml);
            }
        }

        /// <summary>
        /// A failure while loading the XML or building the score is handled like too few entries:
        /// level 0 is saved and the finished page is skipped.
        /// </summary>
        private async Task UpdateScoreSheetAsync(string musicXml)
        {
            try
            {
                var doc = new XmlDocument();
                doc.LoadXml(musicXml);
                ScoreSheet = MusicXmlParser.GetScoreFromXmlDocument(doc);
            }
            catch(Exception ex)
            {
                Logger.Error(ex, "Error while updating score in skill evalution, setting skill level to fallback: {0}.", 0);
                await SaveSkillLevelAsync(0);
                await SkillLevelEvaluationFinishedAsync(true);
            }
        }

        /// <summary>
        /// skipCongratsPage is true only on the fallback paths, which go straight to the intro page
        /// with IsOnboarding = true. A completed search opens the finished page, which reads back
        /// the saved level.
        /// </summary>
        private async Task SkillLevelEvaluationFinishedAsync(bool skipCongratsPage = false)
        {
            if(skipCongratsPage)
            {
                 var p = new NavigationParameters();
                p.Add("IsOnboarding", true);
                await NavigationService.NavigateAsync("IntroPage", p);
            }
            else
            {
                await NavigationService.NavigateAsync("SkillLevelFinishedPage");
            }
        }

        /// <summary>
        /// Index 0 yields 0 whatever the entry's level number is, and a null LevelEntryNumber also
        /// yields 0. Otherwise the handicap is subtracted with a floor of 0.
        /// </summary>
        private int CalculateSkillLevel()
        {
            if(_currentIdx == 0)
            {
                return 0;
            }
            return _skillEvaluationEntries[_currentIdx].LevelEntryNumber!=null ? Math.Max(0,_skillEvaluationEntries[_currentIdx].LevelEntryNumber.Value - LevelHandicap) : 0;
        }

        private async Task SaveSkillLevelAsync(int level)
        {
            Logger.Info("Saving level according skill evaluation: {0}", level);
            // Stored through SkillLevelHelper, which the finished page uses to read the value
            // back.
            await SkillLevelHelper.SetSkillEvaluationResultAsync(level);
        }
        private async Task LoadSkillEvaluationDataAsync()
        {
            // Uses the cached public request path, keyed by this view model's name and the client
            // method name. The data handler replaces the whole list with the delivered entries,
            // and failures go to the default handlers with the given message key.
            await _webRequestManager
                .PublicFetchCached(async (IWelritoAppRestClient client) => await client.GetSkillEvaluationEntriesWithHttpMessagesAsync(this.CurrentInstrument.Id), "SkillLevelPageViewModel", nameof(IWelritoAppRestClient.GetSkillEvaluationEntriesWithHttpMessagesAsync))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong retrieving tracks for skill evaluation.")
                .OnNewDataSynchronous(skillEvaluationEntries =>
                {
                    _skillEvaluationEntries = skillEvaluationEntries;
                })
                .FetchAsync();
        }
    }
}
