/*
 * Declares two small holder types: an Image subclass that adds a pressed flag, and a context class
 * that pairs a ProcessRecordExtension with a Gallavio record.
 */
using Welrito.Mobile.Model;
using Xamarin.Forms;

namespace Welrito.Mobile.Helper
{
    public class ImageButton : Image
    {
        public ImageButton()
        {
        }
        public bool IsPressed { get; set; }
    }

    class AdditionalContext
    {
        public AdditionalContext()
        {

        }

        public ProcessRecordExtension ProcessRecordExtension
        {
            get;set;
        }
        public Gallavio Gallavio
        {
            get; set;
        }
    }
}
