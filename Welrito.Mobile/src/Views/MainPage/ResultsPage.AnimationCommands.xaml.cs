/*
 * Registers two bindable command properties on the results page whose OneWayToSource mode carries
 * each command the page holds out to its binding source, rather than reading a command in.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.Model.User;
using Welrito.Mobile.ViewModels.MainPage;
using Welrito.Mobile.Views.Base;


namespace Welrito.Mobile.Views.MainPage
{
	public partial class ResultsPage : PrismPageBase
	{
		#region Fields

		/// <summary>
		/// Null by default, so the source gets nothing until the page assigns a command; it takes a
		/// GoalGradientBarCommandParameter.
		/// </summary>
		public static readonly BindableProperty DailyGoalAnimationCommandProperty = BindableProperty.Create(
			nameof(DailyGoalAnimationCommand), typeof(AsyncCommand<GoalGradientBarCommandParameter>), typeof(ResultsPage), null, BindingMode.OneWayToSource);

		/// <summary>
		/// Takes no parameter and also defaults to null.
		/// </summary>
		public static readonly BindableProperty LeaderboardAnimationCommandProperty = BindableProperty.Create(
			nameof(LeaderboardAnimationCommand), typeof(AsyncCommand), typeof(ResultsPage), null, BindingMode.OneWayToSource);

		#endregion
	}
}
