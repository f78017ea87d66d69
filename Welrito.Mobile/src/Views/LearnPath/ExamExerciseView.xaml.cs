/*
 * The constructor loads the XAML-declared layout, then calls SongEntryView.DisableSkiaRegistration
 * each time an instance is created.
 */
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
	public partial class ExamExerciseView
	{
		public ExamExerciseView()
		{
			InitializeComponent();
			
			SongEntryView.DisableSkiaRegistration();
		}
	}
}
