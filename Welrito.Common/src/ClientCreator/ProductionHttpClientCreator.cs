/*
 * Implements the client factory by returning a new HttpClient on each call.
 */
using Welrito.Common.ClientCreator;
using System.Net.Http;

namespace Welrito.Common.ClientCreator
{
    public class ProductionHttpClientCreator : IHttpClientCreator
    {
        public HttpClient Create() =>
            new HttpClient();
    }
}
