using Azure;
using Welrito.Mobile.Auth.Apple;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.Auth
{
    public interface IAuthManager
    {
        Task<IdentityInfo> GetIdentityInfoAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Runs the callback with a client and passes on the Azure Response it returns.
        /// </summary>
        Task<Response<T>> GetFromServiceAsync<T>(Func<TaltatraClient, Task<Response<T>>> asyncAction);
        Task<AppVersionCheckResponse> CheckAppVersionAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Same callback shape as GetFromServiceAsync, but with the unauthenticated client.
        /// </summary>
        Task<Response<T>> ExecuteUsingUnauthenticatedHttpClient<T>(Func<TaltatraClient, Task<Response<T>>> asyncAction);
        Task<Response> ExecuteUsingUnauthenticatedHttpClient(Func<TaltatraClient, Task<Response>> asyncAction);
        Task LogoutAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Each sign-in is split in two: Start returns provider data, and Finish must be given that
        /// same data back.
        /// </summary>
        Task<FacebookAuthData> StartFacebookAuthAsync(CancellationToken cancellationToken);
        Task FinishFacebookAuthAsync(FacebookAuthData facebookAuthData, CancellationToken cancellationToken);
        Task<AppleAuthData> StartAppleAuthAsync(CancellationToken cancellationToken);
        Task FinishAppleAuthAsync(AppleAuthData appleAuthData, CancellationToken cancellationToken);
        /// <summary>
        /// Variant for actions that return no Response.
        /// </summary>
        Task ExecuteServiceAsync(Func<TaltatraClient, Task> asyncAction);
        /// <summary>
        /// <description>
        /// The scope needs to be upgraded through an additional facebook login providing the scopes.
        /// The permissions need to be requested separately after approved by Facebook, otherwise ErrorCode.LoginReadScopesDisabled will be returned
        /// Additionally all API's require a email scope.
        /// </description>
        /// </summary>
        /// <param name="permissions">List of strings, e.g. public_profile, user_friends, email</param>
        /// <returns>Operation result including list of permissions that were denied</returns>
        Task<FacebookPermissionsResult> RequestFacebookPermissionsAsync(string[] permissions, CancellationToken cancellationToken);
    }
}
