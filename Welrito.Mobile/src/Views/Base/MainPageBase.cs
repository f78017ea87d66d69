/*
 * Base page that passes PrismPageBase an NLog logger for the current class.
 */
using Welrito.Mobile.ViewModels.Base;
namespace Welrito.Mobile.Views.Base;
public class MainPageBase : PrismPageBase
{
    protected MainPageBase() : base(NLog.LogManager.GetCurrentClassLogger())
    {}
}
