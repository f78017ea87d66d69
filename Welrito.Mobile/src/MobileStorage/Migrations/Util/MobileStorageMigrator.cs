/*
 * Brings four storages up to date by running pending migrations from the registry, in the fixed
 * order shared, shared secure, local, local secure. Each storage keeps its own number under the
 * key "version": a missing key is first written as 0, then each registered migration with a higher
 * Version runs in ascending order and the key is advanced after each step. A failure in one
 * storage is logged and does not stop the next, while cancellation is checked between storages and
 * after each step.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    public class MobileStorageMigrator : IMobileStorageMigrator
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Key under which each storage records the Version of the last applied step, as a decimal
        /// string.
        /// </summary>
        private const string VersionKey = "version";

        private readonly IMobileStorageFactory _mobileStorageFactory;
        private readonly IMobileStorageMigrationRegistry _mobileStorageMigrationRegistry;

        public MobileStorageMigrator(IMobileStorageFactory mobileStorageFactory, IMobileStorageMigrationRegistry mobileStorageMigrationRegistry)
        {
            _mobileStorageFactory = mobileStorageFactory;
            _mobileStorageMigrationRegistry = mobileStorageMigrationRegistry;
        }

        /// <summary>
        /// Each storage's migration is wrapped separately, so an exception (including an
        /// OperationCanceledException from inside a step) is logged and the run goes on to the
        /// cancellation check that follows.
        /// </summary>
        public async Task MigrateAsync(CancellationToken cancellationToken)
        {
            try
            {
                await MigrateSharedStorageAsync(cancellationToken);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            // Rethrows when cancellation was requested, including when the shared migration itself
            // stopped on the token and its exception was logged above, so later storages are
            // skipped.
            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                await MigrateSharedSecureStorageAsync(cancellationToken);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                await MigrateLocalStorageAsync(cancellationToken);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            cancellationToken.ThrowIfCancellationRequested();

            try
            {
                await MigrateLocalSecureStorageAsync(cancellationToken);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private async Task MigrateLocalStorageAsync(CancellationToken cancellationToken)
        {
            var storage = _mobileStorageFactory.LocalStorage;

            var versionStr = storage.GetString(VersionKey);
            // On first run the key is absent, so 0 is stored; a storage at 0 then receives every
            // migration with Version 1 or more.
            if (versionStr == null)
            {
                storage.SetString(VersionKey, 0.ToString());
            }
            // Rereads the stored value; int.Parse throws on a non-numeric value, which
            // MigrateAsync catches and logs, skipping this storage.
            versionStr = storage.GetString(VersionKey);
            var version = int.Parse(versionStr);

            // Example: stored version 2 and registered Versions 3, 1, 4 give the run order 3 then
            // 4. Sorting uses the Version property, not CompareTo, and two migrations with the
            // same Version both run.
            var migrations = _mobileStorageMigrationRegistry
                .GetLocalStorageMigrations()
                .OrderBy(m => m.Version)
                .Where(m => m.Version > version);

            foreach (var migration in migrations)
            {
                await migration.MigrateAsync(storage, cancellationToken);
                // Checked after a step and before recording it, so a step that finished while
                // cancellation was requested is not marked applied and runs again on the next
                // call.
                cancellationToken.ThrowIfCancellationRequested();
                // Recording after each step means a failure in one step leaves the version at the
                // previous step, so the next run resumes from the failed one.
                storage.SetString(VersionKey, migration.Version.ToString());
            }
        }

        /// <summary>
        /// Same sequence as MigrateLocalStorageAsync, but against the asynchronous secure storage,
        /// with the token passed to each read and write.
        /// </summary>
        private async Task MigrateLocalSecureStorageAsync(CancellationToken cancellationToken)
        {
            var storage = _mobileStorageFactory.LocalSecureStorage;

            var versionStr = await storage.GetStringAsync(VersionKey, cancellationToken);
            if (versionStr == null)
            {
                await storage.SetStringAsync(VersionKey, 0.ToString(), cancellationToken);
            }
            versionStr = await storage.GetStringAsync(VersionKey, cancellationToken);
            var version = int.Parse(versionStr);

            var migrations = _mobileStorageMigrationRegistry
                .GetLocalSecureStorageMigrations()
                .OrderBy(m => m.Version)
                .Where(m => m.Version > version);

            foreach (var migration in migrations)
            {
                await migration.MigrateAsync(storage, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                await storage.SetStringAsync(VersionKey, migration.Version.ToString(), cancellationToken);
            }
        }

        /// <summary>
        /// Same sequence as MigrateLocalStorageAsync on the shared storage; MigrateAsync runs this
        /// one first.
        /// </summary>
        private async Task MigrateSharedStorageAsync(CancellationToken cancellationToken)
        {
            var storage = _mobileStorageFactory.SharedStorage;

            var versionStr = storage.GetString(VersionKey);
            if (versionStr == null)
            {
                storage.SetString(VersionKey, 0.ToString());
            }
            versionStr = storage.GetString(VersionKey);
            var version = int.Parse(versionStr);

            var migrations = _mobileStorageMigrationRegistry
                .GetSharedStorageMigrations()
                .OrderBy(m => m.Version)
                .Where(m => m.Version > version);

            foreach (var migration in migrations)
            {
                await migration.MigrateAsync(storage, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                storage.SetString(VersionKey, migration.Version.ToString());
            }
        }

        /// <summary>
        /// Same sequence as MigrateLocalSecureStorageAsync on the shared secure storage;
        /// MigrateAsync runs this one second.
        /// </summary>
        private async Task MigrateSharedSecureStorageAsync(CancellationToken cancellationToken)
        {
            var storage = _mobileStorageFactory.SharedSecureStorage;

            var versionStr = await storage.GetStringAsync(VersionKey, cancellationToken);
            if (versionStr == null)
            {
                await storage.SetStringAsync(VersionKey, 0.ToString(), cancellationToken);
            }
            versionStr = await storage.GetStringAsync(VersionKey, cancellationToken);
            var version = int.Parse(versionStr);

            var migrations = _mobileStorageMigrationRegistry
                .GetSharedSecureStorageMigrations()
                .OrderBy(m => m.Version)
                .Where(m => m.Version > version);

            foreach (var migration in migrations)
            {
                await migration.MigrateAsync(storage, cancellationToken);
                cancellationToken.ThrowIfCancellationRequested();
                await storage.SetStringAsync(VersionKey, migration.Version.ToString(), cancellationToken);
            }
        }
    }
}
