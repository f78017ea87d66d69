using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.IconFontControls.Controls
{
    /// <summary>
    /// Label class for display an icon font.
    /// </summary>
    public class IconFontLabel : Label
    {
        #region Constructors
        /// <summary>
        /// Creates a new IconFontLabel object.
        /// </summary>
        public IconFontLabel()
        {
            // Every later Text change, including from XAML or bindings, runs the key lookup.
            PropertyChanged += OnTextChanged;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the Text and FontFamily properties on text changed. 
        /// </summary>
        /// <param name="sender">The caller of this method.</param>
        /// <param name="e">A PropertyChangedEventArgs object.</param>
        public void OnTextChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Text))
            {
                // avoid recursion
                this.PropertyChanged -= OnTextChanged;
                var icon = Iconize.FindIconForKey(Text);
                // Text that is not an icon key is shown as is, in the current font.
                if (icon != null)
                {
                    Text = string.Format("{0}", icon.Character);
                    FontFamily = Iconize.FindIconFontOf(icon).FontFamily;
                }
                this.PropertyChanged += OnTextChanged;
            }
        }
        #endregion
    }
}
