/*
 * Creates the login popup, handing its base a logger named for this class.
 */
using NLog;
using Prism.Navigation;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.PWLess;

public partial class LoginPopupPage : PrismPopupPageBase
{
    public LoginPopupPage() : base(LogManager.GetCurrentClassLogger())
    {
        // Loads the popup's XAML layout.
        InitializeComponent();
    }
}
