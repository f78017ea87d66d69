/*
 * Depth-first search for a named element: the root's name scope is checked first, then each Layout
 * child's subtree in order.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Util
{
    public static class LayoutSearchUtil
    {
        public static T FindElementRecursively<T>(this Element root, string name) where T : class
        {
            var found = root.FindByName<T>(name);
            if (found != null) return found;

            if (root is Layout layout)
            {
                foreach (var v in layout.Children)
                {
                    found = v.FindElementRecursively<T>(name);
                    // The first match wins, so later siblings are never searched.
                    if (found != null) return found;
                }
            }

            // Reached when nothing in the tree matches, so callers get null.
            return default(T);
        }
    }
}
