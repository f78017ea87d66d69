/*
 * Supplies the migration lists that MobileStorageMigrator applies to each of the four storages.
 * Every list here is empty, so a migration run only writes version 0 into storages that have no
 * version yet.
 */
using System.Collections.Generic;
using Welrito.Mobile.MobileStorage.Migrations.Util;

namespace Welrito.Mobile.MobileStorage.Migrations
{
    public class MobileStorageMigrationRegistry : IMobileStorageMigrationRegistry
    {
        private readonly IMobileStorageFactory _mobileStorageFactory;

        public MobileStorageMigrationRegistry(IMobileStorageFactory mobileStorageFactory)
        {
            _mobileStorageFactory = mobileStorageFactory;
        }

        public IEnumerable<LocalMobileStorageMigrationBase> GetLocalStorageMigrations()
        {
            // yield break makes this an iterator that returns an empty sequence; migrations are
            // listed as yield return entries.
            yield break;
        }

        public IEnumerable<SharedMobileStorageMigrationBase> GetSharedStorageMigrations()
        {
            yield break;
        }

        public IEnumerable<LocalSecureMobileStorageMigrationBase> GetLocalSecureStorageMigrations()
        {
            yield break;
        }

        public IEnumerable<SharedSecureMobileStorageMigrationBase> GetSharedSecureStorageMigrations()
        {
            yield break;
        }
    }
}
