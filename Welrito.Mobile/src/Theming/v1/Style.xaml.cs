/*
 * Obsolete resource dictionary that takes its entries from its paired XAML markup.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Theming.v1
{
    [Obsolete("StyleV1")]
    public partial class Style : ResourceDictionary
    {
        public Style()
        {
            // Loads the resources defined in the markup into this dictionary.
            InitializeComponent();
        }
    }
}
