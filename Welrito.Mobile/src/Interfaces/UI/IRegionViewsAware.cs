/*
 * Exposes an array of Xamarin.Forms content views through one property.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Interfaces.UI;

public interface IRegionViewsAware
{
    public ContentView[] RegionViews { get; }
}
