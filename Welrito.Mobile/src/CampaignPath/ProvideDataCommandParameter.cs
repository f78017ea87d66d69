/*
 * Groups inputs handed over together: rows of learn-path nodes, lesson progress records, the
 * user's prime flag and a business-awareness object.
 */
using System.Collections.Generic;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.CampaignPath
{
    public class ProvideDataCommandParameter
    {
        public IList<IList<LearnPathNode>> PathGrid { get; set; }
        public IList<LessonProgressInfo> LessonProgressInfos { get; set; }
        public bool IsUserPrime { get; set; }
        public IIsBusinessAware IsBusinessAware { get; set; }
    }
}
