/*
 * Base for playlist detail pages. InitializeAsync asks the subclass for the song list through
 * SafeInitializeAsync and keeps it in AllSongs. CalculateSongs then turns that list into grid
 * cells for a given column count, so it gives an empty result (null Songs) until initialization
 * has succeeded. OpenSongDetailCommand opens the song detail sheet for a tapped song.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;

namespace Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs.Details
{
    public abstract class PlaylistDetailsViewModelBase : PrismNextPageAwareViewModelBase, IInitializeAsync
    {
        /// <summary>
        /// Null until SafeInitializeAsync succeeds. It stays null if that call throws.
        /// </summary>
        protected IReadOnlyList<SongGroupModel> AllSongs;

        private IReadOnlyList<GridSongGroupModel> _songs;
        private ICommand _resetSongsCommand;
        private ICommand _openSongDetailCommand;

        protected abstract Task<IReadOnlyList<SongGroupModel>> SafeInitializeAsync(
            INavigationParameters navigationParameters);

        /// <summary>
        /// Reports 0 while AllSongs is null.
        /// </summary>
        public int TotalSongs => AllSongs?.Count ?? 0;

        public IReadOnlyList<GridSongGroupModel> Songs
        {
            get => _songs;
            private set => SetProperty(ref _songs, value);
        }

        public ICommand ResetSongsCommand
        {
            get => _resetSongsCommand;
            set => SetProperty(ref _resetSongsCommand, value);
        }

        /// <summary>
        /// Passes the tapped song to "SongDetailSheet" under the "SelectedSongNavigationParam" key.
        /// </summary>
        public ICommand OpenSongDetailCommand => _openSongDetailCommand ?? (_openSongDetailCommand =
            new BusinessAwareDelegateCommand<SongGroupModel>(this, GetCommandName(nameof(OpenSongDetailCommand)),
                song => NavigateAsync("SongDetailSheet",
                    new NavigationParameters { { "SelectedSongNavigationParam", song } }, null, true)));

        protected PlaylistDetailsViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService,
            IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager,
            IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager,
                mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            try
            {
                // Exceptions from the subclass are logged and not rethrown, so navigation
                // continues with AllSongs unchanged.
                var allSongs = await SafeInitializeAsync(parameters).ConfigureAwait(false);
                AllSongs = allSongs;
            }
            catch (Exception e)
            {
                Logger.Error(e, "failed when initalizing");
            }
        }

        /// <summary>
        /// Calculates the songs that should be displayed in the grid view of this page
        /// </summary>
        /// <param name="columnSpan">total amount of columns, the grid view has a span of</param>
        public void CalculateSongs(int columnSpan)
        {
            // Without songs, the grid is cleared rather than left showing an older layout.
            if (AllSongs == null)
            {
                Songs = null;
                return;
            }

            var allSongs = new List<GridSongGroupModel>();
            var rowSpan = 0;
            var columnSpanIndex = 0;
            // Songs fill each row left to right before moving down. For example, with columnSpan
            // 3, seven songs get (column, row) (0,0), (1,0), (2,0), (0,1), (1,1), (2,1), (0,2). A
            // columnSpan of 1 or less puts every song in column 0 on its own row.
            foreach (var song in AllSongs)
            {
                allSongs.Add(new GridSongGroupModel(song, columnSpanIndex, rowSpan));

                if (++columnSpanIndex >= columnSpan)
                {
                    columnSpanIndex = 0;
                    rowSpan++;
                }
            }

            // The finished list is assigned in one step, so the view receives a single property
            // change rather than one per song.
            Songs = allSongs;
        }
    }
}
