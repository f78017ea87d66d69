/*
 * Registers a one-way bindable boolean on the Challenges page that defaults to false and triggers
 * a static change handler.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges
{
    public partial class Challenges
    {
        /// <summary>
        /// Assigning the value it already holds does not invoke
        /// AnimateCurrentUserRankPropertyChanged.
        /// </summary>
        public static readonly BindableProperty AnimateCurrentUserRankProperty = BindableProperty.Create(nameof(AnimateCurrentUserRank), typeof(bool), typeof(Challenges), false, BindingMode.OneWay, propertyChanged: AnimateCurrentUserRankPropertyChanged);
    }
}
