/*
 * Checks TaltatraClient without a server. ClientAnswering wires a handler that ignores each
 * request and returns a response built by a given factory, with retries off, so every call sees
 * exactly one fixed status. The first two tests show how 401 and 426 answers reach callers. The
 * last two serialize models with Newtonsoft.Json through AutoRestNewtonsoftResolver and read them
 * back, including null models.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using Newtonsoft.Json;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Xunit;

namespace Welrito.Tests.RestClient
{
    /// <summary> Client-side rules of TaltatraClient that the app's sign-in and update paths rest on. </summary>
    public class TaltatraClientStatusTests
    {
        private sealed class FixedAnswer : HttpMessageHandler
        {
            private readonly Func<HttpResponseMessage> _answer;
            public FixedAnswer(Func<HttpResponseMessage> answer) => _answer = answer;
            /// <summary>
            /// The factory runs on every send, so each call gets a new HttpResponseMessage rather
            /// than a shared, already consumed one.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) => Task.FromResult(_answer());
        }

        private static TaltatraClient ClientAnswering(Func<HttpResponseMessage> answer)
        {
            var options = new CustomTaltatraClientOptions { Transport = new HttpClientTransport(new HttpClient(new FixedAnswer(answer))) };
            // With no retries each call makes a single attempt, so the canned status is exactly
            // what the client sees.
            options.Retry.MaxRetries = 0;
            var credential = DelegatedTokenCredential.Create((context, cancellationToken) => new AccessToken(string.Empty, DateTimeOffset.MaxValue));
            // The handler answers every request, so this address is never contacted; it only has
            // to be a valid URI.
            return new TaltatraClient(credential, new Uri("https://127.0.0.1:1"), options);
        }

        [Fact]
        public async Task A401OnATokenRefreshGivesNoValueWhileOtherCallsThrow()
        {
            var client = ClientAnswering(() => new HttpResponseMessage(HttpStatusCode.Unauthorized));

            // Both refresh calls return a response with status 401 instead of throwing, while
            // GetUserPremiumInfoAsync on the same client throws.
            var refresh = await client.RefreshAnonymousJwtAsync("jwt", "refresh");
            var passwordless = await client.RefreshPasswordlessJwtAsync("jwt", "refresh");

            Assert.Equal(401, refresh.GetRawResponse().Status);
            Assert.Null(refresh.Value);
            Assert.Equal(401, passwordless.GetRawResponse().Status);
            var failure = await Assert.ThrowsAsync<RequestFailedException>(() => client.GetUserPremiumInfoAsync());
            Assert.Equal(401, failure.Status);
        }

        [Fact]
        public async Task AForcedUpdateCarriesTheDownloadUrlInTheException()
        {
            var client = ClientAnswering(() =>
            {
                var response = new HttpResponseMessage((HttpStatusCode)426);
                // The test expects the header's value in the exception's Data, keyed by the same
                // header name.
                response.Headers.Add("taltatra-appdownloadurl", "https://store.example/app");
                return response;
            });

            var failure = await Assert.ThrowsAsync<RequestFailedException>(() => client.CheckAppVersionAsync());

            Assert.Equal(426, failure.Status);
            Assert.Equal("https://store.example/app", failure.Data["taltatra-appdownloadurl"]);
        }

        [Fact]
        public void ModelsRoundTripThroughTheNewtonsoftCacheResolver()
        {
            var settings = new JsonSerializerSettings { ContractResolver = new AutoRestNewtonsoftResolver() };
            var createdAt = new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.FromHours(2));
            // An offset of +02:00 and a byte array are both set, so the round trip has to keep the
            // offset and the bytes' contents.
            var user = new User(Guid.NewGuid(), "anonymous|1", "nick", false, createdAt, createdAt, createdAt, "anonymous", true, true, new byte[] { 1, 2 }) { Email = "a@b.c" };

            var json = JsonConvert.SerializeObject(user, settings);
            var back = JsonConvert.DeserializeObject<User>(json, settings);

            // The expected text is the ISO 8601 round-trip form, with seven fractional digits and
            // the original offset rather than a conversion to UTC.
            Assert.Contains("\"createdAt\":\"2024-05-06T07:08:09.0000000+02:00\"", json);
            Assert.Equal(user.Id, back.Id);
            Assert.Equal(createdAt, back.CreatedAt);
            Assert.Equal("a@b.c", back.Email);
            Assert.Equal(new byte[] { 1, 2 }, back.Timestamp);
        }

        [Fact]
        public void NullModelsRoundTripThroughTheNewtonsoftCacheResolver()
        {
            var settings = new JsonSerializerSettings { ContractResolver = new AutoRestNewtonsoftResolver() };

            // Serializing null with the explicit type User writes JSON null, which must read back
            // as null; a list holding one null element must come back as a one-element list
            // holding null.
            var user = JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(null, typeof(User), settings), settings);
            var accomplishments = JsonConvert.DeserializeObject<List<ClientAccomplishment>>(JsonConvert.SerializeObject(new List<ClientAccomplishment> { null }, settings), settings);

            Assert.Null(user);
            Assert.Equal(new ClientAccomplishment[] { null }, accomplishments);
        }
    }
}
