/*
 * Rounds the corners of a song-difficulty row's Container so rows in a group read as one card: the
 * first row rounds its top, the last its bottom, and a lone row all four corners. The clip is
 * rebuilt when the binding context changes and when a size allocation passes the IsSizeAllocated
 * check, because it depends on both the entry's position flags and the current size.
 */
using Welrito.Mobile.Effects;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    public partial class SongDifficultyItemView : StackLayout
    {
        #region private fields
        /// <summary>
        /// Last size that passed the IsSizeAllocated check; both start at 0.
        /// </summary>
        private double _previousWidth;
        private double _previousHeight;
        #endregion

        #region private properties
        private GeneralTrackGroupEntryModel ViewModel => BindingContext as GeneralTrackGroupEntryModel;
        #endregion

        #region ctor
        public SongDifficultyItemView()
        {
            InitializeComponent();
        }
        #endregion

        #region overrides
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            ClipContainer();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (!this.IsSizeAllocated(_previousWidth, _previousHeight, 1d))
                return;

            _previousHeight = height;
            _previousWidth = width;

            ClipContainer();
        }
        #endregion

        #region private methods
        private void ClipContainer()
        {
            // Before layout, Width and Height are still -1, so no clip is built yet;
            // OnSizeAllocated retries once a real size arrives.
            if (ViewModel is null || Width < 1 || Height < 1)
                return;

            CornerRadius cornerRadius;

            // Checked first because a single-entry group is both first and last.
            if (ViewModel.IsFirstElement && ViewModel.IsLastElement)
            {
                cornerRadius = new CornerRadius(10);
            }
            else if (ViewModel.IsFirstElement)
            {
                // Order is top-left, top-right, bottom-left, bottom-right, so only the top corners
                // get 10.
                cornerRadius = new CornerRadius(10, 10, 0, 0);
            }
            else if (ViewModel.IsLastElement)
            {
                cornerRadius = new CornerRadius(0, 0, 10, 10);
            }
            else
            {
                cornerRadius = new CornerRadius(0);
            }

            // Sized to this view's own bounds, not to Container's.
            Container.Clip = new RoundRectangleGeometry(cornerRadius, new Rect(0, 0, Width, Height));
        }
        #endregion
    }
}
