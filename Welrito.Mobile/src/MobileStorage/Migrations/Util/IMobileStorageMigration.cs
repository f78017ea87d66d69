using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    /// <summary>
    /// Interface <see cref="IMobileStorageMigration{TMobileStorage}.MigrateAsync"/>.
    ///
    /// Implementations should provide additional constructor taking the dependencies of the migration. Therefore each migration has to be registered in <see cref="MobileStorageMigrationRegistry"/>.
    /// </summary>
    public interface IMobileStorageMigration<in TSelf> : IComparable<TSelf>
    {
        /// <summary>
        /// Version is the order key; each migration must also be registered in the registry.
        /// </summary>
        int Version { get; }

        Task MigrateAsync(IMobileStorage mobileStorage, CancellationToken cancellationToken);
    }
}
