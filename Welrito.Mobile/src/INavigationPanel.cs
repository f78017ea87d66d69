/*
 * Declares how a page shows navigation buttons, with each NaviButton mapped to its caption, and
 * how it reports presses.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Welrito.Mobile.Views;
using Welrito.Mobile;

namespace Welrito.Mobile
{
	public interface INavigationPanel
	{
		void ShowNaviButtons(IDictionary<NaviButton,string> buttonContents);
		event NaviButtonPressedEventHandler NaviButtonPressed;
	}
}
