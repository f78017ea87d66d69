/*
 * Holds the signed-in user and its configuration in static state, resolves services from the Prism
 * container for static callers, and wires app startup, suspension and resume. Startup subscribes
 * to home-screen app actions, installs an App Center crash-attachment callback, starts logging,
 * loads shared resources and navigates to the entry page. Sleep and resume forward lifecycle calls
 * to a topmost popup page, and sleep flushes the Akavache cache. Signing out keeps the last
 * configuration so that `Configuration` still returns a value afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json.Linq;
using Prism;
using Prism.AppModel;
using Prism.DryIoc;
using Prism.Ioc;
using Rg.Plugins.Popup.Contracts;
using Welrito.Mobile.Akavache;
using Welrito.Mobile.Api;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Logging;
using Welrito.Mobile.Notifications;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels._Helper.FreeTrialCancellation;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Welrito.Mobile
{
    public partial class App : PrismApplication
    {
        public static AppSettings.AppSettings Settings;

        /// <summary>
        /// Navigated to as "/" + EntryPage, an absolute Prism path that replaces the whole
        /// navigation stack.
        /// </summary>
        public const string EntryPage = "LoadingPage";

        /// <summary>
        /// Keeps user, creation flag and configuration together; null while nobody is signed in.
        /// </summary>
        private static ConfigurationAndUserResponse _configurationAndUserResponse;

        public static User User => _configurationAndUserResponse?.User;
        /// <summary>
        /// With no user response stored, this falls back to `_unauthorizedConfiguration`, so the
        /// configuration survives sign-out.
        /// </summary>
        public static Configuration Configuration => _configurationAndUserResponse?.Configuration ?? _unauthorizedConfiguration;

        public static bool AppIsOnSleep = false;

        /// <summary>
        /// Passing null signs the user out. Any other user is stored with the current
        /// `Configuration` and the previous `UserCreated` flag, which is false when nothing was
        /// stored. For example, after `SetConfiguration(c)` while signed out, `SetUserAsync(u)`
        /// stores (u, false, c).
        /// </summary>
        public static async Task SetUserAsync(User user, bool isAnonymousToRegisteredTransfer = false)
        {
            // This must run before the response is cleared below, or the configuration held with
            // the user would be lost.
            if (_configurationAndUserResponse?.Configuration != null && user == null)
            {
                _unauthorizedConfiguration = _configurationAndUserResponse.Configuration;
            }


            if (user == null)
            {
                _configurationAndUserResponse = null;
                return;
            }

            var configuration = Configuration;
            var userCreated = _configurationAndUserResponse?.UserCreated ?? false;

            await App.SetConfigurationAndUserResponseAsync(new ConfigurationAndUserResponse(user, userCreated, configuration), isAnonymousToRegisteredTransfer);
        }

        /// <summary>
        /// Stores the signed-in user with its configuration. When a guest becomes a registered user,
        /// the data cached for the guest is dropped.
        /// </summary>
        public static async Task SetConfigurationAndUserResponseAsync(ConfigurationAndUserResponse configurationAndUserResponse, bool isAnonymousToRegisteredTransfer)
        {
            // The new response is stored before the purge, so `User` and `Configuration` already
            // return the new values while the cache is being purged.
            _configurationAndUserResponse = configurationAndUserResponse;

            if (isAnonymousToRegisteredTransfer)
            {
                // ConfigureAwait(false) means the caller's continuation may run off the UI thread.
                await ResolvePrismService<IAkavacheUtil>().PurgeAllAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The stored response is replaced rather than changed in place, and it keeps `User` and
        /// `UserCreated`. While signed out, only the fallback configuration is updated.
        /// </summary>
        public static void SetConfiguration(Configuration configuration)
        {
            if (_configurationAndUserResponse != null)
            {
                _configurationAndUserResponse = new ConfigurationAndUserResponse(_configurationAndUserResponse.User, _configurationAndUserResponse.UserCreated, configuration);
            }
            else
            {
                _unauthorizedConfiguration = configuration;
            }
        }

        public App(IPlatformInitializer initializer)
            : base(initializer)
        {
            iOSSpecific.Application.SetHandleControlUpdatesOnMainThread(On<iOS>(), true);
        }

        /// <summary>
        /// Lets static members and callbacks reach the container. It throws instead of returning
        /// null when there is no current Prism application or it has no container.
        /// </summary>
        public static T ResolvePrismService<T>() where T : class
        {
            var app = Current ?? throw new Exception("Prism.Current is null");
            var containerProducer = app.Container ?? throw new Exception("Prism.Current.CreateContainerRegistry() returned null. Are you using a valid instance of a IContainerRegistry?");
            return containerProducer.Resolve<T>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            PrismRegistry.Register(containerRegistry);
        }

        /// <summary>
        /// AppCenter and crash reporting are configured before logging starts and before the UI is
        /// built. The final navigation is awaited synchronously with Wait, so initialization
        /// finishes only after the entry page has been shown.
        /// </summary>
        protected override void OnInitialized()
        {
            AppIsOnSleep = false;
            
            // This handler is removed again in `CleanUp`, because the static event would otherwise
            // keep this instance alive.
            AppActions.OnAppAction += AppActions_OnAppAction;

            ConfigureAppCenter();

            MobileLoggingConfiguration.StartConfiguration(() => AppCenter.GetInstallIdAsync());
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            InitializeComponent();

            Sharpnado.Shades.Initializer.Initialize(false, false);

            // On Android, the window resizes when the soft keyboard opens.
            AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            Sharpnado.Shades.Initializer.Initialize(false, false);

            NavigationService.NavigateAsync("/" + EntryPage).Wait();
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            // Set after the base call, and cleared again first thing in `OnResume`.
            AppIsOnSleep = true;

            try
            {
                if (MainPage != null)
                {
                    var page = GetCurrentPage();
                    // Only a popup page on top of the stack is notified here, on its view and view
                    // model that implement `IApplicationLifecycleAware`.
                    if (page is PrismPopupPageBase)
                    {
                        Prism.Common.PageUtilities.InvokeViewAndViewModelAction<IApplicationLifecycleAware>(page, x => x.OnSleep());
                    }
                }

                var akavacheUtil = ResolvePrismService<IAkavacheUtil>();
                try
                {
                    // Writes the pending cache data before the app is suspended.
                    akavacheUtil.FlushAll();
                }
                catch (IOException exc)
                {
                    // When the disk is full, the whole cache is purged. Any other IOException is
                    // swallowed without logging, and every other exception reaches the outer catch
                    // and is logged as a warning.
                    if (exc.Message?.Contains("No space left on device") == true)
                    {

                        akavacheUtil.PurgeAll();
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Warn(exc, "Failed to flush akavache on sleep, suppressing.");
            }
        }

        protected override void OnResume()
        {
            AppIsOnSleep = false;

            if (MainPage != null)
            {
                var page = GetCurrentPage();
                if (page is PrismPopupPageBase)
                {
                    Prism.Common.PageUtilities.InvokeViewAndViewModelAction<IApplicationLifecycleAware>(page, x => x.OnResume());
                }
            }

            // Runs on every resume and passes the current root page to the offer manager.
            ResolvePrismService<IFreeTrialCancellationOfferManager>()?.CheckFreeTrialCancellationAndShowPopup(MainPage);

            // The base resume runs last, after popup notification and the free-trial check.
            base.OnResume();
        }


        protected override void CleanUp()
        {
            base.CleanUp();

            AppActions.OnAppAction -= AppActions_OnAppAction;
        }

        /// <summary>
        /// The last page in the popup stack, the topmost one, wins over the page shown in the
        /// regular navigation stack.
        /// </summary>
        private Page GetCurrentPage()
        {
            Page page = null;

            var popupStack = Container.Resolve<IPopupNavigation>().PopupStack;
            if (popupStack.Any())
            {
                page = popupStack.LastOrDefault();
            }
            else
            {
                page = Prism.Common.PageUtilities.GetCurrentPage(MainPage);
            }

            return page;
        }

        /// <summary>
        /// App action ids compared with `AppAction.Id`. Only `AppActionAnyProblem` is handled in
        /// `AppActions_OnAppAction`.
        /// </summary>
        public const string AppActionRemoveApp = "remove_app";
        public const string AppActionAnyProblem = "any_problem";
        public const string AppActionSpecialOffer = "special_offer";

        private void AppActions_OnAppAction(object sender, AppActionEventArgs e)
        {
            // An action raised on an App that is no longer Current removes the handler of this
            // stale instance and stops, so the action is not handled by this one.
            var appCurrent = Prism.PrismApplicationBase.Current as App;
            if (appCurrent != this)
            {
                // If Current is null or is not an App, the check does not stop here and the action
                // is still handled by this instance.
                if (Prism.PrismApplicationBase.Current is App app)
                {
                    AppActions.OnAppAction -= AppActions_OnAppAction;
                    return;
                }
            }


            // The "any problem" action queues a navigation payload that opens ContactUsPage with
            // the app-version check skipped. Any other id is ignored here.
            if (e.AppAction.Id == AppActionAnyProblem)
            {
                var actionnavigationSharing = new Dictionary<string, string>
                {
                    { "navigation-path", "ContactUsPage" },
                    { "skip-check-app-version", true.ToString() }
                };
                NotificationPayloadManager.AddPayload(new NotificationPayload(NotificationSource.AppAction, actionnavigationSharing, false, NotificationConfidence.Sure));
            }
        }

        /// <summary>
        /// The three services are resolved once here and captured by the callback, which App Center
        /// calls when it builds crash reports.
        /// </summary>
        private void ConfigureAppCenter()
        {
            var identityInfoHandler = ResolvePrismService<IIdentityInfoHandler>();
            var cpuFallbackManager = ResolvePrismService<ICpuFallbackManager>();
            var operatingSystemVersionProvider = ResolvePrismService<IOperatingSystemVersionProvider>();

            Crashes.GetErrorAttachments = (ErrorReport report) =>
            {
                string userId;
                string userEmail;
                IdentityInfo idInfo;

                try
                {
                    // The async fetch is blocked on with Wait. On any failure the error is logged
                    // and `idInfo` stays null, so the placeholder values below are used.
                    var t = identityInfoHandler.FetchAsync();
                    t.Wait();
                    idInfo = t.Result;
                }
                catch (Exception exc)
                {
                    idInfo = null;

                    Logger.Error(exc, "failed to load identityInfo for crash reporting");
                }

                // The placeholder strings keep every field present even when the identity is
                // unknown.
                userId = idInfo?.UserInfo?.Id ?? "<nouserid>";
                userEmail = idInfo?.UserInfo?.Email ?? "<nouseremail>";

                var modelCode = cpuFallbackManager?.GetModelIdentifier() ?? "<nomodelidentifier>";

                // This can be null, and JObject then stores a JSON null for "detailedosversion".
                string detailedOSVersion = operatingSystemVersionProvider?.DetailedOperationSystemVersionString;

                try
                {
                    var jsonObject = new JObject
                    {
                        {"userid", userId},
                        {"useremail", userEmail},
                        {"modelidentifier", modelCode },
                        {"detailedosversion", detailedOSVersion }
                    };
                    return new[] { ErrorAttachmentLog.AttachmentWithText(jsonObject.ToString(), "userinfo.json") };
                }
                catch (NullReferenceException exc)
                {
                    // This path builds the text by concatenation and includes the user id, email
                    // and model identifier, but not the OS version.
                    Logger.Error(exc, "JsonWriter got an error so we pass an concatenated ErrorAttachmentLog");
                    var toJsonStringFallback = "{\n" +
                    "\"userid\":\"" + userId + "\",\n" +
                    "\"useremail\":\"" + userEmail + "\"\n}\n" +
                    "\"modelidentifier\":\"" + modelCode + "\"\n}";
                    return new[] { ErrorAttachmentLog.AttachmentWithText(toJsonStringFallback, "userinfo.json") };
                }
            };

        }
    }
}
