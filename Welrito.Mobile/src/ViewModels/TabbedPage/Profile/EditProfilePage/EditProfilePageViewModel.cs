/*
 * Edits the signed-in user's nickname and profile picture. The constructor copies App.User into a
 * UserModel and seeds Nickname and the preview image from it. ChangeProfilePictureCommand keeps a
 * picked bitmap in _newProfilePicture and shows it. SaveCommand then checks the nickname length,
 * saves the nickname, uploads the picture and navigates back only when all three succeed. Each
 * save step returns true without any request when nothing changed, and the server results are
 * carried out of request callbacks through TaskCompletionSource objects.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading.Forms;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.Permission.PhotosManager;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using Microsoft.WindowsAzure.Storage.Blob;
using SkiaSharp;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile.EditProfilePage
{
    public class EditProfilePageViewModel : PrismViewModelBase
    {
        private readonly IPhotosManager _photosManager;
        private readonly IWebRequestManager _webRequestManager;
        /// <summary>
        /// Read-only copy made from App.User at construction. SaveNicknameAsync compares against
        /// its Username and uses its Id, and the field is not reassigned when a successful update
        /// replaces App.User.
        /// </summary>
        private readonly UserModel _currentUserModel;

        /// <summary>
        /// A null value means no new picture was picked, which makes SaveProfileImageAsync succeed
        /// without uploading anything.
        /// </summary>
        private SKBitmapWithInfo _newProfilePicture;
        private string _nickname;
        private string _errorText;
        private bool _showError;
        private ImageSource _profilePictureImageSource;
        private ICommand _changeProfilePictureCommand;
        private ICommand _saveCommand;

        public string Nickname
        {
            get => _nickname;
            set
            {
                SetProperty(ref _nickname, value);
                // Any edit hides the error, even if SetProperty saw no change, but the old
                // ErrorText stays stored.
                ShowError = false;
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                SetProperty(ref _errorText, value);
                // Only a non-empty message switches the error on. Setting null or an empty string
                // leaves ShowError as it was.
                if (!String.IsNullOrEmpty(value))
                {
                    ShowError = true;
                }
            }
        }

        public bool ShowError
        {
            get => _showError;
            set => SetProperty(ref _showError, value);
        }

        public ImageSource ProfilePictureImageSource
        {
            get => _profilePictureImageSource;
            set => SetProperty(ref _profilePictureImageSource, value);
        }

        /// <summary>
        /// Created on first access and cached in the field, so bindings always get the same command
        /// instance.
        /// </summary>
        public ICommand ChangeProfilePictureCommand => _changeProfilePictureCommand ?? (_changeProfilePictureCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ChangeProfilePictureCommand)), async () =>
        {
            try
            {
                // A cancelled or failed pick returns null, which keeps the earlier pick and preview.
                var pickedPicture = await _photosManager.PickPhotoAsync();
                if (pickedPicture != null)
                {
                    _newProfilePicture = pickedPicture;
                }
            }
            catch (ArgumentNullException e)
            {
                Logger.Error(e, "EditProfilePageViewModel.ChangeProfilePictureCommand");
            }

            // This also runs after a caught ArgumentNullException, so the preview falls back to
            // the earlier pick, if there was one.
            if (_newProfilePicture != null)
            {
                ProfilePictureImageSource = _newProfilePicture.ImageSource;
            }
        }));

        /// <summary>
        /// The steps stop at the first failure. If the nickname is saved but the picture upload
        /// fails, the nickname change is already persisted and the page stays open.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SaveCommand)), async () =>
        {
            if (CheckNicknameClientSide())
            {
                bool saveNicknameSucceeded = await SaveNicknameAsync();

                if (saveNicknameSucceeded)
                {
                    bool saveProfileImageSucceeded = await SaveProfileImageAsync();

                    if (saveProfileImageSucceeded)
                    {
                        await GoBackAsync();
                    }
                }
            }
        }));

        /// <summary>
        /// Two-phase upload: the server returns a write URI and a read URI, the encoded bitmap goes
        /// to blob storage through the write URI, and then the read URI is sent to the server,
        /// which returns the updated user.
        /// </summary>
        private async Task<bool> SaveProfileImageAsync()
        {
            if (_newProfilePicture == null)
            {
                return true;
            }

            // The upload result is reported through this completion source, while the value
            // returned by FetchAsync below only reflects the prepare request.
            var updatingSucceededTaskCompletionSource = new TaskCompletionSource<bool>();

            bool preparingSucceeded = await _webRequestManager.FetchUncached(this, (client, cancellationToken) => client.PrepareUserPictureUpdateWithHttpMessagesAsync(cancellationToken: cancellationToken))
                .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting instruments")
                .OnNewDataSynchronous(async pictureUrls =>
                {
                    bool updatePictureUrlSucceeded = false;
                    try
                    {
                        // https://docs.microsoft.com/en-us/azure/storage/blobs/storage-quickstart-blobs-dotnet
                        var blob = new CloudBlockBlob(new Uri(pictureUrls.PictureWriteUri));

                        string contentType = GetContentType(_newProfilePicture);
                        // An unsupported format gives null, so no ContentType is set and the
                        // upload still goes ahead.
                        if (contentType != null)
                        {
                            blob.Properties.ContentType = contentType;
                        }
                        
                        var scaledImage = SKImage.FromBitmap(_newProfilePicture.Bitmap);
                        // The bitmap is re-encoded in the format it was picked in, so the bytes
                        // match the content type set above. The quality argument is int.MaxValue.
                        SKData encoded = scaledImage.Encode(_newProfilePicture.EncodedFormat, int.MaxValue);

                        using (Stream stream = encoded.AsStream())
                        {
                            await blob.UploadFromStreamAsync(stream);
                        }

                        updatePictureUrlSucceeded = await _webRequestManager.FetchUncached(this, (client, cancellationToken) => client.UpdateUserPictureUrlWithHttpMessagesAsync(pictureUrls.PictureReadUri, cancellationToken: cancellationToken))
                            .WithDefaultFailureHandlers(this, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong updating profile picture")
                            .OnNewDataSynchronous(user =>
                            {
                                App.User = user;
                                // This clears every FFImageLoading cache entry for the new picture
                                // URL, so image views load it again instead of showing a cached
                                // copy.
                                CachedImage.InvalidateCache(App.User.Picture, FFImageLoading.Cache.CacheType.All, true);
                            })
                            .FetchAsync();

                    }
                    catch (Exception ex)
                    {
                        // Catches failures from URI parsing, encoding, the blob upload and the
                        // update request. In each of these cases updatePictureUrlSucceeded stays
                        // false unless the update had already finished.
                        HandleError(ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), $"uploading profile picture url to blob storage failed", ex);
                    }
                    finally
                    {
                        // Set in finally so that every path through the callback completes the
                        // task the method awaits at the end.
                        updatingSucceededTaskCompletionSource.TrySetResult(updatePictureUrlSucceeded);
                    }
                }).FetchAsync();

            // The completion source is only completed from inside the callback, so a failed
            // prepare request returns here instead of awaiting it.
            if (!preparingSucceeded)
            {
                return false;
            }

            return await updatingSucceededTaskCompletionSource.Task;
        }

        /// <summary>
        /// Maps the picked SkiaSharp format to a MIME type; for example, Png gives "image/png". Any
        /// other format, such as Webp, is logged as an error and gives null.
        /// </summary>
        private string GetContentType(SKBitmapWithInfo newProfilePicture)
        {
            switch (newProfilePicture.EncodedFormat)
            {
                case SKEncodedImageFormat.Bmp:
                    return "image/bmp";
                case SKEncodedImageFormat.Gif:
                    return "image/gif";
                case SKEncodedImageFormat.Ico:
                    return "image/x-icon";
                case SKEncodedImageFormat.Jpeg:
                    return "image/jpeg";
                case SKEncodedImageFormat.Png:
                    return "image/png";
                case SKEncodedImageFormat.Wbmp:
                    return "image/vnd.wap.wbmp";
                default:
                    string message = $"ContentType ({newProfilePicture.EncodedFormat}) for profile picture upload not supported";
                    Logger.Error(new MessageOnlyException(message), message);
                    return null;
            }
        }


        public EditProfilePageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker,
            IAuthManager authManager,
            IPhotosManager photosManager,
            IWebRequestManager webRequestManager,
            IMobileStorageFactory mobileStorageFactory) : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory)
        {
            _photosManager = photosManager;
            _webRequestManager = webRequestManager;
            _currentUserModel = new UserModel(App.User);

            Nickname = _currentUserModel.Username;
            ProfilePictureImageSource = _currentUserModel.ImagePath;
        }

        private bool CheckNicknameClientSide()
        {
            // Valid lengths are 5 to 50 inclusive, counted in UTF-16 code units. For example,
            // "abcd" (4) fails the minimum check and "abcde" (5) passes.
            if (Nickname.Length > 50)
            {
                ErrorText = ResxHelper.Localize("NicknameDialogMaximumChars", 50);
                return false;
            }

            if (Nickname.Length < 5)
            {
                ErrorText = ResxHelper.Localize("NicknameDialogMinimumChars", 5);
                return false;
            }

            return true;
        }

        private async Task<bool> SaveNicknameAsync()
        {
            // No nickname save needed, nickname not updated
            if (_currentUserModel.Username == Nickname)
            {
                return true;
            }

            // Carries the outcome out of the OnNewDataAsync callback: false when the name is
            // already taken, otherwise the result of the update request.
            var savedNicknameTcs = new TaskCompletionSource<bool>();

            bool isUserNicknamePresentSucceeded = await _webRequestManager
                .FetchUncached(this, (client, cancellationToken) => client.IsUserNicknamePresentWithHttpMessagesAsync(Nickname, cancellationToken: cancellationToken))
                .WithDefaultFailureHandlers(this, ResxHelper.Localize("NicknameDialogUpdateFailed"), $"Something went wrong when checking if the nickname \"{Nickname}\" is already present")
                .OnNewDataAsync(async present =>
                {
                    // When the nickname is taken, a localized error is shown and failure is
                    // reported without calling the update endpoint.
                    if (present.Value)
                    {
                        ErrorText = ResxHelper.Localize("NicknameDialogNicknameInUse", Nickname);
                        savedNicknameTcs.TrySetResult(false);
                        return;
                    }

                    bool updateUserNicknameSucceeded = await _webRequestManager.FetchUncached(this,
                            (client, cancellationToken) => client.UpdateUserNicknameWithHttpMessagesAsync(new StringHolder() { Value = Nickname }, userId: _currentUserModel.Id, cancellationToken: cancellationToken))
                        .WithDefaultFailureHandlers(this, ResxHelper.Localize("NicknameDialogUpdateFailed"), $"Something went wrong when persisting the new nickname \"{Nickname}\"")
                        .OnNewDataSynchronous(u => App.User = u)
                        .FetchAsync();
                        
                    savedNicknameTcs.TrySetResult(updateUserNicknameSucceeded);
                })
                .FetchAsync();
            
            // TrySetResult does nothing if the callback already set a value, so this only supplies
            // false when no result was set.
            if (!isUserNicknamePresentSucceeded)
            {
                savedNicknameTcs.TrySetResult(false);
            }

            return await savedNicknameTcs.Task;
        }

    }
}
