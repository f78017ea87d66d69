/*
 * Credentials type with no overrides, so requests pass through without added authentication.
 */
using System.Net.Http;
using Microsoft.Rest;

namespace Welrito.Mobile.Auth
{
    internal class NoCredentials : ServiceClientCredentials
    {
    }
}
