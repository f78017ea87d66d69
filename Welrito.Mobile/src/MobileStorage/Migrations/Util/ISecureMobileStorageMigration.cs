/*
 * Describes one versioned migration step over secure storage; IComparable on its own type lets a
 * set of steps be sorted before they run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.Logging;
using Welrito.Mobile.MobileStorage.Security;
using Welrito.Mobile.ViewModels._Helper.LocalStorage;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    public interface ISecureMobileStorageMigration<in TSelf> : IComparable<TSelf>
    {
        int Version { get; }
        Task MigrateAsync(ISecureMobileStorage secureMobileStorage, CancellationToken cancellationToken);
    }
}
