/*
 * Builds a popup from its XAML, registers its gradient bar as a Skia component, and stops the
 * bar's animation when the page disappears.
 */
using Welrito.Mobile.Views.Base;
using NLog;

namespace Welrito.Mobile.Views.MainPage;

public partial class WeeklyGoalPopupPage : PrismPopupPageBase
{
    public WeeklyGoalPopupPage() : base(LogManager.GetCurrentClassLogger())
    {
        InitializeComponent();
        // Runs after InitializeComponent, which creates WeeklyGoalGradientBar from the XAML.
        RegisterSkiaComponent(WeeklyGoalGradientBar);
    }

    protected override void SafeOnDisappearing()
    {
        base.SafeOnDisappearing();
        WeeklyGoalGradientBar.StopAnimation();
    }
}
