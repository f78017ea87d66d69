/*
 * Builds the page from its XAML and gives the base page a logger named after this class.
 */
using NLog;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.Reference
{
	public partial class ReferencePlaytimeDiagramPage : PrismPageWithNavigationHeaderBase
	{
		public ReferencePlaytimeDiagramPage() : base(LogManager.GetCurrentClassLogger())
		{
			InitializeComponent();
		}
	}
}
