/*
 * Code-behind for a DataTemplate whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ExerciseDataTemplate : DataTemplate
  {
    public ExerciseDataTemplate()
    {
    // Loads the template's content from its paired XAML markup.
    InitializeComponent();
    }
  }
}
