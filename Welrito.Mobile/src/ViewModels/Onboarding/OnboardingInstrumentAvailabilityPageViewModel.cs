/*
 * Asks the user whether they own the instrument currently chosen in onboarding, and shows a title,
 * name and image for that instrument. The constructor reads the cached current instrument once and
 * derives all three display values from it. Both commands run the same step with a different flag.
 * That step records the answer as a behavior-tracking user property and on the injected
 * promising-user data collector, then opens the hint page. Initialize starts preloading onboarding
 * songs ahead of the later pages.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Helper.OnBoardingHelpers;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels._Helper.OnBoardingSongsFetcher;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingInstrumentAvailabilityPageViewModel : PrismViewModelBase, IInitialize
    {
        private readonly IPromisingUserDataCollector    _promisingUserDataCollector;
        private readonly IOnboardingSongsFetcher _onboardingSongsFetcher;
        private          ICommand               _haveInstrumentCommand;
        private          ICommand               _dontHaveInstrumentCommand;

        public OnboardingInstrumentAvailabilityPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
                                                             IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
                                                             IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
                                                             ICurrentInstrumentHelper currentInstrumentHelper, IPromisingUserDataCollector promisingUserDataCollector,
                                                             IOnboardingSongsFetcher onboardingSongsFetcher, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                   mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _promisingUserDataCollector = promisingUserDataCollector;
            _onboardingSongsFetcher     = onboardingSongsFetcher;

            // Assumes a cached instrument exists; a null result would throw on the next line while
            // the view model is being constructed.
            InstrumentModel instrumentModel = currentInstrumentHelper.GetCurrentCachedInstrument();
            // Lower-cases the group internal name to form the image file, e.g. a group of Trumpet
            // gives trumpet.png.
            InstrumentImage = $"{instrumentModel.InstrumentGroupInternalName.ToLowerInvariant()}.png";
            // Falls back to the internal name only when Name is null, not when it is empty.
            InstrumentName  = instrumentModel.Name ?? instrumentModel.InternalName;

            Title = GetPageTitle(instrumentModel);
        }

        public string InstrumentName { get; }

        public string InstrumentImage { get; }

        /// <summary>
        /// Created lazily on first access and then reused; GetCommandName derives the command's
        /// name from the property name.
        /// </summary>
        public ICommand HaveInstrumentCommand => _haveInstrumentCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(HaveInstrumentCommand)),
                                                                                                             () => NavigateToNextPageAsync(true));

        /// <summary>
        /// Same pattern with false, so the two buttons differ only in the flag they pass to
        /// NavigateToNextPageAsync.
        /// </summary>
        public ICommand DontHaveInstrumentCommand => _dontHaveInstrumentCommand ??= new BusinessAwareDelegateCommand(this, GetCommandName(nameof(DontHaveInstrumentCommand)),
                                                                                                                     () => NavigateToNextPageAsync(false));

        public void Initialize(INavigationParameters parameters)
        {
            // preload for later
            _onboardingSongsFetcher.Preload();
        }

        private Task NavigateToNextPageAsync(bool hasInstrument)
        {
            // The tracked value is a readable label rather than the bool, so true becomes
            // HasInstrument and false becomes HasNoInstrument.
            BehaviorTracker.SetUserProperty("HasInstrument", hasInstrument ? "HasInstrument" : "HasNoInstrument");

            // Stored on an injected collector, so the answer outlives this page once the user
            // navigates away.
            _promisingUserDataCollector.HasInstrument = hasInstrument;

            return this.NavigateAsync("OnboardingHintPage");
        }

        /// <summary>
        /// Maps the instrument group to a localized page title; the group names are matched exactly
        /// and case-sensitively.
        /// </summary>
        private string GetPageTitle(InstrumentModel instrumentModel)
        {
            switch (instrumentModel.InstrumentGroupInternalName)
            {
                case "Trumpet":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleTrumpet");
                case "Recorder":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleRecorder");
                case "Clarinet":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleClarinet");
                case "Euphonium":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleEuphonium");
                case "Flute":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleFlute");
                case "Horn":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleHorn");
                case "Saxophone":
                    // Saxophone is the only group split further. The internal name is lower-cased
                    // before comparing, so Alto Saxophone matches but Tenor Saxophone falls
                    // through to the general saxophone title.
                    if (instrumentModel.InternalName.ToLowerInvariant().Equals("alto saxophone"))
                    {
                        return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleAltoSaxophone");
                    }

                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleSaxophone");
                case "Trombone":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleTrombone");
                case "Tuba":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleTuba");
                case "Violin":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitleViolin");
                case "Piano":
                    return ResxHelper.Localize("OnboardingInstrumentAvailabilityPageTitlePiano");
                default:
                    // An unknown group is logged at fatal level but does not throw; the page then
                    // shows an empty title.
                    Logger.Fatal("unknown instrument group {0}", instrumentModel.InstrumentGroupInternalName);
                    return string.Empty;
            }
        }
    }
}
