/*
 * Builds the page, then after a four-second background delay fades the decline button and the
 * close icon to full opacity, one after the other.
 */
using Welrito.Mobile.Resources;
using System.Threading.Tasks;
using Prism.Services;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
	public partial class AskForReviewPage : PrismPageBase
	{
		public AskForReviewPage()
		{
			InitializeComponent();
			Task.Run(async () =>
			{
				var deviceService = App.ResolvePrismService<IDeviceService>();
				await Task.Delay(4000);
				// The fades are marshalled back to the main thread for the UI, and awaiting each
				// one keeps the second from starting until the first has finished.
				deviceService.BeginInvokeOnMainThread(async () =>
				{
					await DontRateButton.FadeTo(1, 1000);
					await CloseIcon.FadeTo(1, 1000);
				});
			});
		}
	}
}
