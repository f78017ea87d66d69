/*
 * Steps a user through the entries of one explanation and, on leaving, records the explanation as
 * finished on the server before navigating back. Initialize copies the model's entries into
 * ExplanationEntries, which the page indexes with CurrentPosition. Forward, back and exit move
 * that position, and moving past either end leaves the page. Every exit goes through
 * GoBackExplanationResultAwareAsync, which posts the result and, only on success, hands the
 * completed explanation back to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common.GuidGenerator;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.WebRequestManagement.Impl;
using Welrito.Common;
using Welrito.Mobile.Helper;

namespace Welrito.Mobile.ViewModels.LearnPath
{
  public class ExplanationDetailPageViewModel : PrismNextPageAwareViewModelBase, IInitialize, IFreeTrialCancellationOfferAware
  {
    public const string ExplanationModelNavParamKey = "ExplanationModelNavParamKey";

    private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
    private readonly IWebRequestManager _webRequestManager;
    private readonly IGuidGenerator _guidGenerator;
    private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
    /// <summary>
    /// Set only in Initialize; it stays null if the navigation parameters lacked the model, which
    /// CreateExplanationResultAsync checks before posting.
    /// </summary>
    protected ExplanationModel ExplanationModel { get; private set; }

    private ObservableCollection<ExplanationEntryModel> _explanationEntries;
    public ObservableCollection<ExplanationEntryModel> ExplanationEntries
    {
      get => _explanationEntries;
      set => SetProperty(ref _explanationEntries, value);
    }

    private int _currentPosition;
    public int CurrentPosition
    {
      get => _currentPosition;
      set => SetProperty(ref _currentPosition, value);
    }

    private ICommand _nextCommand;
    public ICommand NextCommand =>
      _nextCommand ??
      (_nextCommand = new BusinessAwareDelegateCommand (this, GetCommandName(nameof(NextCommand)), () =>
      {
        // Guards against a page opened without a model, where Initialize never filled the entries.
        if (ExplanationEntries == null)
        {
          return;
        }

        // With 3 entries at position 1, 2 < 3 so it moves to 2; at position 2, 3 < 3 fails and the
        // explanation is finished instead.
        if (CurrentPosition + 1 < ExplanationEntries.Count)
        {
          ++CurrentPosition;
        }
        else
        {
          ExplanationFinishedCommand.Execute(null);
        }
      }));

    private ICommand _exitCommand;
    /// <summary>
    /// Exit uses the same back logic, so it steps back one entry unless already at the first one.
    /// </summary>
    public ICommand OnExitCommand =>

      _exitCommand ??
      (_exitCommand = new BusinessAwareDelegateCommand (this, GetCommandName(nameof(OnExitCommand)), () => DefaultGoBackAsync()));

    protected async Task<bool> CreateExplanationResultAsync()
    {
      // Without a model there is no id to post, so the failure is logged and false is returned,
      // and callers navigate back without the completion parameter.
      if (ExplanationModel == null)
      {
        Logger.Fatal(new ExplanationModelInvalidException("Could not create explanation result. _explanationModel is invalid"), "Could not create explanation result. _explanationModel is invalid");
        return false;
      }

      var explanationId = ExplanationModel.Id;
      var lessonId = ExplanationModel.LessonId;
      // Tracking happens before the request, so the event is sent whatever the request's outcome.
      Track(new Dictionary<string, object>{
        {"ExplanationId", explanationId}, 
        {"LessonId", lessonId}
      });
      // The client call's result is not used; after it completes the lambda builds its own
      // BoolHolder(true) response with status 200, and IsSuccess of the fetch becomes the return
      // value.
      return (await _webRequestManager.FetchUncachedWithoutCancellation<BoolHolder>(
        async (client) =>
        {
          await client.CreateExplanationResultAsync(explanationId, _guidGenerator.NewGuid());
          return new CustomAzureResponse<BoolHolder>(new BoolHolder(true), "custom", 200);
        })
        .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong creating explanation entry result")
        .OnNewDataAsync(async _ =>
        {
          // Clears the cached finished-explanation list, the lesson progress and the path progress
          // so later reads fetch fresh data from the server.
          await _learnPathProgressFetcher.NukeExplanationIdsWithFinishedInfosCacheForAsync(lessonId, ExplanationModel.InstrumentGroupId);
        })
        .FetchAsync()).IsSuccess();
    }

    /// <summary>
    /// Finishing and skipping both post the result and go back; neither sets the back flag.
    /// </summary>
    public ICommand ExplanationFinishedCommand =>
      _explanationFinishedCommand ??
      (_explanationFinishedCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ExplanationFinishedCommand)), () => GoBackExplanationResultAwareAsync(isFromBackCommand: false)));

    private ICommand _explanationFinishedCommand;

    public ICommand SkipCommand =>
      _skipCommand ??
      (_skipCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SkipCommand)), () => GoBackExplanationResultAwareAsync(isFromBackCommand: false)));

    private ICommand _skipCommand;

    public ExplanationDetailPageViewModel(
      INavigationService navigationService,
      IPageDialogService pageDialogService,
      IDeviceService deviceService,
      IBehaviorTracker behaviorTracker,
      IAuthManager authManager,
      ILearnPathProgressFetcher learnPathProgressFetcher,
      IWebRequestManager webRequestManager,
      IMobileStorageFactory mobileStorageFactory,
      IGuidGenerator guidGenerator,
      IMainThreadService mainThreadService,
      IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager,
      IEnvironmentProvider environmentProvider)
      : base(
        navigationService,
        pageDialogService,
        deviceService,
        behaviorTracker,
        authManager,
        mobileStorageFactory,
        mainThreadService,
        NLog.LogManager.GetCurrentClassLogger(), 
        environmentProvider)
    {
      _learnPathProgressFetcher = learnPathProgressFetcher;
      _webRequestManager = webRequestManager;
      _guidGenerator = guidGenerator;
      _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;
    }

    public void Initialize(INavigationParameters parameters)
    {
      if (parameters.TryGetValue(ExplanationModelNavParamKey, out ExplanationModel model))
      {
        ExplanationModel = model;
        UpdateExplanationData(ExplanationModel);
      }
    }

    /// <summary>
    /// Derived classes may override this; the base copies the model's entries into a new observable
    /// collection and leaves CurrentPosition unchanged.
    /// </summary>
    protected virtual void UpdateExplanationData(ExplanationModel explanationModel)
    {
      ExplanationEntries = new ObservableCollection<ExplanationEntryModel>(explanationModel.ExplanationEntryModels);
    }

    protected override Task DefaultGoBackAsync()
    {
      // At position 0 there is no earlier entry, so the page is left with the back flag set;
      // otherwise it steps back one entry and stays.
      if (CurrentPosition - 1 < 0)
      {
        return GoBackExplanationResultAwareAsync(isFromBackCommand: true);
      }

      --CurrentPosition;
      return Task.CompletedTask;
    }

    protected virtual async Task GoBackExplanationResultAwareAsync(bool isFromBackCommand)
    {
      var parameters = new NavigationParameters();
      // The completion parameter is added only when the server call succeeded, so the previous
      // page receives it only for a recorded result.
      if (await CreateExplanationResultAsync()
        .ConfigureAwait(false))
      {
        parameters.Add("CurrentCompletedLessonEntryNavParamKey", new CurrentCompletedLessonEntryNavParam(ExplanationModel));
      }

      if (isFromBackCommand)
      {
        // Tells the previous page the user left with back rather than by finishing or skipping.
        parameters.Add("LessonEntryGoBackNavParamKey", true);
      }

      await GoBackAsync(parameters).ConfigureAwait(false);
    }

    public Task OnFreeTrialCancellationCheckTriggeredAsync()
    {
      // Passes this view model to the manager, which decides whether to show the offer.
      return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
    }
  }
}
