// Stand-in for Akavache's BlobCache and Registrations (not served): the shared stores. LocalMachine,
// UserAccount and Secure are SQLite files under the local application data folder, in a folder
// named by Registrations.Start, so their data outlives the process; InMemory does not.
using System;
using System.IO;
using System.Reflection;
using Akavache.Sqlite3;

namespace Akavache
{
    public static class BlobCache
    {
        private static readonly object Gate = new object();
        private static IBlobCache _localMachine;
        private static IBlobCache _userAccount;
        private static IBlobCache _secure;
        private static IBlobCache _inMemory;

        internal static string ApplicationName { get; set; } = Assembly.GetEntryAssembly()?.GetName().Name ?? "Akavache";

        /// <summary>When set, DateTime values are stored and read back with this kind.</summary>
        public static DateTimeKind? ForcedDateTimeKind { get; set; }

        public static IBlobCache LocalMachine => Persistent(ref _localMachine, "blobs.db");

        public static IBlobCache UserAccount => Persistent(ref _userAccount, "userblobs.db");

        /// <summary>Kept in a file of its own; this stand-in does not encrypt it.</summary>
        public static IBlobCache Secure => Persistent(ref _secure, "secret.db");

        public static IBlobCache InMemory
        {
            get
            {
                lock (Gate)
                {
                    return _inMemory ??= new InMemoryBlobCache();
                }
            }
        }

        private static IBlobCache Persistent(ref IBlobCache cache, string fileName)
        {
            lock (Gate)
            {
                // The path is worked out when the file is opened, so a store taken before
                // Registrations.Start still lands in the application's folder.
                return cache ??= new SQLitePersistentBlobCache(() => Path.Combine(CacheDirectory(), fileName));
            }
        }

        private static string CacheDirectory()
        {
            var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            if (string.IsNullOrEmpty(root))
            {
                root = AppContext.BaseDirectory;
            }

            return Path.Combine(root, ApplicationName, "BlobCache");
        }
    }

    public static class Registrations
    {
        /// <summary>Names the application, and so the folder that holds the persistent stores.</summary>
        public static void Start(string applicationName)
        {
            if (string.IsNullOrWhiteSpace(applicationName))
            {
                throw new ArgumentException("An application name is needed", nameof(applicationName));
            }

            BlobCache.ApplicationName = applicationName;
        }
    }
}
