using Welrito.Mobile.Services.AbstractionLayerService;
using Welrito.Mobile.Services.CredentialsService;
using Welrito.Mobile.Services.DialogService;
using Welrito.Mobile.Services.NavigationService;
using Welrito.Mobile.Services.Storage;


namespace Welrito.Mobile.Services.LoginService
{
    public partial class WindowsLoginService : LoginService
	{
    }
}
