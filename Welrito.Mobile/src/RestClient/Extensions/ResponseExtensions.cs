/*
 * Status checks for Azure SDK responses: the generic overloads read the raw response's status, and
 * the ensure method turns a non-2xx status into a RequestFailedException.
 */
using Azure;

namespace Welrito.Mobile.RestClient.Extensions
{
    public static class ResponseExtensions
    {
        /// <summary>
        /// True for a 2xx status.
        /// </summary>
        public static bool IsSuccessStatusCode(this Response response)
        {
            // Both bounds are inclusive: 200 and 299 pass, while 199 and 300 fail.
            return response.Status >= 200 && response.Status <= 299;
        }

        public static bool IsSuccessStatusCode<T>(this Response<T> response)
        {
            return response.GetRawResponse().IsSuccessStatusCode();
        }

        /// <summary>
        /// Throws RequestFailedException for a status outside 2xx.
        /// </summary>
        public static void EnsureSuccessStatusCode<T>(this Response<T> response)
        {
            if (!response.IsSuccessStatusCode())
            {
                throw new RequestFailedException(response.GetRawResponse());
            }
        }
    }
}
