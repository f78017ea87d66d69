/*
 * Main page view model that only passes its services and a class logger to the base class.
 */
using NLog;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels.MainPage;

public class PianoMainPageViewModel : PrismViewModelBase
{
    public PianoMainPageViewModel(BaseServicesProvider baseServicesProvider)
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
    }
}
