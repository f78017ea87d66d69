/*
 * A VideoSource whose one bindable string property, File, holds a file reference and defaults to
 * null. It is stored through FileProperty, so it supports data binding like other bindable
 * properties.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.VideoPlayer
{
    public class FileVideoSource : VideoSource
    {
        public static readonly BindableProperty FileProperty =
    BindableProperty.Create("File", typeof(string), typeof(FileVideoSource), null);

        public string File
        {
            get
            {
                return (string)GetValue(FileProperty);
            }
            set
            {
                SetValue(FileProperty, value);
            }
        }
    }
}
