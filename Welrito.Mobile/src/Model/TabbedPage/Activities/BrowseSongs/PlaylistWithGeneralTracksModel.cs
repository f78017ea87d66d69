/*
 * Bindable pairing of a playlist's title and internal name with its list of song entries. Title
 * and InternalName are fixed after construction, while Songs can be replaced and raises a change
 * notification.
 */
using System;
using System.Collections.Generic;
using Prism.Mvvm;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    public class PlaylistWithGeneralTracksModel : BindableBase
    {
        private string _title;

        public string Title
        {
            get => _title;
            private set => SetProperty(ref _title, value);
        }

        private string _internalName;

        public string InternalName
        {
            get => _internalName;
            private set => SetProperty(ref _internalName, value);
        }

        private List<GeneralTrackEntryModel> _songs;

        public List<GeneralTrackEntryModel> Songs
        {
            get => _songs;
            set => SetProperty(ref _songs, value);
        }

        public PlaylistWithGeneralTracksModel(List<GeneralTrackEntryModel> songs, string title, string internalName)
        {
            // A null song list is rejected; an empty list is accepted.
            if (songs == null)
            {
                throw new ArgumentNullException(nameof(songs));
            }

            Title = title;
            InternalName = internalName;
            Songs = songs;
        }
    }
}
