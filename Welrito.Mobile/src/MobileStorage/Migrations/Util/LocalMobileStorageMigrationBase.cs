/*
 * Base for one migration step of the local non-secure storage: a subclass supplies its target
 * Version and the MigrateAsync work. MobileStorageMigrator runs each step whose Version is above
 * the stored one, in ascending Version order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    public abstract class LocalMobileStorageMigrationBase : IMobileStorageMigration<LocalMobileStorageMigrationBase>
    {
        public abstract int Version { get; }

        public abstract Task MigrateAsync(IMobileStorage localStorage, CancellationToken cancellationToken);

        protected readonly IMobileStorageFactory MobileStorageFactory;

        protected LocalMobileStorageMigrationBase(IMobileStorageFactory mobileStorageFactory)
        {
            MobileStorageFactory = mobileStorageFactory;
        }

        public int CompareTo(LocalMobileStorageMigrationBase other)
        {
            // other must not be null, since its Version is read directly.
            return Version.CompareTo(other.Version);
        }
    }
}
