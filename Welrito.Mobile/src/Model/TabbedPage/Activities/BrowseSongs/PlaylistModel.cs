/*
 * Bindable display data for one playlist, built from plain strings or from a web ClientPlaylist;
 * the properties have private setters and are set only in the constructors. When no feature image
 * is given, the regular image is reused for it.
 */
using System;
using Prism.Mvvm;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    /// <summary>
    /// Decoration for a playlist.
    /// </summary>
    public class PlaylistModel : BindableBase
    {
        private string _featureImageSource;

        /// <summary>
        /// url or resource path.
        /// </summary>
        public string FeatureImageSource
        {
            get => _featureImageSource;
            private set => SetProperty(ref _featureImageSource, value);
        }

        private string _imageSource;

        public string ImageSource
        {
            get => _imageSource;
            private set => SetProperty(ref _imageSource, value);
        }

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

        /// <summary>
        /// minimal constructor.
        /// </summary>
        public PlaylistModel(string internalName, string title, string imageSource, string featureImageSource)
        {
            InternalName = internalName;
            Title = title;
            ImageSource = imageSource;
            // Example: a null or empty featureImageSource gives FeatureImageSource equal to
            // imageSource; ImageSource is assigned first, so the fallback reads the new value.
            FeatureImageSource = string.IsNullOrEmpty(featureImageSource) ? ImageSource : featureImageSource;
        }

        /// <summary>
        /// Used from Web.
        /// </summary>
        public PlaylistModel(ClientPlaylist playlistFromWeb)
            : this(playlistFromWeb?.InternalName, playlistFromWeb?.LocalizedName, playlistFromWeb?.ImageUrl, playlistFromWeb?.FeatureImageUrl)
        {
            // The ?. accesses in the chained call let it run on null, so this check is what
            // throws, after all four properties have been set to null.
            if (playlistFromWeb == null)
            {
                throw new ArgumentNullException(nameof(playlistFromWeb));
            }
        }
    }
}
