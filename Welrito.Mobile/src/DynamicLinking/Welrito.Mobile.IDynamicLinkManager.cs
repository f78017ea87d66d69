/*
 * Contract for building deep link Uris and sharing links on iOS.
 */
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Welrito.Mobile.DynamicLinking
{
    public interface IDynamicLinkManager
    {
        /// <summary>
        /// Only payload carries the Required annotation, not preStorePageInfo.
        /// </summary>
        Task<Uri> CreateDeepLinkAsync([Required] DynamicLinkPayload payload, DynamicLinkPreStorePageInfo preStorePageInfo);
        Task ShareLinkOnIosAsync(string title, string subtitle, Uri url, string imagerUrl);
    }
}
