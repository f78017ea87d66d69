/*
 * Code-behind for a profile tab that hands its two goal bar charts out as Skia components and its
 * countdown as a partial view, and pads itself for the safe area.
 */
using System.Collections.Generic;

using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Views.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    [XamlFilePath("Views/TabbedPage/Profile/Profile.xaml")]
    public partial class Profile : PrismTabContentViewWithNavigationHeaderBase, IPartialViewsAware, ISkiaComponentsAware
    {
        /// <summary>
        /// Each read builds a new array, with the daily chart before the weekly one.
        /// </summary>
        public IReadOnlyList<Common.IHasSkia> SkiaComponents => new GoalGradientBar[] { DailyGoalBarChart, WeeklyGoalBarChart };

        public IReadOnlyList<BindableObject> PartialViews => new[] { SpecialOfferCountdown };

        public Profile()
        {
            InitializeComponent();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // The bottom inset is replaced by 0; for example, insets (0,44,0,34) give padding
            // (0,44,0,0).
            Padding = new Thickness(safeAreaInsets.Left, safeAreaInsets.Top, safeAreaInsets.Right, 0);
        }
    }
}
