/*
 * Sizes and clips the container grid of a popup sheet of song details to suit the device idiom and
 * orientation whenever the page gets a new size. The constructor passes a class logger to the base
 * popup page and builds the XAML tree, which assigns ContainerView. OnSizeAllocated then reshapes
 * that grid and stores the last width and height it handled.
 */
using NLog;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class SongDetailSheet : PrismPopupPageBase
    {
        // Assigned by InitializeComponent (SongDetailSheet.xaml.g.cs).
        private Grid ContainerView;
        private double _previousWidth;
        private double _previousHeight;

        public SongDetailSheet() : base(LogManager.GetCurrentClassLogger())
        {
            // Must run before any size allocation, because OnSizeAllocated dereferences
            // ContainerView.
            this.InitializeComponent();
        }

        /// <summary>
        /// The template loader that InitializeComponent (SongDetailSheet.xaml.g.cs) gives the
        /// difficulty list: one SongDifficultyItemView per level.
        /// </summary>
        private sealed class ed
        {
            internal object[] parentValues;
            internal SongDetailSheet root;

            internal object LoadDataTemplate() => new SongDifficultyItemView();
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // The reported insets are not applied, and padding is reset to zero each time they are
            // set.
            Padding = new Thickness(0);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Returns early when the extension check against the stored size fails, and the stored
            // size is updated only after it passes.
            if (!this.IsSizeAllocated(_previousWidth, _previousHeight)) return;
            _previousHeight = height;
            _previousWidth  = width;
            bool isWidthBigger = width > height;
            
            switch (Device.Idiom)
            {
                case TargetIdiom.Tablet:
                    ContainerView.VerticalOptions = LayoutOptions.Center;
                    ContainerView.HorizontalOptions = LayoutOptions.Center;
                    ContainerView.Margin = new Thickness(0);
                    // A tablet gets a centred card at 60% of each page dimension, so 1000 by 800
                    // gives a 600 by 480 request.
                    ContainerView.WidthRequest = width * 0.6;
                    ContainerView.HeightRequest = height * 0.6;
                    // The clip uses the grid's current Width and Height, not the requests set just
                    // above.
                    ContainerView.Clip = new RoundRectangleGeometry(new CornerRadius(10,10,10,10), 
                        new Rect(0, 0, ContainerView.Width, ContainerView.Height));
                    break;
                case TargetIdiom.Phone:
                    // A landscape phone gets a centred column 60% wide with a 16-unit top margin.
                    if (isWidthBigger)
                    {
                        ContainerView.VerticalOptions = LayoutOptions.Fill;
                        ContainerView.HorizontalOptions = LayoutOptions.Center;
                        ContainerView.Margin = new Thickness(0, 16, 0, 0);
                        ContainerView.WidthRequest = width * 0.6;
                        ContainerView.Clip = new RoundRectangleGeometry(new CornerRadius(10,10,0,0), 
                            new Rect(0, 0, ContainerView.Width, ContainerView.Height));
                    }
                    else
                    {
                        // A portrait phone gets a full-width sheet anchored to the bottom, and no
                        // height request is set.
                        ContainerView.VerticalOptions = LayoutOptions.End;
                        ContainerView.HorizontalOptions = LayoutOptions.Fill;
                        ContainerView.Margin = new Thickness(0);
                        ContainerView.WidthRequest = width;
                        ContainerView.Clip = new RoundRectangleGeometry(new CornerRadius(10,10,0,0), 
                            new Rect(0, 0, ContainerView.Width, ContainerView.Height));
                    }

                    break;
                default:
                    // Other idioms leave the container unchanged and only log a warning.
                    Logger.Warn($"Not defined idiom. Detected idiom is {Device.Idiom}");
                    break;
            }
        }
    }
}
