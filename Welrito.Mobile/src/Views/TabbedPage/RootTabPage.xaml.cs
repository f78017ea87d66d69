/*
 * Builds a tab page's tabs from navigation parameters. Each "createTab" value is resolved by name
 * from the Prism container, and the results that are CustomTabView instances become the children,
 * in the order requested. SelectTab then picks the tab whose type name matches "selectedTab",
 * logging an error when none matches, and otherwise falls back to the first child. Each time the
 * page appears, device orientation is unlocked after the base appearing logic runs.
 */
using System.Collections.Generic;
using System.Linq;
using Prism;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.CustomTabs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage
{
    public partial class RootTabPage : CustomTabPage, IInitialize
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public RootTabPage(IDeviceOrientationService deviceOrientationService)
            : base(deviceOrientationService, NLog.LogManager.GetCurrentClassLogger())
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public void Initialize(INavigationParameters parameters)
        {
            var tabViewsResolved = new List<CustomTabView>();
            var tabViewsRequested = parameters.GetValues<string>("createTab").ToList();
            // With no "createTab" values, the method returns early, so Children stays as the XAML
            // built it and no tab is selected here.
            if (!tabViewsRequested.Any())
            {
                return;
            }

            foreach (var tab in tabViewsRequested)
            {
                // The value is used as a registration name with typeof(object). Anything that
                // resolves to something other than a CustomTabView is skipped without any message.
                if (PrismApplicationBase.Current.Container.Resolve(typeof(object), tab) is CustomTabView customTab)
                {
                    tabViewsResolved.Add(customTab);
                }
            }

            Children = new System.Collections.ObjectModel.ObservableCollection<CustomTabView>(tabViewsResolved);
            SelectTab(parameters);
        }

        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();
            _deviceOrientationService.UnlockOrientation();
        }

        private void SelectTab(INavigationParameters parameters)
        {
            if (parameters.TryGetValue("selectedTab", out string selectedTab))
            {
                // The match is on the short class name, so "TunerTabView" selects the tab whose
                // type is TunerTabView.
                CurrentTabView = Children.SingleOrDefault(x => x.GetType().Name == selectedTab);
                if (CurrentTabView == null)
                {
                    var errorMessage = "Can't find selected tab " + selectedTab;
                    Logger.Error(new SelectedTabNotFoundException(errorMessage), errorMessage);
                }
            }

            // This also covers the case where no "selectedTab" parameter was passed.
            if (CurrentTabView == null)
            {
                CurrentTabView = Children.First();
            }
        }
    }

    internal class SelectedTabNotFoundException : MessageOnlyException
    {
        public SelectedTabNotFoundException(string errorMessage)
            : base(errorMessage)
        {
        }
    }
}
