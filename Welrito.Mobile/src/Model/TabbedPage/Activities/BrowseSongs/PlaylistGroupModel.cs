/*
 * Builds a bindable playlist group from a web ClientPlaylistGroup, copying its Id, localized name
 * and internal name and wrapping each of its playlists in a PlaylistModel. A null group is
 * rejected with ArgumentNullException before any property is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// Container object for a PlaylistGroup.
    /// </summary>
    public class PlaylistGroupModel : BindableBase
    {
        /// <summary>
        /// Id of group.
        /// </summary>
        private Guid _id;

        /// <summary>
        /// Display-Title for the group.
        /// </summary>
        private string _title;

        /// <summary>
        /// Internal name.
        /// </summary>
        private string _internalName;

        /// <summary>
        /// Playlists of the group.
        /// </summary>
        private ObservableCollection<PlaylistModel> _playlists;

        public Guid Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string InternalName
        {
            get => _internalName;
            set => SetProperty(ref _internalName, value);
        }

        public ObservableCollection<PlaylistModel> Playlists
        {
            get => _playlists;
            set => SetProperty(ref _playlists, value);
        }

        /// <summary>
        /// Main constructor.
        /// </summary>
        public PlaylistGroupModel(ClientPlaylistGroup playlistGroupFromWeb)
        {
            if (playlistGroupFromWeb == null)
            {
                throw new ArgumentNullException(nameof(playlistGroupFromWeb));
            }

            Id = playlistGroupFromWeb.Id;
            // The display title takes the localized name; the internal name is kept apart in
            // InternalName.
            Title = playlistGroupFromWeb.LocalizedName;
            InternalName = playlistGroupFromWeb.InternalName;
            var playlists = playlistGroupFromWeb.Playlists;
            // The group's Playlists must not be null, since Select throws ArgumentNullException on
            // a null source; an empty list gives an empty collection. Each element goes through
            // PlaylistModel's web constructor, which throws on a null entry.
            Playlists = new ObservableCollection<PlaylistModel>(playlists.Select(playlistFromWeb => new PlaylistModel(playlistFromWeb)));
        }
    }
}
