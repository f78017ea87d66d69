// Stand-in for Plugin.StoreReview: the two calls our code makes. There is no store on this
// machine, so nothing is opened; each request is recorded in Requests instead.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.StoreReview.Abstractions;

namespace Plugin.StoreReview.Abstractions
{
    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);

        Task RequestReview(bool testMode);
    }
}

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        private static readonly List<string> RecordedRequests = new List<string>();

        public static IStoreReview Current { get; } = new StoreReviewImplementation();

        /// <summary>
        /// The requests made so far, oldest first, e.g. "OpenStoreReviewPage com.example".
        /// </summary>
        public static IReadOnlyList<string> Requests
        {
            get
            {
                lock (RecordedRequests)
                {
                    return RecordedRequests.ToArray();
                }
            }
        }

        private static void Record(string request)
        {
            lock (RecordedRequests)
            {
                RecordedRequests.Add(request);
            }
        }

        private class StoreReviewImplementation : IStoreReview
        {
            public void OpenStoreReviewPage(string appId) => Record("OpenStoreReviewPage " + appId);

            public Task RequestReview(bool testMode)
            {
                Record("RequestReview " + (testMode ? "test" : "live"));
                return Task.CompletedTask;
            }
        }
    }
}
