/*
 * Feeds results into review prompting, requests an in-store review and opens the store review
 * page.
 */
using Welrito.Mobile.Model.TabbedPage.Activities;

namespace Welrito.Mobile.StoreReviews
{
    public interface IStoreReviewManager
    {
        void InsertResultForAskingReview(ResultModel resultModel);
        Task RequestReviewFromStoreAsync(bool isTriggeredByResult);
        void OpenStoreReviewPage();
    }
}
