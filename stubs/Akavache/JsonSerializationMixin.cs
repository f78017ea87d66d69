// Stand-in for Akavache's object and download helpers (not served): objects are stored as JSON,
// written with the JsonSerializerSettings registered in Splat's locator when there are any (the app
// registers its own before Registrations.Start); DownloadUrl keeps each download under its URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Splat;

namespace Akavache
{
    public static class JsonSerializationMixin
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            byte[] data;
            try
            {
                using var writer = new StringWriter();
                CreateSerializer().Serialize(writer, value, typeof(T));
                data = Encoding.UTF8.GetBytes(writer.ToString());
            }
            catch (Exception e)
            {
                return Observable.Throw<Unit>(e);
            }

            return blobCache.Insert(key, data, absoluteExpiration);
        }

        /// <summary>Fails with KeyNotFoundException when nothing (unexpired) is kept under the key.</summary>
        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key) =>
            blobCache.Get(key).Select(data =>
            {
                using var reader = new StringReader(Encoding.UTF8.GetString(data));
                return (T)CreateSerializer().Deserialize(reader, typeof(T));
            });

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key) => blobCache.Invalidate(key);

        /// <summary>Returns the kept object, or fetches, keeps (until expirationAt) and returns a new one.</summary>
        public static IObservable<T> GetOrFetchObject<T>(this IBlobCache blobCache, string key, Func<Task<T>> fetchFunc, DateTimeOffset? expirationAt = null) =>
            GetOrFetchAsync(blobCache, key, fetchFunc, expirationAt).ToObservable();

        private static async Task<T> GetOrFetchAsync<T>(IBlobCache blobCache, string key, Func<Task<T>> fetchFunc, DateTimeOffset? expirationAt)
        {
            try
            {
                return await blobCache.GetObject<T>(key);
            }
            catch (KeyNotFoundException)
            {
            }

            var value = await fetchFunc().ConfigureAwait(false);
            await blobCache.InsertObject(key, value, expirationAt);
            return value;
        }

        private static JsonSerializer CreateSerializer()
        {
            var settings = Locator.Current.GetService<JsonSerializerSettings>();
            var serializer = settings == null ? JsonSerializer.CreateDefault() : JsonSerializer.Create(settings);
            switch (BlobCache.ForcedDateTimeKind)
            {
                case DateTimeKind.Utc:
                    serializer.DateTimeZoneHandling = DateTimeZoneHandling.Utc;
                    break;
                case DateTimeKind.Local:
                    serializer.DateTimeZoneHandling = DateTimeZoneHandling.Local;
                    break;
                case DateTimeKind.Unspecified:
                    serializer.DateTimeZoneHandling = DateTimeZoneHandling.Unspecified;
                    break;
            }

            return serializer;
        }
    }

    public static class HttpMixin
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>Returns the bytes kept under the URL, else downloads them and keeps them under it.</summary>
        public static IObservable<byte[]> DownloadUrl(this IBlobCache blobCache, string url) =>
            DownloadAsync(blobCache, url).ToObservable();

        private static async Task<byte[]> DownloadAsync(IBlobCache blobCache, string url)
        {
            try
            {
                return await blobCache.Get(url);
            }
            catch (KeyNotFoundException)
            {
            }

            var data = await Client.GetByteArrayAsync(url).ConfigureAwait(false);
            await blobCache.Insert(url, data);
            return data;
        }
    }
}
