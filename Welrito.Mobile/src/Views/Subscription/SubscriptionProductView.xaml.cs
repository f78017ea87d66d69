/*
 * Code-behind for a Grid whose Badge height drives layout: each new visible height shifts
 * Container down by half of it and sets the Badge corner radius to match.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubscriptionProductView : Grid
    {
        /// <summary>
        /// Last height applied; size events that repeat this height return early.
        /// </summary>
        private double? _storedBadgeHeight;
        
        public SubscriptionProductView()
        {
            InitializeComponent();
        }

        private void Badge_OnSizeChanged(object sender, EventArgs e)
        {
            double badgeCurrentHeight = Badge.Height;
            // Skips zero-size layout passes and hidden badges.
            if (badgeCurrentHeight < 1 || !Badge.IsVisible)
                return;
            if (_storedBadgeHeight.HasValue && Math.Abs(_storedBadgeHeight.Value - badgeCurrentHeight) < 0.0001)
                return;
            _storedBadgeHeight = badgeCurrentHeight;
            // A 24-unit badge gives a 12-unit top margin and a 12-unit corner radius.
            Container.Margin = new Thickness(0, badgeCurrentHeight / 2, 0, 0);
            Badge.CornerRadius = (float)(badgeCurrentHeight / 2);
        }
    }
}
