/*
 * Implements IAuthManager for mock runs. Identity refresh, version check, logout and device
 * assignment return fixed results without network calls. The REST helpers build real
 * WelritoAppRestClient instances against a host that the subclass supplies. Authenticated calls
 * use a client carrying a fixed bearer token, and unauthenticated ones use NoCredentials. The
 * Auth0 and Facebook flows throw NotImplementedException.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using Microsoft.Rest;

using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Mocks.IdentityManagement;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xamarin.Forms;

namespace Welrito.Mobile.Mocks
{
    public abstract class MockAuthManager : IAuthManager
    {
        /// <summary>
        /// Host part of the service URI; CreateHttpClient combines it with https and port 5001.
        /// </summary>
        protected abstract string Hostname { get; }
        
        /// <summary>
        /// Always returns the successful mock identity, so a mock session counts as logged in after
        /// every refresh.
        /// </summary>
        public async Task<IdentityInfo> RefreshAuthAsync()
        {
            return MockIdentityInfoUtil.CreateMockInfo(true);
        }

        public Task<IAuthInfo> PrepareAuth0Async(AuthFlowTarget authFlowTarget, StringHolder nickname)
        {
            throw new NotImplementedException("not needed for mock implementation");
        }

        public Task<IdentityInfo> ProcessAuth0Async(string data, IAuthInfo authInfo)
        {
            throw new NotImplementedException("not needed for mock implementation");
        }

        private async Task<IWelritoAppRestClient> CreateAuthenticatedHttpClientAsync()
        {
            // Wraps a fixed token string instead of one obtained from a login flow; the method
            // completes synchronously despite its async signature.
            return CreateHttpClient(new TokenCredentials("FakeBearer"));
        }

        private IWelritoAppRestClient CreateHttpClient(ServiceClientCredentials credentials)
        {
            // Every client, authenticated or not, gets an AppVersionHandler in its pipeline built
            // with the same fixed arguments.
            return new WelritoAppRestClient(new Uri($"https://{Hostname}:5001"), credentials, new DelegatingHandler[] { new AppVersionHandler("99.99", "ios", "Trumpet") });
        }

        private async Task<Uri> GetAuthorizedBlobUrlForMusicXmlAsync(Guid trackId)
        {
            using (var client = await CreateAuthenticatedHttpClientAsync())
            {
                var templateResult = await client.GetAuthorizedReadonlyMusicXmlUriTemplateAsync();
                // The service returns a template; each literal [id] is replaced by the track id in
                // the Guid's default hyphenated format.
                return new Uri(templateResult.Value.Replace("[id]", trackId.ToString()));
            }
        }

        public async Task<T> GetFromServiceAsync<T>(Func<IWelritoAppRestClient, Task<T>> asyncAction)
        {
            // The client is disposed once the action's task completes, so the action must not keep
            // the client for later use.
            using (var client = await CreateAuthenticatedHttpClientAsync())
            {
                return await asyncAction(client);
            }
        }

        public async Task<AppVersionCheckResponse> CheckAppVersionAsync()
        {
            // Reports that no newer version exists, so mock runs never see an update prompt from
            // this check.
            return new AppVersionCheckResponse
            {
                NewerVersionAvailable = false,
                NewerVersionMandatory = false,
                NewVersionUrl = "http://example.org/asdf"
            };
        }

        public Task<string> AuthenticateUsingFacebookSdkAsync()
        {
            throw new NotImplementedException("not needed for mock implementation");
        }

        public Task<FacebookUserInfo> GetFacebookUserInfoAsync(string facebookAccessToken)
        {
            throw new NotImplementedException("not needed for mock implementation");
        }

        public async Task LogoutAsync()
        {
        }

        public Task<FacebookAuthData> StartFacebookAuthAsync()
        {
            throw new NotImplementedException("not needed for mock implementation");
        }

        public Task FinishFacebookAuthAsync(FacebookAuthData facebookAuthData)
        {
            throw new NotImplementedException("not needed for mock implementation");
        }

        public async Task<T> ExecuteUsingUnauthenticatedHttpClient<T>(Func<IWelritoAppRestClient, Task<T>> asyncAction)
        {
            using (var client = CreateHttpClient(new NoCredentials()))
            {
                return await asyncAction(client);
            }
        }

        public async Task AssignCurrentUserToThisDeviceAsync()
        {
        }
    }
}
