// Stand-in for Akavache's InMemoryBlobCache (not served): the same store, kept in a dictionary.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;

namespace Akavache
{
    public class InMemoryBlobCache : IBlobCache
    {
        private readonly Dictionary<string, (byte[] Data, DateTimeOffset? ExpiresAt)> _entries =
            new Dictionary<string, (byte[] Data, DateTimeOffset? ExpiresAt)>();

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null) =>
            Run.Now(() =>
            {
                lock (_entries)
                {
                    _entries[key] = (data, absoluteExpiration);
                }

                return Unit.Default;
            });

        public IObservable<byte[]> Get(string key) =>
            Run.Now(() =>
            {
                lock (_entries)
                {
                    if (_entries.TryGetValue(key, out var entry))
                    {
                        if (!Run.IsExpired(entry.ExpiresAt))
                        {
                            return entry.Data;
                        }

                        _entries.Remove(key);
                    }
                }

                throw new KeyNotFoundException("The given key '" + key + "' was not present in the cache.");
            });

        public IObservable<Unit> Invalidate(string key) =>
            Run.Now(() =>
            {
                lock (_entries)
                {
                    _entries.Remove(key);
                }

                return Unit.Default;
            });

        public IObservable<Unit> InvalidateAll() =>
            Run.Now(() =>
            {
                lock (_entries)
                {
                    _entries.Clear();
                }

                return Unit.Default;
            });

        public IObservable<Unit> Flush() => Run.Now(() => Unit.Default);

        public IObservable<Unit> Vacuum() =>
            Run.Now(() =>
            {
                lock (_entries)
                {
                    foreach (var key in _entries.Where(e => Run.IsExpired(e.Value.ExpiresAt)).Select(e => e.Key).ToList())
                    {
                        _entries.Remove(key);
                    }
                }

                return Unit.Default;
            });

        /// <summary>
        /// In this stub, Dispose only empties the dictionary and the store stays usable. Akavache's
        /// InMemoryBlobCache instead marks itself disposed, after which its operations fail with
        /// ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            lock (_entries)
            {
                _entries.Clear();
            }
        }
    }
}
