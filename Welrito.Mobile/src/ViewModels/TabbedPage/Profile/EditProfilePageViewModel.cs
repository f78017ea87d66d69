/*
 * Lets the user change their nickname and profile picture, starting from values read from App.User
 * in the constructor. ChangeProfilePictureCommand stores a picked bitmap in _newProfilePicture and
 * shows it as a preview. SaveCommand runs four steps in order: a local length check, the nickname
 * save (availability query, then update), the picture save (get upload URLs, upload to blob
 * storage, report the read URL), then navigation back. Any step that fails stops the chain. Both
 * save methods pass the outcome of their server callbacks back to the caller through a
 * TaskCompletionSource.
 */
using Microsoft.WindowsAzure.Storage.Blob;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Helper.Permission.PhotosManager;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.Resources;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.WebRequestManagement.Api;
using SkiaSharp;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    public class EditProfilePageViewModel : PrismViewModelBase, IFreeTrialCancellationOfferAware
    {
        private readonly IPhotosManager _photosManager;
        private readonly IWebRequestManager _webRequestManager;
        private readonly IFreeTrialCancellationOfferManager _freeTrialCancellationOfferManager;
        /// <summary>
        /// Built from App.User in the constructor. Its Username is the baseline for spotting a
        /// nickname change, and its Id is the target of the nickname update.
        /// </summary>
        private readonly UserModel _currentUserModel;
        /// <summary>
        /// Bitmap picked but not yet uploaded. Null means SaveProfileImageAsync has nothing to do
        /// and reports success.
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
                // Any edit hides the error from the previous save attempt.
                ShowError = false;
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                SetProperty(ref _errorText, value);

                // Empty or null text does not hide the error. Only the Nickname setter or a direct
                // ShowError assignment clears it.
                if (!string.IsNullOrEmpty(value))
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

        public ICommand ChangeProfilePictureCommand =>
            _changeProfilePictureCommand ?? (_changeProfilePictureCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(ChangeProfilePictureCommand)), async () =>
            {
                try
                {
                    // A null result leaves any earlier pick in place, so the last picture chosen
                    // is kept.
                    SKBitmapWithInfo newProfilePicture = await _photosManager.PickPhotoAsync().ConfigureAwait(false);
                    if (newProfilePicture != null)
                    {
                        _newProfilePicture = newProfilePicture;
                    }
                }
                catch (ArgumentNullException e)
                {
                    Logger.Error(e, $"{nameof(EditProfilePageViewModel)}.{nameof(ChangeProfilePictureCommand)}");
                }

                // Runs even after a null result or a caught exception, so the preview shows the
                // last picture picked. If nothing was ever picked, it keeps the constructor's
                // ImagePath.
                if (_newProfilePicture != null)
                {
                    this.ProfilePictureImageSource = _newProfilePicture.ImageSource;
                }
            }));

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new BusinessAwareDelegateCommand(this, GetCommandName(nameof(SaveCommand)), async () =>
        {
            // Each step must report true before the next runs. A taken or failed nickname
            // therefore stops the picture upload, and the page only navigates back when everything
            // succeeded.
            if (!CheckNicknameClientSide())
            {
                return;
            }

            if (!await SaveNicknameAsync().ConfigureAwait(false))
            {
                return;
            }

            if (!await SaveProfileImageAsync().ConfigureAwait(false))
            {
                return;
            }

            await GoBackAsync().ConfigureAwait(false);
        }));

        private async Task<bool> SaveProfileImageAsync()
        {
            if (_newProfilePicture == null)
            {
                return true;
            }

            // The upload and URL update happen inside the new-data callback, while the outer
            // result only covers fetching the URLs. This completion source carries the callback's
            // own outcome back to the caller.
            var updatingSucceededTaskCompletionSource = new TaskCompletionSource<bool>();

            var acquirePictureUrlsResult = await _webRequestManager
                .FetchUncached(this, (client, _) => client.PrepareUserPictureUpdateAsync())
                .WithDefaultFailureHandlers(this, nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage), "Something went wrong getting instruments")
                .OnNewDataSynchronous(async pictureUrls =>
                {
                    // Starts false, so an exception at any point before the update call is
                    // reported as failure by the finally block.
                    bool updatePictureUrlSucceeded = false;
                    try
                    {
                        // The picture goes straight to blob storage at the write URI from the
                        // prepare call. The matching read URI is sent to the server afterwards.
                        CloudBlockBlob cloudBlockBlob = new CloudBlockBlob(new Uri(pictureUrls.PictureWriteUri));

                        string contentType = GetContentType(_newProfilePicture);
                        // For an unsupported format the content type is left unset and the upload
                        // still proceeds.
                        if (contentType != null)
                        {
                            cloudBlockBlob.Properties.ContentType = contentType;
                        }

                        // Re-encodes the bitmap in its own encoded format, so the uploaded bytes
                        // match the content type chosen above.
                        SKData dataOfImage = SKImage
                            .FromBitmap(_newProfilePicture.Bitmap)
                            .Encode(_newProfilePicture.EncodedFormat, int.MaxValue);
                        using (Stream streamOfImage = dataOfImage.AsStream())
                        {
                            await cloudBlockBlob.UploadFromStreamAsync(streamOfImage).ConfigureAwait(false);
                        }

                        // Runs only after the upload has finished, so the server learns the read
                        // URI only once the blob has been written.
                        var updatePictureUrlResult = await _webRequestManager
                            .FetchUncached(this, (client, _) => client.UpdateUserPictureUrlAsync(pictureUrls.PictureReadUri))
                            .WithDefaultFailureHandlers(this, nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage), "Something went wrong updating profile picture")
                            .OnNewDataAsync(async u => await App.SetUserAsync(u).ConfigureAwait(false))
                            .FetchAsync()
                            .ConfigureAwait(false);
                        updatePictureUrlSucceeded = updatePictureUrlResult.IsSuccess();
                    }
                    catch (Exception e)
                    {
                        // Covers URI parsing, encoding, upload and update failures alike. Each is
                        // reported to the user and results in false through the finally block.
                        HandleError(ResxHelper.Localize(nameof(AppResources.ApplicationAnUnexpectedErrorOccuredMessage)), "uploading profile picture url to blob storage failed", e);
                    }
                    finally
                    {
                        updatingSucceededTaskCompletionSource.TrySetResult(updatePictureUrlSucceeded);
                    }
                })
                .FetchAsync()
                .ConfigureAwait(false);

            // The completion source is set only inside the callback, so returning here keeps a
            // failed URL fetch from awaiting it.
            if (!acquirePictureUrlsResult.IsSuccess())
            {
                return false;
            }

            return await updatingSucceededTaskCompletionSource.Task.ConfigureAwait(false);
        }

        /// <summary>
        /// Maps the picked picture's encoded format to a MIME type, for example Jpeg becomes
        /// "image/jpeg". Any format not listed, such as Webp, is logged and yields null.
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
                    string errorMessage = $"ContentType ({newProfilePicture.EncodedFormat}) for profile picture upload not supported";
                    // The exception is created only to tag the log entry and is not thrown.
                    Logger.Error(new ProfilePictureContentTypeUnsupportedException(errorMessage), errorMessage);
                    return null;
            }
        }

        public EditProfilePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IPhotosManager photosManager, IWebRequestManager webRequestManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, IFreeTrialCancellationOfferManager freeTrialCancellationOfferManager, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, NLog.LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            _photosManager = photosManager;
            _webRequestManager = webRequestManager;
            _freeTrialCancellationOfferManager = freeTrialCancellationOfferManager;

            // The form's starting values come from the user the app holds at construction time.
            _currentUserModel = new UserModel(App.User);

            // This goes through the Nickname setter, so ShowError also starts out false.
            Nickname = _currentUserModel.Username;
            this.ProfilePictureImageSource = _currentUserModel.ImagePath;
        }

        /// <summary>
        /// Accepts nicknames of 5 to 50 characters inclusive. For example, "abcd" (4) gets the
        /// minimum message and 51 characters get the maximum message. Either way ErrorText is set,
        /// which shows the error.
        /// </summary>
        private bool CheckNicknameClientSide()
        {
            if (Nickname.Length > 50)
            {
                ErrorText = ResxHelper.Localize(nameof(AppResources.NicknameDialogMaximumChars), 50);
                return false;
            }
            else if (Nickname.Length < 5)
            {
                ErrorText = ResxHelper.Localize(nameof(AppResources.NicknameDialogMinimumChars), 5);
                return false;
            }

            return true;
        }

        private async Task<bool> SaveNicknameAsync()
        {
            // An unchanged nickname needs no server calls. The comparison is exact and
            // case-sensitive, so "Bob" against "bob" counts as a change.
            if(_currentUserModel.Username == this.Nickname)
            {
                return true;
            }

            // Completed from inside the availability callback, or below if the query itself fails.
            var savedNicknameTcs = new TaskCompletionSource<bool>();

            var queryIsUserNicknamePresent = await _webRequestManager
                .FetchUncached<BoolHolder>(this, (client, cancellationToken) => client.IsUserNicknamePresentAsync(Nickname, cancellationToken))
                .WithDefaultFailureHandlers(this, ResxHelper.Localize(nameof(AppResources.NicknameDialogUpdateFailed)), $"Something went wrong when checking if the nickname \"{Nickname}\" is already present")
                .OnNewDataAsync(async present =>
                {
                    // A taken nickname shows an error and reports false without attempting the
                    // update.
                    if (present.Value)
                    {
                        ErrorText = ResxHelper.Localize(nameof(AppResources.NicknameDialogNicknameInUse), Nickname);
                        savedNicknameTcs.TrySetResult(false);
                        return;
                    }

                    // Sends the new nickname for the user's Id. On success, the returned user
                    // replaces the app's current user.
                    var updateNicknameResult = await _webRequestManager
                        .FetchUncached(this, (client, _) => client.UpdateUserNicknameAsync(_currentUserModel.Id, new StringHolder(Nickname)))
                        .WithDefaultFailureHandlers(this, ResxHelper.Localize(nameof(AppResources.NicknameDialogUpdateFailed)), $"Something went wrong when persisting the new nickname \"{Nickname}\"")
                        .OnNewDataAsync(async u => await App.SetUserAsync(u).ConfigureAwait(false))
                        .FetchAsync()
                        .ConfigureAwait(false);
                    savedNicknameTcs.TrySetResult(updateNicknameResult.IsSuccess());
                })
                .FetchAsync()
                .ConfigureAwait(false);

            // If the query failed, the callback did not set the result, so false is set here. If
            // the callback already set it, TrySetResult leaves it unchanged.
            if(!queryIsUserNicknamePresent.IsSuccess())
            {
                savedNicknameTcs.TrySetResult(false);
            }

            return await savedNicknameTcs.Task.ConfigureAwait(false);
        }

        /// <summary>
        /// Hands the check to the offer manager, passing this view model as the context.
        /// </summary>
        public Task OnFreeTrialCancellationCheckTriggeredAsync()
        {
            return _freeTrialCancellationOfferManager.CheckAndShowFreeTrialCancellationOfferAsync(this);
        }
    }

    /// <summary>
    /// Used only to label the log entry written when GetContentType meets an unsupported format.
    /// </summary>
    internal class ProfilePictureContentTypeUnsupportedException : MessageOnlyException
    {
        public ProfilePictureContentTypeUnsupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
