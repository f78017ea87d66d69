/*
 * Groups nine commonly needed services into one object, so a single instance can be passed where
 * several of them are needed. The constructor stores each argument as given, and each property
 * returns it unchanged. There is no logic beyond that.
 */
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.AppCenterFacade;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;
using INavigationService = Prism.Navigation.INavigationService;

namespace Welrito.Mobile.BaseServices;

public class BaseServicesProvider
{
    private readonly INavigationService navigationService;
    private readonly IBehaviorTracker behaviorTracker;
    private readonly IAuthManager authManager;
    private readonly IMobileStorageFactory mobileStorageFactory;
    private readonly IMainThreadService mainThreadService;
    private readonly IAppCenterFacade appCenterFacade;

    /// <summary>
    /// No argument is checked for null, so a missing service only shows up when its property is
    /// first used.
    /// </summary>
    public BaseServicesProvider(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService,
        IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService,
        IEnvironmentProvider environmentProvider, IAppCenterFacade appCenterFacade)
    {
        this.navigationService = navigationService;
        PageDialogService = pageDialogService;
        DeviceService = deviceService;
        this.behaviorTracker = behaviorTracker;
        this.authManager = authManager;
        this.mobileStorageFactory = mobileStorageFactory;
        this.mainThreadService = mainThreadService;
        EnvironmentProvider = environmentProvider;
        this.appCenterFacade = appCenterFacade;
    }

    /// <summary>
    /// Properties backed by private fields behave the same as the get-only auto-properties. Each
    /// one returns the same instance for the whole lifetime of this object.
    /// </summary>
    public INavigationService NavigationService => this.navigationService;
    public IPageDialogService PageDialogService { get; }
    public IDeviceService DeviceService { get; }
    public IBehaviorTracker BehaviorTracker => this.behaviorTracker;
    public IAuthManager AuthManager => this.authManager;
    public IMobileStorageFactory MobileStorageFactory => this.mobileStorageFactory;
    public IMainThreadService MainThreadService => this.mainThreadService;
    public IEnvironmentProvider EnvironmentProvider { get; }
    public IAppCenterFacade AppCenterFacade => this.appCenterFacade;
}
