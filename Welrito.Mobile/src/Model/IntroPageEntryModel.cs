/*
 * Plain data holder for one intro page: an image path, a header and a description.
 */
namespace Welrito.Mobile.Model
{
    public class IntroPageEntryModel
    {
        public string ImagePath { get; set; }

        public string Header { get; set; }

        public string Description { get; set; }
    }
}
