/*
 * Immutable review with an author and its text. The constructor turns the given profile image file
 * name into an ImageSource with ImageSource.FromFile, so bindings receive an image rather than a
 * path.
 */
using Xamarin.Forms;

namespace Welrito.Mobile.Model.TabbedPage.Subscriptions
{
    public class ReviewModel
    {
        public ImageSource ProfileImage { get; }
        public string Author { get; }
        public string Review { get; }

        public ReviewModel(string profileImage, string author, string review)
        {
            ProfileImage = ImageSource.FromFile(profileImage);
            Author = author;
            Review = review;
        }
    }
}
