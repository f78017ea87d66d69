/*
 * Code-behind for a partial class whose constructor only loads its XAML-declared content through
 * InitializeComponent.
 */
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Welrito.Mobile.Views.LearnPath
{
	public partial class ExamExerciseDataTemplate
	{
		public ExamExerciseDataTemplate()
		{
			InitializeComponent();
		}
	}
}
