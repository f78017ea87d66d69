/*
 * Builds the play screen's popup menu as three groups of sub-items, each group wrapped in one
 * PopupMenuItem and stored in MenuItems. Initialize first reads the icon color, icon size, font
 * families and glyphs from application resources. It then fills the groups depending on whether
 * the navigation parameters carry a settings model. Navigation items pass the incoming parameters
 * object on to their target page unchanged. Action items instead carry one of this class's
 * identifier constants. Rounded-corner flags are set so that each group's first entry has a
 * rounded top and its last entry has a rounded bottom.
 */
using System;
using System.Collections.Generic;
using NLog;
using Prism.Common;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.SharedDomain;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base.PopupMenu;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.MainPage
{
    /// <summary>
    /// Play-screen popup menu built as three rounded groups: settings, instrument help, problem
    /// report.
    /// </summary>
    public class MainPagePopupMenuViewModel : PopupMenuViewModelBase
    {
        private readonly IFavoritesManager _favoritesManager;

        /// <summary>
        /// Initialize sets the report-a-problem and help identifiers on action items; it does not
        /// assign the add-to-favorites identifier to any item.
        /// </summary>
        public const string PopupMenuActionReportAProblemIdentifier = "MainPagePopupMenuViewModelPopupMenuActionReportAProblemIdentifier";
        public const string PopupMenuActionAddToFavoritesIdentifier = "MainPagePopupMenuViewModelPopupMenuActionAddToFavoritesIdentifier";
        public const string PopupMenuActionHelpIdentifier = "MainPagePopupMenuViewModelPopupMenuActionHelpIdentifier";

        /// <summary>
        /// Every service goes to the base class along with a logger for this class; the favorites
        /// manager is the only dependency kept in a field here.
        /// </summary>
        public MainPagePopupMenuViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
            IFavoritesManager favoritesManager, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider) : 
                  base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _favoritesManager = favoritesManager;
        }
        
        /// <summary>
        /// Async void because it overrides a base hook; nothing is awaited, so the menu is built
        /// synchronously.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            // This single color is used for every icon in the menu.
            var menuEntryFavoriteColor = ColorLoader.ColorMartinique.FormsColor;
            // This resource size is used for the FontAwesome icons; the tuning-fork icon uses a
            // fixed size of 16 instead.
            var menuEntryFavoriteSize = Application.Current.Resources.GetValue<double>("SmallButtonFontSize");

            // The FontAwesome family name is resolved through GetPlatformFontName rather than used
            // as a plain resource string.
            var regularFontFamily =
                    Application.Current.Resources.GetPlatformFontName("FontAwesomeRegular");
            var gear = Application.Current.Resources.GetResource<string>("fa-cog");
            var mail = Application.Current.Resources.GetResource<string>("fa-envelope");
            var info = Application.Current.Resources.GetResource<string>("fa-info-circle");
            // The tuning-fork glyph is paired with its own font, read from the "taltatraFont"
            // resource, instead of the FontAwesome family.
            var tuningFork = Application.Current.Resources.GetResource<string>("taltatra-tuningfork");
            var taltatraFont = Application.Current.Resources.GetResource<string>("taltatraFont");

            // Each list becomes one group, in the order they are placed into MenuItems below.
            var item1SubItems = new List<PopupSubMenuItem>();
            var item2SubItems = new List<PopupSubMenuItem>();
            var item3SubItems = new List<PopupSubMenuItem>();

            // Settings and tuning entries need the settings model; without it only help and
            // problem report appear.
            if (parameters.TryGetValue("SettingsModel", out MainPageSettingsModel settingsModel) && settingsModel != null)
            {
                // Settings is the only entry in the first group, so it is rounded at both ends. It
                // forwards the same parameters object, so the target page receives the same
                // "SettingsModel" entry.
                item1SubItems.Add(new PopupSubMenuNavigationItem
                {
                    ImageSource = new FontImageSource { Glyph = gear, FontFamily = regularFontFamily, Size = menuEntryFavoriteSize, Color = menuEntryFavoriteColor },
                    NavigationTarget = "MainPageSettingsPage",
                    NavigationParameters = parameters,
                    Title = ResxHelper.Localize("MainPagePopupSettings"),
                    HasRoundedTop = true,
                    HasRoundedBottom = true
                });
               
                // Tuning is skipped for audio play-along sessions and for piano, compared
                // case-insensitively.
                if (settingsModel.WelritoSessionInfo.PlayType != PlayType.AudioPlayAlong
                    && !settingsModel.CurrentInstrument.InstrumentGroupInternalName.Equals("piano", StringComparison.OrdinalIgnoreCase))
                {
                    // The target check is an exact, case-sensitive match on "Violin", unlike the
                    // piano check above; for example, "violin" leads to TuneCalibrationPage. Only
                    // the top is rounded because the help entry follows it in the same group.
                    item2SubItems.Add(new PopupSubMenuNavigationItem
                    {
                        ImageSource = new FontImageSource { Glyph = tuningFork, FontFamily = taltatraFont, Size = 16, Color = menuEntryFavoriteColor },
                        NavigationTarget = settingsModel.CurrentInstrument.InstrumentGroupInternalName == "Violin" ? "ViolinTunerPage" : "TuneCalibrationPage",
                        NavigationParameters = parameters,
                        Title = ResxHelper.Localize("MainPagePopupTuneInstrument"),
                        HasRoundedTop = true,
                        HasRoundedBottom = false
                    });
                }
            }

            // Help is always present, so the second group is never empty; when tuning is absent it
            // has only a rounded bottom.
            item2SubItems.Add(new PopupSubMenuActionItem
            {
                ImageSource = new FontImageSource { Glyph = info, FontFamily = regularFontFamily, Size = menuEntryFavoriteSize, Color = menuEntryFavoriteColor },
                Title = ResxHelper.Localize("MainPagePopupHowToPlay"),
                Identifier = PopupMenuActionHelpIdentifier,
                HasRoundedTop = false,
                HasRoundedBottom = true
            });
            // The report entry is added whatever the parameters hold and sits alone in the last
            // group, so it is rounded at both ends.
            item3SubItems.Add(new PopupSubMenuActionItem
            {
                ImageSource = new FontImageSource { Glyph = mail, FontFamily = regularFontFamily, Size = menuEntryFavoriteSize, Color = menuEntryFavoriteColor },
                Title = ResxHelper.Localize("ApplicationPopupReportProblem"),
                Identifier = PopupMenuActionReportAProblemIdentifier,
                HasRoundedTop = true,
                HasRoundedBottom = true
            });

            // Group order is fixed; the first group can be empty when no settings model was
            // passed.
            MenuItems = new List<Model.PopupMenuItem.PopupMenuItem>
            {
                new Model.PopupMenuItem.PopupMenuItem(item1SubItems),
                new Model.PopupMenuItem.PopupMenuItem(item2SubItems),
                new Model.PopupMenuItem.PopupMenuItem(item3SubItems)
            };
        }
    }
}
