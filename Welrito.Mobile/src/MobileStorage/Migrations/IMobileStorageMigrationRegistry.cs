/*
 * Lists the migrations for each of four storage kinds: local, shared, local secure and shared
 * secure. Each list is typed to its own migration base class.
 */
using System.Collections.Generic;
using Welrito.Mobile.MobileStorage.Migrations.Util;

namespace Welrito.Mobile.MobileStorage.Migrations
{
    public interface IMobileStorageMigrationRegistry
    {
        IEnumerable<LocalMobileStorageMigrationBase> GetLocalStorageMigrations();

        IEnumerable<SharedMobileStorageMigrationBase> GetSharedStorageMigrations();

        IEnumerable<LocalSecureMobileStorageMigrationBase> GetLocalSecureStorageMigrations();

        IEnumerable<SharedSecureMobileStorageMigrationBase> GetSharedSecureStorageMigrations();
    }
}
