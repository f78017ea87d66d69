/*
 * Contract for opening a named resource file as a stream.
 */
using System.IO;

namespace Welrito.Mobile.Common
{
    public interface IStreamResourceLoader
    {
        Stream OpenStream(string fileName);
    }
}
