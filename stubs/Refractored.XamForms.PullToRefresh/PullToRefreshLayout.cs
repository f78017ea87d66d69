// Stand-in for Refractored.XamForms.PullToRefresh: PullToRefreshLayout with the three properties
// our XAML sets. Xamarin.Forms' RefreshView does the same job, so the layout derives from it and
// hands RefreshCommand and IsPullToRefreshEnabled on to its Command and IsEnabled.
using System.Windows.Input;
using Xamarin.Forms;

namespace Refractored.XamForms.PullToRefresh
{
    public class PullToRefreshLayout : RefreshView
    {
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(
            nameof(RefreshCommand), typeof(ICommand), typeof(PullToRefreshLayout),
            propertyChanged: (bindable, oldValue, newValue) => ((PullToRefreshLayout)bindable).Command = (ICommand)newValue);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(
            nameof(IsPullToRefreshEnabled), typeof(bool), typeof(PullToRefreshLayout), true,
            propertyChanged: (bindable, oldValue, newValue) => ((PullToRefreshLayout)bindable).IsEnabled = (bool)newValue);

        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        public bool IsPullToRefreshEnabled
        {
            get => (bool)GetValue(IsPullToRefreshEnabledProperty);
            set => SetValue(IsPullToRefreshEnabledProperty, value);
        }
    }
}
