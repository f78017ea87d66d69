/*
 * Drives a popup that asks the user for a nickname and returns it as the popup's string result.
 * Changing Nickname re-evaluates the OK command. Both the OK command's enable check and its
 * handler apply the same local rules: at least five characters after trimming, and in edit mode a
 * value different from OriginalNickname. Once those pass, the handler asks the server whether the
 * nickname is taken, and only if it is not does it send the update, replace App.User with the
 * returned user and complete the popup. The local checks, the server reply and the failure
 * handlers all write the shared Error text.
 */
using System;
using System.Windows.Input;
using Prism.DryIoc;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels.Obsolete;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.CustomDialogs.NicknameDialog
{
    public class NicknameDialogViewModel : PopupBaseViewModel<string>
    {
        private const int MinNicknameLength = 5;
        
        private readonly IWebRequestManager _webRequestManager;
        private BusinessAwareCommand _okCommand;
        private ICommand _cancelCommand;
        
        public NicknameDialogViewModel()
        {
            throw new NotSupportedException("Nickname popup not supported. Please implement new way.");
        }

        public string Nickname
        {
            get => GetValue<string>();
            set
            {
                SetValue(value);
                // Re-runs the enable check, which also refreshes Error as a side effect.
                OkCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Picks the localized text for editing an existing nickname or choosing a new one; the
        /// IsEditMode setter raises its change notification.
        /// </summary>
        public string Description => ResxHelper.Localize(IsEditMode ? "NicknameDialogDescriptionEdit" : "NicknameDialogDescriptionNew");

        public string Error
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public bool IsEditMode
        {
            get => GetValue<bool>();
            set
            {
                SetValue(value);
                OnPropertyChanged(nameof(Description));
            }
        }

        public string OriginalNickname
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        
        /// <summary>
        /// Created once on first access and cached in _okCommand, so ChangeCanExecute in the
        /// Nickname setter targets the same instance the view binds to.
        /// </summary>
        public BusinessAwareCommand OkCommand => _okCommand ?? (_okCommand = new BusinessAwareCommand(this,
            async () =>
            {
                Error = "";
                // The trimmed value is what gets checked and sent, so "  ab12x " is checked and
                // stored as "ab12x".
                var nickname = Nickname.Trim();

                // Trigger asynchronous server side check for nickname only if the client side checks are successful
                if (!AreNicknameClientChecksValid(nickname))
                {
                    return;
                }

                await _webRequestManager.FetchUncached<BoolHolder>(
                        client => client.IsUserNicknamePresentWithHttpMessagesAsync(nickname))
                    .WithDefaultFailureHandlers(this,
                        ResxHelper.Localize("NicknameDialogUpdateFailed"),
                        $"Something went wrong when checking if the nickname \"{nickname}\" is already present")
                    .OnNewDataAsync(async present =>
                    {
                        // A taken nickname only sets Error and leaves the popup open for another
                        // try.
                        if (present.Value)
                        {
                            // Nickname is present on the server
                            Error = ResxHelper.Localize("NicknameDialogNicknameInUse", nickname);
                        }
                        else
                        {
                            // Nickname is NOT present on server -> Persist it
                            var result = await _webRequestManager.FetchUncached<User>(async client =>
                                    await client.UpdateUserNicknameWithHttpMessagesAsync(App.User.Id,
                                        new StringHolder {Value = nickname}))
                                .WithDefaultFailureHandlers(this,
                                    ResxHelper.Localize("NicknameDialogUpdateFailed"),
                                    $"Something went wront when persisting the new nickname \"{nickname}\"")
                                .OnNewDataSynchronous(u => App.User = u).FetchAsync();

                            // Close popup only when data has been succsessfully submitted
                            SetResult(result ? nickname : null);
                        }
                        
                    }).FetchAsync();
            },
            () => AreNicknameClientChecksValid(Nickname)));

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new BusinessAwareCommand(this, () =>
        {
            // Cancelling completes the popup with null, the same value passed when the update does
            // not succeed.
            SetResult(null);
        }));

        private bool AreNicknameClientChecksValid(string nickname)
        {
            // A null nickname becomes an empty string here, so it fails the length rule instead of
            // throwing.
            nickname = nickname?.Trim() ?? "";
            
            // Wrong length
            if (nickname.Length < MinNicknameLength)
            {
                // For example "abcd" has 4 characters, below 5, so OK stays disabled and this
                // message is shown.
                Error = ResxHelper.Localize("NicknameDialogMinimumChars", MinNicknameLength);
                return false;
            }

            // No change in edit mode
            if (IsEditMode && nickname == OriginalNickname)
            {
                // Error is left untouched, so an unchanged nickname simply keeps OK disabled
                // without a message.
                return false;
            }

            Error = "";

            return true;
        }
    }
}
