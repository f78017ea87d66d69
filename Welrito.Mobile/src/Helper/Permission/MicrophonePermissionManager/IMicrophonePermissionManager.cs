namespace Welrito.Mobile.Helper.Permission.MicrophonePermissionManager
{
    /// <summary>
    /// While NavigateToRequestPermissionFlowHandler stays null, the default platform pre-dialog is
    /// used. CheckPermissionStatusAsync only reads the status, whereas
    /// CheckAndRequestPermissionIfRequiredAsync may show the system dialog. Call
    /// PrepareAudioSession when audio starts or is interrupted.
    /// </summary>
    public interface IMicrophonePermissionManager
    {
        /// <summary>
        /// The Microphone PermissionManager uses this action to ask the User to Request
        /// Microphone Permissions from a given ViewModel (5-Step popup) instead of
        /// displaying a default platform modal pre-dialog.
        /// The default value is 'null'.
        /// </summary>
        Func<string, Task> NavigateToRequestPermissionFlowHandler { get; set; }

        /// <summary>
        /// Check the current permission status. Returns true if permission is granted.
        /// </summary>
        Task<bool> CheckPermissionStatusAsync();

        /// <summary>
        /// Ask for Microphone Permissions Dialog only if status is denied, return true if permission exists
        /// </summary>
        Task<bool> CheckAndRequestPermissionIfRequiredAsync();

        /// <summary>
        /// Asks for the Microphone permissions after showing a pre-permission dialog.
        /// Either the platform pre-permission or a custom pre-dialog.
        /// </summary>
        Task StartRequestPermissionFlowAsync(bool useCustomPreDialog);

        /// <summary>
        /// Disable/Enable echo canceling when interrupting or starting audio (necessary for IOS).
        /// </summary>
        void PrepareAudioSession();
    }
}
