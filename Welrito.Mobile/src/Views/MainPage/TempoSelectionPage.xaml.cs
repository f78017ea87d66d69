/*
 * Partial page class whose constructor builds the page from its XAML markup and adds no logic of
 * its own.
 */
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Welrito.Mobile.Resources.Extensions;
using Welrito.Mobile.ViewModels.MainPage;

namespace Welrito.Mobile.Views.MainPage
{
	public partial class TempoSelectionPage
	{
		public TempoSelectionPage()
		{
			// Creates the elements declared in the XAML, so named elements are only usable after
			// this call.
			InitializeComponent();
		}
	}
}
