/*
 * Data template whose content is defined in its XAML file, which is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExplanationDataTemplate : DataTemplate
	{
		public ExplanationDataTemplate()
		{
			// Builds the template's content from that XAML.
			InitializeComponent ();
		}
	}
}
