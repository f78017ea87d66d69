using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.BrowseSongs
{
    using System.Collections.Generic;
    using Welrito.Mobile.Interfaces.UI;
    using Welrito.Mobile.Views.Helper.Subscriptions;

    /// <summary>
    /// A view that displays songs grouped by category.
    /// </summary>
    public partial class BrowseSongs : IPartialViewsAware
    {
        /// <inheritdoc />
        public IReadOnlyList<BindableObject> PartialViews { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowseSongs" /> class.
        /// </summary>
        public BrowseSongs()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, which assigns the SpecialOfferCountdown field;
            // before that it is null.
            this.PartialViews = new[] { this.SpecialOfferCountdown };
        }

        /// <inheritdoc />
        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Bottom stays zero, so the list runs to the bottom edge; only the left, top and right
            // insets pad the view.
            this.Padding = new Thickness(safeAreaInsets.Left, safeAreaInsets.Top, safeAreaInsets.Right, 0);
        }
    }
}
