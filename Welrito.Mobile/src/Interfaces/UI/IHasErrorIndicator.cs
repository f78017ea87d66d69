/*
 * Obsolete error-state contract: message, flag and retry action, plus an ErrorStateChanged event
 * raised through OnErrorStateChanged, with property-change notification.
 */
using System;
using System.ComponentModel;

namespace Welrito.Mobile.Interfaces.UI
{
	[Obsolete("HasErrorIndicator")]
	public interface IHasErrorIndicator : INotifyPropertyChanged
	{
		string ErrorMessage { get; set; }
		bool IsError { get; set; }
		Action RetryAction { get; set; }
		event EventHandler ErrorStateChanged;
		void OnErrorStateChanged(EventArgs args);
	}
}
