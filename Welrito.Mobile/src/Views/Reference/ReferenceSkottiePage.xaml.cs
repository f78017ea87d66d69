/*
 * Page built from XAML with a class-named logger that runs the base appearing logic, then waits
 * one second.
 */
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Reference
{
	public partial class ReferenceSkottiePage : PrismPageWithNavigationHeaderBase
	{
		/// <summary>
		/// Delay length in milliseconds, so one second.
		/// </summary>
		private const int Delay = 1000;
		public ReferenceSkottiePage() : base(LogManager.GetCurrentClassLogger())
		{
			InitializeComponent();
		}

		protected override async void SafeOnAppearing()
		{
			base.SafeOnAppearing();
			await Task.Delay(Delay).ConfigureAwait(true);
		}
	}
}
