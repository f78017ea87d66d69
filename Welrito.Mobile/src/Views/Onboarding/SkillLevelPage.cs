/*
 * Shows a skill-level onboarding page whose score sheet is active only while the page is visible
 * and the app awake, and is disposed when the page is destroyed.
 */
using Prism.AppModel;
using Prism.Navigation;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
	public partial class SkillLevelPage : Views.Base.PrismPageBase, IDestructible, IApplicationLifecycleAware
	{
		public SkillLevelPage()
		{
			InitializeComponent();

			// XAML-named controls exist only after InitializeComponent, so registration must
			// follow it.
			RegisterSkiaComponent(ScoreSheet);
			RegisterSkiaComponent(ProgressStepper);
			RegisterSkiaComponent(NoButton);
			RegisterSkiaComponent(YesButton);
		}

		public void Destroy()
		{
			ScoreSheet.Dispose();
		}

		protected override void SafeOnResume()
		{
			ScoreSheet.Activate();
		}

		protected override void SafeOnSleep()
		{
			ScoreSheet.Deactivate();
		}

		protected override void SafeOnAppearing()
		{
			ScoreSheet.Activate();
		}

		protected override void SafeOnDisappearing()
		{
			ScoreSheet.Deactivate();
		}
	}
}
