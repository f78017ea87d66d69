/*
 * Contract for Facebook friend features: checking whether the user friends permission must be
 * requested, requesting it, listing friends, and reading the user's own Facebook name.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.FacebookApi
{
    public interface IFacebookManager
    {
        /// <summary>
        /// Returns a nullable bool, so callers must handle null as well as true and false.
        /// </summary>
        Task<bool?> RequestUserFriendsPermissionAsync(CancellationToken cancellationToken);

        Task<IEnumerable<FacebookFriend>> GetFacebookFriendsAsync(CancellationToken cancellationToken);

        Task<bool> IsUserFriendsPermissionRequestRequiredAsync(CancellationToken cancellationToken);

        /// <summary>
        /// https://firebase.google.com/docs/auth/web/social-auth#get-a-users-provider-specific-profile-information
        /// 
        /// https://developers.facebook.com/docs/graph-api/reference/v15.0/user
        /// </summary>
        Task<string> GetMyFacebookNameAsync(CancellationToken cancellationToken);
    }
}
