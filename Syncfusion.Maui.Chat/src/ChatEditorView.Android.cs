/*
 * Android-specific half of the chat text editor. It hides the soft keyboard through the activity's
 * InputMethodManager, and it sends the typed text when the editor action fires. Text-change,
 * completion and focus events are forwarded to the chat's footer view. On focus, the application's
 * current window soft-input adjust mode is saved in oldSoftInputMode and the mode is switched to
 * Resize. On unfocus, the saved mode is put back, so a focus must come before the matching
 * unfocus. ShouldRetainFocusInEditor, which ChatListView sets on item taps, can keep the Resize
 * mode in place.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using Android.App;
using Microsoft.Maui.Platform;
using SettingsExtensions = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application;
namespace Syncfusion.Maui.Chat
{
	public partial class ChatEditorView 
	{
        #region Method
        internal void HideKeyboardFromWindow()
        {
            // Each guard returns quietly: with no platform TextView, no owning activity, no input
            // method service or no focused view, the keyboard is left as it is.
            if (Handler.PlatformView is not TextView view)
                return;
            var activity = view.Context.GetActivity();
            if (activity is null)
                return;
            var im = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (im is null || activity.CurrentFocus is null)
                return;
            // The token comes from whichever view currently has focus in the activity, not
            // necessarily this editor.
            im.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
        }
        #endregion

        #region Event
        private void ChatEditorView_EditorAction(object sender, TextView.EditorActionEventArgs e)
		{
			// With ShowKeyboardAlways off, the keyboard is hidden and focus dropped before
			// sending, which also triggers ChatEditorView_Unfocused. With it on, the keyboard
			// stays open.
			if (!chat.ShowKeyboardAlways)
			{
                HideKeyboardFromWindow();
                this.Unfocus();
			}

			// Empty or whitespace-only text is not sent, but the keyboard handling above has
			// already run.
			if (!string.IsNullOrWhiteSpace(Text))
			{
				chat.RaiseSendButtonCommand(Text, null);
			}
		}
		#endregion

		#region Internal Properties
		bool enterKeyPressed = false;

        internal bool EnterKeyPressed
		{
			get { return enterKeyPressed; }
			set { enterKeyPressed = value; }
		}
		#endregion

		#region Internal Methods
		internal void SetProperty(SfChat sfChat)
		{
			chat = sfChat;
		}
		#endregion

		#region Private Methods
		private void WireEditorEvents()
		{
			this.TextChanged += OnChatEditorViewTextChanged;
			this.Completed += OnChatEditorViewCompleted;
            this.Focused += ChatEditorView_Focused;
			this.Unfocused += ChatEditorView_Unfocused;
        }

		private void OnChatEditorViewCompleted(object sender, EventArgs e)
		{
            chat?.FooterView.OnEditorCompleted();
		}

		private void OnChatEditorViewTextChanged(object sender, TextChangedEventArgs e)
		{
            chat?.FooterView.OnEditorTextChanged();
		}
		
		private void ChatEditorView_Unfocused(object sender, FocusEventArgs e)
		{
			chat?.FooterView.SetEditorStroke();

            // The saved mode is restored unless ShowKeyboardAlways and ShouldRetainFocusInEditor
            // are both true. The retain flag is then reset, so it affects only one unfocus.
            if (!chat.ShowKeyboardAlways || !chat.ShouldRetainFocusInEditor)
            {
                if (Microsoft.Maui.IPlatformApplication.Current?.Application is Microsoft.Maui.Controls.Application application)
                    SettingsExtensions.UseWindowSoftInputModeAdjust(application.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), oldSoftInputMode);
            }

            chat.ShouldRetainFocusInEditor = false;
        }

        private void ChatEditorView_Focused(object sender, FocusEventArgs e)
        {
            chat?.FooterView.SetEditorStroke();
            if (Microsoft.Maui.IPlatformApplication.Current?.Application is not Microsoft.Maui.Controls.Application application)
                return;
            // The current mode is captured before it is overwritten, so the unfocus handler can
            // restore it.
            oldSoftInputMode = SettingsExtensions.GetWindowSoftInputModeAdjust(application.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>());

            SettingsExtensions.UseWindowSoftInputModeAdjust(application.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>(), Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            
        }
        #endregion
    }
}
