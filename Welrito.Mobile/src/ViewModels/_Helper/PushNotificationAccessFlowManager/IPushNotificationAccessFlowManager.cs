/*
 * Two asynchronous navigation operations, each given a cancellation token and the calling view
 * model: one leads toward the login page, the other toward a navigation target passed as a string.
 */
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels._Helper.PushNotificationAccessFlowManager
{
    public interface IPushNotificationAccessFlowManager
    {
        Task NavigateToLoginPageWithPushAccessCheckAsync(CancellationToken cancellationToken,
                                                         PrismViewModelBase vm);

        Task NavigateToWithVersionCheckAsync(string navigationTarget,
                                             CancellationToken cancellationToken,
                                             PrismViewModelBase vm);
    }
}
