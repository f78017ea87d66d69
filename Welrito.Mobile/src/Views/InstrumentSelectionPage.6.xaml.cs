using System.Reactive.Linq;
using System.Reactive.Subjects;
using Prism.Behaviors;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Common.Models;
using Welrito.Mobile.Helpers;
using Welrito.Mobile.Model;
using Welrito.Mobile.RestClient.Models;
using Welrito.Mobile.RestClient.Services;
using Welrito.Mobile.ViewModels;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views
{
    public partial class InstrumentSelectionPage : PrismPageBase
    {
    }
}
