/*
 * Pairs one lesson's progress info with the user's prime flag.
 */
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.CampaignPath
{
    public class UpdateLessonProgressCommandParameter
    {
        public LessonProgressInfo LessonProgressInfo { get; set; }
        public bool IsUserPrime { get; set; }
    }
}
