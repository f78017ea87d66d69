/*
 * Immutable data for one page of an explanation: HTML text, image and video URLs, and an
 * AutoContinue flag.
 */
namespace Welrito.Mobile.Model.LearnPath.Explanations
{
    public class ExplanationEntryModel
    {
        public string VideoUrl { get; }

        public string ImageUrl { get; }

        public string HtmlDescription { get; }

        public bool AutoContinue { get; }

        /// <summary>
        /// The parameters run description, image, video, flag, which is not the order the
        /// properties are declared in.
        /// </summary>
        public ExplanationEntryModel(string htmlDescription, string imageUrl, string videoUrl, bool autoContinue)
        {
            HtmlDescription = htmlDescription;
            ImageUrl = imageUrl;
            VideoUrl = videoUrl;
            AutoContinue = autoContinue;
        }
    }
}
