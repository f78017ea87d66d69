/*
 * Opens a named file from the app's packaged assets through the current activity; the caller must
 * dispose the returned stream.
 */
using System.IO;
using Plugin.CurrentActivity;
using Welrito.Mobile.Common;

namespace Welrito.Mobile.Droid.Impl
{
    public class StreamResourceLoaderDroid : IStreamResourceLoader
    {
        public Stream OpenStream(string fileName)
        {
            return CrossCurrentActivity.Current.Activity.Resources.Assets.Open(fileName);
        }
    }
}
