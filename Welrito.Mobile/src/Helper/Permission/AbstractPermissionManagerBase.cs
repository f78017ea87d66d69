/*
 * Base for permission managers: subclasses supply a status check that answers granted or not, and
 * a request whose result is nullable, using the injected dialog service.
 */
using System.Threading.Tasks;
using Prism.Services;

namespace Welrito.Mobile.Helper.Permission
{
    public abstract class AbstractPermissionManagerBase
    {
        protected readonly IPageDialogService PageDialogService;

        public abstract Task<bool> CheckPermissionStatusAsync();

        protected abstract Task<bool?> RequestPermissionsAsync();

        public AbstractPermissionManagerBase(IPageDialogService pageDialogService)
        {
            PageDialogService = pageDialogService;
        }
    }
}
