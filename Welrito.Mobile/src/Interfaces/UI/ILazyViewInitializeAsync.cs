/*
 * Defines one cancellable asynchronous initialization step that receives Prism navigation
 * parameters.
 */
using Prism.Navigation;

namespace Welrito.Mobile.Interfaces.UI;

public interface ILazyViewInitializeAsync
{
    Task InitializeAsync(INavigationParameters navigationParameters, CancellationToken cancellationToken);
}
