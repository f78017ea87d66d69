/*
 * Supplies the songs for a playlist detail page from a SongWithCategory passed in navigation. It
 * sets the page title from the playlist, and the base class then stores the songs and lays them
 * out in a grid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs.Details
{
    public class PlaylistDetailsPageViewModel : PlaylistDetailsViewModelBase
    {
        public const string PlaylistNavigationParam = "PlaylistNavigationParam";

        public PlaylistDetailsPageViewModel(
            INavigationService navigationService,
            Prism.Services.IPageDialogService pageDialogService,
            Prism.Services.IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {

        }

        protected override Task<IReadOnlyList<SongGroupModel>> SafeInitializeAsync(INavigationParameters navigationParameters)
        {
            // Without the playlist parameter the page logs, reports an error that goes back once
            // dismissed, and returns an empty list. The base class therefore stores a non-null,
            // empty AllSongs.
            if (!navigationParameters.TryGetValue(PlaylistNavigationParam, out SongWithCategory selectedSong))
            {
                Logger.Fatal("can't get playlist. should not happen");
                HandleError("ApplicationAnUnexpectedErrorOccuredMessage", "can't get playlist. should not happen",
                    () => DefaultGoBackAsync());
                return Task.FromResult((IReadOnlyList<SongGroupModel>)new List<SongGroupModel>());
            }
            Title = selectedSong.Title;

            // Songs are sorted by LocalizedName into a new list, so the grid order is alphabetical
            // in the current language, whatever the playlist order.
            return Task.FromResult((IReadOnlyList<SongGroupModel>)selectedSong.AllSongs.OrderBy(x => x.LocalizedName).ToList());
        }
    }
}
