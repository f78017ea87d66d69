/*
 * Plain title and subtitle for one onboarding intro page.
 */
namespace Welrito.Mobile.Model.Onboarding
{
    public class IntroPageModel
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
    }
}
