using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Extensions
{
    public static class VisualElementExtensions
    {
        /// <summary>
        /// Applies several property changes to the element inside one batch, so it lays out once.
        /// </summary>
        public static void ModifyInBatch<T>(this T element, Action<T> modify) where T : VisualElement
        {
            element.BatchBegin();
            try
            {
                modify(element);
            }
            finally
            {
                element.BatchCommit();
            }
        }
    }
}
