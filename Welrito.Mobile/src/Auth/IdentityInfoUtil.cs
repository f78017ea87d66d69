/*
 * Stores, loads and deletes the single IdentityInfo record under one key in Akavache's encrypted
 * BlobCache.Secure. Writes and removals are followed by Flush, so the change reaches storage
 * before the task completes. FetchAsync returns the type's default when nothing is stored.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Welrito.Mobile.LocalCache;

namespace Welrito.Mobile.Auth
{
	public static class IdentityInfoUtil
	{
		public static async Task PersistAsync(this IdentityInfo identityInfo)
		{
			// ObjectCache je nakešovan jen v paměti a nesurvive při killnutí aplikace, proto tam ukládám jen přes BlobCache
			IObservable<Unit> insertCompleted = BlobCache.Secure.InsertObject("IdentityInfo", identityInfo);
			await insertCompleted;
			IObservable<Unit> flushCompleted = BlobCache.Secure.Flush();
			await flushCompleted;
		}

		public static async Task<IdentityInfo> FetchAsync()
		{
			return await BlobCache.Secure.GetObjectOrDefaultAsync<IdentityInfo>("IdentityInfo");
		}

		public static async Task RemovePersistedInfoAsync()
		{
			IObservable<Unit> insertCompleted = BlobCache.Secure.InvalidateObject<IdentityInfo>("IdentityInfo");
			await insertCompleted;
			IObservable<Unit> flushCompleted = BlobCache.Secure.Flush();
			await flushCompleted;
		}
	}
}
