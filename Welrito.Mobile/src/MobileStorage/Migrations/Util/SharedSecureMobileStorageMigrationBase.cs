/*
 * Base for one migration step of the shared secure storage: a subclass supplies its target Version
 * and the MigrateAsync work against the asynchronous secure storage. MobileStorageMigrator runs
 * each step whose Version is above the stored one, in ascending order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    public abstract class SharedSecureMobileStorageMigrationBase : ISecureMobileStorageMigration<SharedSecureMobileStorageMigrationBase>
    {
        public abstract int Version { get; }

        public abstract Task MigrateAsync(ISecureMobileStorage secureMobileStorage, CancellationToken cancellationToken);

        protected readonly IMobileStorageFactory MobileStorageFactory;

        protected SharedSecureMobileStorageMigrationBase(IMobileStorageFactory mobileStorageFactory)
        {
            MobileStorageFactory = mobileStorageFactory;
        }

        public int CompareTo(SharedSecureMobileStorageMigrationBase other)
        {
            // other must not be null, since its Version is read directly.
            return Version.CompareTo(other.Version);
        }
    }
}
