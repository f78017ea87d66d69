/*
 * Region-aware base for view models. Prism asks IsNavigationTarget whether this instance can serve
 * a navigation, and OnNavigatedFrom tears the instance down; subclasses can override the no-op
 * hooks.
 */
using System;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Navigation.Regions;
using NLog;
using Welrito.Mobile.BaseServices;

namespace Welrito.Mobile.ViewModels.Base
{
    public abstract partial class PrismRegionViewModelBase : PrismViewModelBase, IRegionAware
    {
        private readonly string _name;
        private bool _isAlreadyNavigated;
        
        protected virtual void SafeInitialize(NavigationContext navigationContext) { }
        
        protected virtual void SafeOnNavigatedTo(NavigationContext navigationContext) { }
        
        #region IRegionAware Implementation

        /// <summary>
        /// Returning true lets the region reuse this instance instead of creating a new one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) =>
            navigationContext.NavigatedName() == _name;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Errors are logged and swallowed, so leaving the region is not interrupted.
            try
            {
                SafeDestroyAsync();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Something went wrong OnNavigatedFrom PrismRegionViewModelBase");
            }
        }
    }

        #endregion    
}
