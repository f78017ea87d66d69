/*
 * Immutable description text and icon for one premium description row, both set once. The
 * constructor takes the description first and the icon second.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    public class PremiumDescriptionModel
    {
        public string Icon { get; }
        public string Description { get; }

        public PremiumDescriptionModel(
            string description,
            string icon)
        {
            Description = description;
            Icon = icon;
        }
    }
}
