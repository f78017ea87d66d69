/*
 * Contract for running mobile storage migrations as one awaitable operation that accepts a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Welrito.Mobile.Logging;
using Welrito.Mobile.MobileStorage.Security;
using Welrito.Mobile.MobileStorage.Security.Encryption;

namespace Welrito.Mobile.MobileStorage.Migrations.Util
{
    public interface IMobileStorageMigrator
    {
        Task MigrateAsync(CancellationToken cancellationToken);
    }
}
