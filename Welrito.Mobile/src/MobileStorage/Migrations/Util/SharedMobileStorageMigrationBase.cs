/*
 * Base for one migration step of the shared non-secure storage: a subclass supplies its target
 * Version and the MigrateAsync work. MobileStorageMigrator runs each step whose Version is above
 * the stored one, in ascending Version order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    public abstract class SharedMobileStorageMigrationBase : IMobileStorageMigration<SharedMobileStorageMigrationBase>
    {
        public abstract int Version { get; }

        public abstract Task MigrateAsync(IMobileStorage mobileStorage, CancellationToken cancellationToken);

        protected readonly IMobileStorageFactory MobileStorageFactory;

        protected SharedMobileStorageMigrationBase(IMobileStorageFactory mobileStorageFactory)
        {
            MobileStorageFactory = mobileStorageFactory;
        }

        public int CompareTo(SharedMobileStorageMigrationBase other)
        {
            // other must not be null, since its Version is read directly.
            return Version.CompareTo(other.Version);
        }
    }
}
