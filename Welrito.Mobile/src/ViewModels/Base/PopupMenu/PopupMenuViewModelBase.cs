/*
 * Popup menu view models show a list of MenuItems. Tapping an item goes back with the item, so the
 * page below learns which one was chosen. Closing through the inherited GoBackCommand goes back
 * through DefaultGoBackAsync, which is passed no item.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NLog;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Model.PopupMenuItem;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Base.PopupMenu
{
    /// <summary>
    /// Base of the popup menus: Initialize builds MenuItems; a tapped item closes the menu and is
    /// handed to the page below under GoBackActionNavParamKey (IPopupMenuNavigationAwareAsync).
    /// </summary>
    public abstract class PopupMenuViewModelBase : BottomPopupViewModelBase, IInitialize
    {
        /// <summary>
        /// The tapped item is stored under this key exactly as the command received it, with no
        /// type check, so the page below must test its type.
        /// </summary>
        public const string GoBackActionNavParamKey = "PopupMenuGoBackAction";

        private IEnumerable<PopupMenuItem> _menuItems;
        /// <summary>
        /// Created lazily on first read, so every binding gets the same command instance.
        /// </summary>
        private ICommand _onMenuItemTappedCommand;

        protected PopupMenuViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
                                         IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory,
                                         IMainThreadService mainThreadService, Logger logger, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, logger, environmentProvider)
        {
        }

        public IEnumerable<PopupMenuItem> MenuItems
        {
            get => _menuItems;
            // SetProperty notifies only when the reference changes, so assigning a new collection
            // refreshes the bound list.
            set => SetProperty(ref _menuItems, value);
        }

        /// <summary>
        /// The parameter is the tapped menu item (PopupMenuItem or PopupSubMenuItem).
        /// </summary>
        public ICommand OnMenuItemTappedCommand => _onMenuItemTappedCommand ??= new Command<object>(
            item => GoBackAsync(new NavigationParameters { { GoBackActionNavParamKey, item } }));

        /// <summary>
        /// Prism calls this with the parameters the menu was opened with; subclasses build
        /// MenuItems here.
        /// </summary>
        public abstract void Initialize(INavigationParameters parameters);
    }
}
