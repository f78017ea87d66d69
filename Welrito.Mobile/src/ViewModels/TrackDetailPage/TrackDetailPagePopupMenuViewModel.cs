/*
 * Builds the popup menu for a track detail page once navigation parameters arrive. Initialize
 * takes the entry model passed as "CurrentEntryModel" and asks the favorites manager whether its
 * track is a favorite. It then builds one or two action items: a heart toggle for favorable
 * entries and a report item that is added in every case. Each item is tagged with one of the two
 * static identifiers, and the finished list is assigned to the inherited MenuItems in one step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Favorites;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base.PopupMenu;
using Xamarin.Forms;
using Welrito.Mobile.Resources;

namespace Welrito.Mobile.ViewModels.TrackDetailPage
{
    public class TrackDetailPagePopupMenuViewModel : PopupMenuViewModelBase
    {
        /// <summary>
        /// Set once in the constructor and queried in Initialize, with this view model passed as
        /// the second argument.
        /// </summary>
        private readonly IFavoritesManager _favoritesManager;

        /// <summary>
        /// Placed on the report item's Identifier, which is how that item is told apart from the
        /// favorites item.
        /// </summary>
        public static string PopupMenuActionReportAProblemIdentifier = "TrackDetailPagePopupMenuViewModelPopupMenuActionReportAProblemIdentifier";
        public static string PopupMenuActionAddToFavoritesIdentifier = "TrackDetailPagePopupMenuViewModelPopupMenuActionAddToFavoritesIdentifier";


        /// <summary>
        /// Passes a logger for this class to the base along with the shared services; only the
        /// favorites manager is kept here.
        /// </summary>
        public TrackDetailPagePopupMenuViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker, 
            IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory,
            IFavoritesManager favoritesManager,
            IMainThreadService mainThreadService,
            IEnvironmentProvider environmentProvider) : base(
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
            _favoritesManager = favoritesManager;
        }

        /// <summary>
        /// async void: the menu is filled after the favourite lookup finishes, and an exception
        /// from the lookup is not returned to the caller.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            // Both flags stay false unless the entry model is present and favorable, and in that
            // case the heart item is skipped.
            bool isFavorable = false;
            bool isEntryModelFavorite = false;

            // Without a "CurrentEntryModel" parameter, or when the entry is not favorable, only
            // the report item is shown.
            if (parameters.TryGetValue<ActivitiesEntryBaseModel>("CurrentEntryModel",
                out var entryModel))
            {
                if (entryModel.IsFavorable)
                {
                    // The favourite state is read only for favorable entries and sets both the
                    // heart style and the title.
                    isEntryModelFavorite = await _favoritesManager.IsSongFavoriteAsync(entryModel.GeneralTrack.Id, this);
                    // Set only after the lookup completes, so if IsSongFavoriteAsync throws, the
                    // method ends before any menu is assigned.
                    isFavorable = true;
                }
            }

            // Both titles are looked up up front, but only one is used, picked by
            // isEntryModelFavorite.
            var addToFavorites = Welrito.Mobile.Helper.ResxHelper.Localize("MainPagePopupAddToFavorites");
            var removeFromFavorites = Welrito.Mobile.Helper.ResxHelper.Localize("MainPagePopupRemoveToFavorites");

            // Font family names are resolved per platform: solid and regular serve the two heart
            // states, and light serves the report icon.
            string fontAwesomeRegular = Application.Current.Resources.GetPlatformFontName("FontAwesomeRegular");
            string fontAwesomeSolid = Application.Current.Resources.GetPlatformFontName("FontAwesomeSolid");
            string fontAwesomeLight = Application.Current.Resources.GetPlatformFontName("FontAwesomeLight");
            string heartGlyph = Application.Current.Resources.GetResource<string>("fa-heart");
            string reportGlyph =  Application.Current.Resources.GetResource<string>("fa-exclamation-circle");

            List<PopupMenuItem> menuItems = new List<PopupMenuItem>();

            // For example, a favorable entry already in favorites yields a solid heart titled with
            // the "remove" text, while one not in favorites yields a regular heart with the "add"
            // text.
            if (isFavorable)
            {
                menuItems.Add(new PopupMenuActionItem()
                {
                    ImageSource = new FontImageSource()
                    {
                        FontFamily = isEntryModelFavorite
                            ? fontAwesomeSolid
                            : fontAwesomeRegular,
                        Glyph = heartGlyph,
                        Size = 25,
                        Color = ColorLoader.ColorElectricViolet.FormsColor
                    },
                    Title = isEntryModelFavorite
                        ? removeFromFavorites
                        : addToFavorites,
                    Identifier = PopupMenuActionAddToFavoritesIdentifier
                });
            }

            // Added last in every case, so it is the only item when no heart is shown and the
            // second item otherwise.
            menuItems.Add(new PopupMenuActionItem()
            {
                ImageSource = new FontImageSource()
                {
                    FontFamily = fontAwesomeLight,
                    Glyph = reportGlyph,
                    Size = 25,
                    Color = ColorLoader.ColorElectricViolet.FormsColor,
                },
                Title = Welrito.Mobile.Helper.ResxHelper.Localize("ApplicationPopupReportProblem"),
                Identifier = PopupMenuActionReportAProblemIdentifier
            });

            // Assigned once, after all items are built, so the bound menu gets a single complete
            // collection.
            MenuItems = new ObservableCollection<PopupMenuItem>(menuItems);
        }

    }
}
