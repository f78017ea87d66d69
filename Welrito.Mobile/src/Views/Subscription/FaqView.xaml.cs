/*
 * Sets up a collapsible FAQ entry with springy expand and collapse easing, and flips an indicator
 * image when the entry is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{

    public partial class FaqView : ContentView
    {
        public FaqView()
        {
            InitializeComponent();

            Expander.ExpandAnimationEasing = Easing.SpringIn;
            Expander.CollapseAnimationEasing = Easing.SpringOut;
        }


        private void Expander_OnTapped(object sender, EventArgs e)
        {
            // Rotates the indicator 180 degrees about the X axis when expanded and back to 0
            // otherwise, over 250 milliseconds.
            IndicatorImage.RotateXTo(Expander.IsExpanded ? 180 : 0, 250);
        }
    }
}
