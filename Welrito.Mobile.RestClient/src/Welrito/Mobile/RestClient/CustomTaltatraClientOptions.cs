/*
 * Sets client options for service version Vv3_9 with fixed-delay retries: up to 5 retries spaced
 * 100 ms apart, and each attempt allowed 20 seconds before a network timeout.
 */
using System;
using Welrito.Mobile.RestClient.Proxy;

namespace Welrito.Mobile.RestClient
{
    public class CustomTaltatraClientOptions : TaltatraClientOptions
    {
        public CustomTaltatraClientOptions() : base(ServiceVersion.Vv3_9)
        {
            Retry.NetworkTimeout = TimeSpan.FromSeconds(20);
            Retry.MaxRetries = 5;
            Retry.Delay = TimeSpan.FromMilliseconds(100);

            #pragma warning disable
            Retry.Mode = Azure.Core.RetryMode.Fixed;
            #pragma warning restore
        }
    }
}
