using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Welrito.Mobile.Notifications;

namespace Welrito.Mobile.DynamicLinking
{
    /// <summary>
    /// Deep links: a link's query parameters are the payload (e.g. navigation-path), its path the
    /// landing page. A link that opened the app is handed on as a dynamic-link notification payload.
    /// </summary>
    public abstract class DynamicLinkManagerBase : IDynamicLinkManager
    {
        protected const string LinkHost = "app-links.example";

        public static void SetDataLink(string uriString, NotificationConfidence notificationConfidence)
        {
            var query = HttpUtility.ParseQueryString(new Uri(uriString).Query);
            var properties = query.AllKeys.Where(key => key != null).ToDictionary(key => key, key => query[key]);
            NotificationPayloadManager.AddPayload(new NotificationPayload(NotificationSource.DynamicLink, properties, false, notificationConfidence));
        }

        public virtual Task<Uri> CreateDeepLinkAsync(DynamicLinkPayload payload, DynamicLinkPreStorePageInfo preStorePageInfo)
        {
            var query = string.Join("&", payload.Parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            return Task.FromResult(new UriBuilder("https", LinkHost) { Path = payload.LandingPage, Query = query }.Uri);
        }

        public abstract Task ShareLinkOnIosAsync(string title, string subtitle, Uri url, string imagerUrl);
    }
}
