/*
 * Exposes the implementer's partial views as a read-only list of bindable objects.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Welrito.Mobile.Interfaces.UI
{
    public interface IPartialViewsAware
    {
        IReadOnlyList<BindableObject> PartialViews { get; }
    }
}
