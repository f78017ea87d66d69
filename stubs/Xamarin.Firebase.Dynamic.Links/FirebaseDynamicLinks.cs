// Stand-in for the Firebase dynamic links binding: the pending link of an intent is the "link"
// query parameter of the intent's data (a long dynamic link), else the data itself (an app link on
// the links domain is its own deep link); an intent without data has none (a null result).
using System;
using System.Linq;
using Android.Content;

namespace Firebase.DynamicLinks
{
    public class PendingDynamicLinkData : Java.Lang.Object
    {
        public PendingDynamicLinkData(Android.Net.Uri link)
        {
            Link = link;
        }

        public Android.Net.Uri Link { get; }
    }

    public class FirebaseDynamicLinks : Java.Lang.Object
    {
        private static readonly Lazy<FirebaseDynamicLinks> Default = new Lazy<FirebaseDynamicLinks>(() => new FirebaseDynamicLinks());

        public static FirebaseDynamicLinks Instance => Default.Value;

        public global::Android.Gms.Tasks.Task GetDynamicLink(Intent intent)
        {
            var data = intent?.Data?.ToString();
            string link = null;
            if (data != null && System.Uri.TryCreate(data, UriKind.Absolute, out var uri))
            {
                link = uri.Query.TrimStart('?').Split('&')
                    .Select(p => p.Split(new[] { '=' }, 2))
                    .Where(p => p.Length == 2 && p[0] == "link")
                    .Select(p => System.Uri.UnescapeDataString(p[1]))
                    .FirstOrDefault() ?? data;
            }

            return global::Android.Gms.Tasks.Task.FromResult(link == null ? null : new PendingDynamicLinkData(Android.Net.Uri.Parse(link)));
        }
    }
}
