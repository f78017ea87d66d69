// Stand-in for Akavache.Sqlite3 (not served): SqlRawPersistentBlobCache keeps the store in one SQLite
// file through sqlite-net-pcl; SQLitePersistentBlobCache is the kind BlobCache hands out; SQLite
// errors surface as Akavache.Sqlite3.Internal.SQLiteException, which the callers catch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using SQLite;

namespace Akavache.Sqlite3
{
    public class SqlRawPersistentBlobCache : IBlobCache
    {
        private readonly Func<string> _databaseFile;
        private readonly object _gate = new object();
        private SQLiteConnection _connection;
        private string _openFile;

        public SqlRawPersistentBlobCache(string databaseFile) : this(() => databaseFile)
        {
        }

        internal SqlRawPersistentBlobCache(Func<string> databaseFile)
        {
            _databaseFile = databaseFile;
        }

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null) =>
            Use(c => c.InsertOrReplace(new CacheElement
            {
                Key = key,
                Value = data,
                ExpiresAtUtcTicks = absoluteExpiration?.UtcTicks,
            }));

        public IObservable<byte[]> Get(string key) =>
            Run.Now(() => Locked(c =>
            {
                var element = c.Find<CacheElement>(key);
                if (element != null && Run.IsExpired(ToDate(element.ExpiresAtUtcTicks)))
                {
                    c.Delete<CacheElement>(key);
                    element = null;
                }

                return element?.Value ?? throw new KeyNotFoundException("The given key '" + key + "' was not present in the cache.");
            }));

        public IObservable<Unit> Invalidate(string key) => Use(c => c.Delete<CacheElement>(key));

        public IObservable<Unit> InvalidateAll() => Use(c => c.DeleteAll<CacheElement>());

        // Each write is committed when it is made, so nothing is left to write out.
        public IObservable<Unit> Flush() => Use(c => 0);

        public IObservable<Unit> Vacuum() =>
            Use(c =>
            {
                c.Execute("DELETE FROM CacheElement WHERE ExpiresAtUtcTicks IS NOT NULL AND ExpiresAtUtcTicks <= ?", DateTimeOffset.UtcNow.UtcTicks);
                return c.Execute("VACUUM");
            });

        public void Dispose()
        {
            lock (_gate)
            {
                // A later call opens the file again here, whereas Akavache's class answers calls
                // made after Dispose with an ObjectDisposedException.
                _connection?.Dispose();
                _connection = null;
            }
        }

        private static DateTimeOffset? ToDate(long? utcTicks) =>
            utcTicks.HasValue ? new DateTimeOffset(utcTicks.Value, TimeSpan.Zero) : (DateTimeOffset?)null;

        private IObservable<Unit> Use(Func<SQLiteConnection, int> work) =>
            Run.Now(() =>
            {
                Locked(work);
                return Unit.Default;
            });

        private T Locked<T>(Func<SQLiteConnection, T> work)
        {
            lock (_gate)
            {
                try
                {
                    var file = _databaseFile();
                    // The file name is asked for again on every call, and a changed name closes
                    // the open connection and opens the new file; Akavache's own class opens its
                    // one file when it is built.
                    if (_connection == null || _openFile != file)
                    {
                        _connection?.Dispose();
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                        _connection = new SQLiteConnection(file);
                        _connection.CreateTable<CacheElement>();
                        _openFile = file;
                    }

                    return work(_connection);
                }
                catch (SQLite.SQLiteException e)
                {
                    throw new Internal.SQLiteException(e.Message, e);
                }
            }
        }

        [Table("CacheElement")]
        private class CacheElement
        {
            [PrimaryKey]
            public string Key { get; set; }

            public byte[] Value { get; set; }

            public long? ExpiresAtUtcTicks { get; set; }
        }
    }

    public class SQLitePersistentBlobCache : SqlRawPersistentBlobCache
    {
        public SQLitePersistentBlobCache(string databaseFile) : base(databaseFile)
        {
        }

        internal SQLitePersistentBlobCache(Func<string> databaseFile) : base(databaseFile)
        {
        }
    }
}

namespace Akavache.Sqlite3.Internal
{
    public class SQLiteException : Exception
    {
        public SQLiteException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
