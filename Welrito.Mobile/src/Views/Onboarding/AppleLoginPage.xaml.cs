/*
 * Code-behind for a Xamarin.Forms page that loads its XAML, hands the newsletter view to the base
 * page's Skia registration, and keeps layout in step with page size and safe-area insets.
 */
using System.ComponentModel;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;

namespace Welrito.Mobile.Views.Onboarding
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppleLoginPage : PrismPageBase
    {
        public AppleLoginPage() : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the named XAML field
            // NewsLetterContentView.
            RegisterSkiaComponent(NewsLetterContentView);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every size allocation, so the view always matches the page's current height.
            NewsLetterContentView.HeightRequest = height;
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Padding the grid keeps content clear of device insets.
            NewsLetterGrid.Padding = safeAreaInsets;
        }
    }
}
