/*
 * Code-behind for a song request page that puts the keyboard focus on its form editor whenever the
 * page appears and destroys that editor when the page is torn down.
 */
using Prism.Navigation;
using Welrito.Mobile.ViewModels.TabbedPage.Activities.BrowseSongs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
  public partial class RequestSongPage : Base.PrismPageWithNavigationHeaderBase
  {
    public RequestSongPage() : base(NLog.LogManager.GetCurrentClassLogger())
    {
      InitializeComponent();
    }

    protected override void SafeOnAppearing()
    {
      base.SafeOnAppearing();

      FormEditor.Focus();
    }

    protected override void SafeDestroy()
    {
      // The editor is destroyed before the base teardown runs.
      FormEditor.Destroy();
      base.SafeDestroy();
    }
  }
}
