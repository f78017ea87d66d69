/*
 * Hosts the root tab bar, locked to portrait and without a navigation bar. Its tabs are built from
 * container registrations named in the navigation parameters. A subscription tab is then added or
 * removed as subscription-state events arrive. Initialize fills Children, and the event handler
 * later edits that collection on the main thread, keeping the subscription tab as the last tab.
 */
using Prism.Events;
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.CustomControls.CustomTabs;
using Welrito.Mobile.ViewModels._Helper;
using Welrito.Mobile.Views.Subscription;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.TabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootCustomTabPage : CustomTabPage, IInitialize
    {
        public RootCustomTabPage(IDeviceOrientationService deviceOrientationService) : base(deviceOrientationService)
        {
            InitializeComponent();

            var eventAggregator = App.ResolvePrismService<IEventAggregator>();
            deviceOrientationService.LockOrientation(DeviceOrientation.Portrait);

            NavigationPage.SetHasNavigationBar(this, false);

            eventAggregator
                .GetEvent<SubscriptionsStateFetcher.SubscriptionStateChangedEvent>()
                .Subscribe(hasSubscribed =>
                {
                    // Tabs are only changed on the main thread, whatever thread raised the event.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        ToggleSubscribedState(hasSubscribed);
                    });
                });
        }

        public void Initialize(INavigationParameters parameters)
        {
            var tabs = new List<CustomTabView>();

            // Each "createTab" value is a container registration name, and the order of the values
            // sets the tab order.
            var tabNames = parameters.GetValues<string>("createTab");
            var tabNamesList = tabNames.ToList();

            // With no names, Children is left untouched.
            if (!tabNamesList.Any())
                return;

            foreach(var tabName in tabNamesList)
            {
                var tab = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(object), tabName) as CustomTabView;
                // Names that resolve to nothing or to something other than a tab are skipped, so
                // there can be fewer tabs than names.
                if (tab is null) continue;

                tabs.Add(tab);
            }

            Children = new ObservableCollection<CustomTabView>(tabs);
        }

        private void ToggleSubscribedState(bool hasSubscribed)
        {
            if (hasSubscribed)
            {
                // The selection is moved off the subscription tab before that tab is removed.
                // Because the tab is expected to be last, Count - 2 picks the tab before it: with
                // 4 tabs, index 2.
                if (CurrentTabView is SubscriptionTabView)
                {
                    var childrenList = Children;
                    CurrentTabView = childrenList[childrenList.Count - 2];
                }

                if (Children.Last() is SubscriptionTabView subTabPage)
                {
                    Children.Remove(subTabPage);
                }

                return;
            }

            // The tab is already at the end, so adding it again would duplicate it.
            if (Children.Last() is SubscriptionTabView)
                return;

            // A fresh instance is resolved by name. If that does not yield a tab view, nothing is
            // added.
            if (!(App.ResolvePrismService<object>("SubscriptionTabView") is CustomTabView subscriptionTabView))
                return;

            Children.Add(subscriptionTabView);

            return;
        }
    }
}
