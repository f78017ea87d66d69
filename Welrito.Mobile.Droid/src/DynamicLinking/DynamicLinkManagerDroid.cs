using System;
using System.Threading.Tasks;
using Welrito.Mobile.DynamicLinking;

namespace Welrito.Mobile.Droid.DynamicLinking
{
    /// <summary>
    /// Android shares links through the share sheet (DynamicLinkShareManager); the iOS share path
    /// does not exist here.
    /// </summary>
    public class DynamicLinkManagerDroid : DynamicLinkManagerBase
    {
        public override Task ShareLinkOnIosAsync(string title, string subtitle, Uri url, string imagerUrl)
        {
            throw new PlatformNotSupportedException("iOS link sharing is not available on Android");
        }
    }
}
