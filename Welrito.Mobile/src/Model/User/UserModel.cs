/*
 * Holds a user's picture and nickname as bindable properties that notify bound views through
 * Prism's SetProperty, while the two ids are fixed once constructed; the second constructor maps a
 * server user record onto the first.
 */
using System;
using Prism.Mvvm;

namespace Welrito.Mobile.Model.User
{
    /// <summary>
    /// A user as the lists and profile pages show it: picture, nickname and ids.
    /// </summary>
    public class UserModel : BindableBase
    {
        private string _imagePath;
        private string _username;

        public Guid Id { get; }

        public string IdentityIdentifier { get; }

        public string ImagePath
        {
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        /// <summary>
        /// Compares against the signed-in user in App.User on every read, so it is false while
        /// nobody is signed in and raises no change notification when that user changes.
        /// </summary>
        public bool IsCurrentUser => App.User != null && App.User.Id == Id;

        public UserModel(string imagePath, string username, Guid id, string identityIdentifier)
        {
            _imagePath = imagePath;
            _username = username;
            Id = id;
            IdentityIdentifier = identityIdentifier;
        }

        public UserModel(RestClient.Proxy.Models.User userFromWeb)
            : this(userFromWeb.Picture, userFromWeb.Nickname, userFromWeb.Id, userFromWeb.IdentityIdentifier)
        {
        }
    }
}
