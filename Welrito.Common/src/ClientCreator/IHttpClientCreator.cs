/*
 * Lets callers obtain HttpClient instances through an interface instead of constructing them.
 */
using System.Net.Http;

namespace Welrito.Common.ClientCreator
{
    public interface IHttpClientCreator
    {
        HttpClient Create();
    }
}
