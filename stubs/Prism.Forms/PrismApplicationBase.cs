// Stands in for Prism.PrismApplicationBase (Prism.Forms 7.2): at construction it makes the
// container, registers Prism's services, the platform's types and the app's (RegisterTypes), wires
// view models to views, then calls OnInitialized (where the app navigates to its first page). Sleep
// and resume go to the page on top and its view models.
using Prism.AppModel;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        private readonly IPlatformInitializer _platformInitializer;
        private IContainerExtension _containerExtension;

        protected PrismApplicationBase()
            : this(null)
        {
        }

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            _platformInitializer = platformInitializer;
            ModalPopped += NavigationPageTracking.OnModalPopped;
            InitializeInternal();
        }

        /// <summary>The running application, as the Prism application it is.</summary>
        public new static PrismApplicationBase Current => Application.Current as PrismApplicationBase;

        public IContainerProvider Container => _containerExtension;

        /// <summary>The application's own navigation service (absolute paths, or from the page on top).</summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        /// <summary>The app's teardown hook; Xamarin.Forms' own CleanUp is internal, so the platform has to call this one.</summary>
        protected virtual void CleanUp()
        {
        }

        protected override void OnSleep()
        {
            InvokeOnCurrentPage(x => x.OnSleep());
        }

        protected override void OnResume()
        {
            InvokeOnCurrentPage(x => x.OnResume());
        }

        private void InitializeInternal()
        {
            _containerExtension = CreateContainerExtension();
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) =>
            {
                var page = view as Page ?? (view is BindableObject bindable ? ViewModelLocator.GetAutowirePartialView(bindable) : null);
                var navigationService = new PageNavigationService(_containerExtension) { Page = page };
                return _containerExtension.Resolve(type, (typeof(INavigationService), navigationService));
            });

            RegisterRequiredTypes(_containerExtension);
            _platformInitializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            NavigationService = _containerExtension.Resolve<INavigationService>();
            OnInitialized();
        }

        private void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IContainerExtension), _containerExtension);
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.RegisterSingleton<IDeviceService, DeviceService>();
            containerRegistry.Register(typeof(INavigationService), typeof(PageNavigationService));
            containerRegistry.RegisterPopupNavigationService();
        }

        private void InvokeOnCurrentPage(System.Action<IApplicationLifecycleAware> action)
        {
            var page = PageUtilities.GetCurrentPage(MainPage);
            if (page != null)
            {
                PageUtilities.InvokeViewAndViewModelAction(page, action);
            }
        }
    }
}
