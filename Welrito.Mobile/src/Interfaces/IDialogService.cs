/*
 * Obsolete dialog contract: error and message dialogs with optional button text and a callback run
 * after the dialog hides. The confirm/cancel overload returns Task<bool> and hands a bool to its
 * callback.
 */
using System;
using System.Threading.Tasks;

namespace Welrito.Mobile.Interfaces
{
	[Obsolete("DialogService")]
	public interface IDialogService
	{
		void ShowError(string message, string title, string buttonText, Action afterHideCallback);
		void ShowError(Exception error, string title, string buttonText, Action afterHideCallback);
		void ShowMessage(string message, string title);
		void ShowMessage(string message, string title, string buttonText, Action afterHideCallback);

		Task<bool> ShowMessage(
			string message, string title, string buttonConfirmText, string buttonCancelText,
			Action<bool> afterHideCallback);

		void ShowMessageBox(string message, string title);
	}
}
