/*
 * Carries the view that RepeaterView created for an item together with that item's model. Both are
 * fixed in the constructor and exposed read-only.
 */
using System;

using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class RepeaterViewItemAddedEventArgs : EventArgs
    {
        private readonly View view;
        private readonly object model;

        public RepeaterViewItemAddedEventArgs(View view, object model)
        {
            this.view = view;
            this.model = model;
        }

        public View View => this.view;

        public object Model => this.model;
    }
}
