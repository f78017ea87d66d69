/*
 * Creates and caches four storage views: a shared plain store, a shared secure store, and a
 * device-local version of each whose keys are prefixed with the device id. The device id is the
 * install id fetched in InternalInitializeAsync; when none is available, a generated id kept in
 * the application properties is used. Every property calls EnsureInitialized first. A static
 * semaphore that starts at zero is released once initialization finishes, so callbacks queued by
 * ExecuteOnLocalSecureStorageStorageAfterInitialization then run one at a time.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using NLog;
using Prism.Services;
using Welrito.Common;
using Welrito.Common.GuidGenerator;
using Welrito.Mobile.Interfaces.InitializeRequiredServices;
using Welrito.Mobile.MobileStorage.Wrappers;
using Logger = NLog.Logger;

namespace Welrito.Mobile.MobileStorage
{
    public class
        MobileStorageFactory : InitializeRequiredServicesAsync,
        IMobileStorageFactory
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string AlternativeDeviceIdKey = "alternative-device-id";
        /// <summary>
        /// Static, so every instance shares the gate; it starts at zero and allows at most one
        /// permit.
        /// </summary>
        private static readonly SemaphoreSlim InitSemaphore = new SemaphoreSlim(0, 1);

        private readonly IGuidGenerator _guidGenerator;
        private readonly IDeviceService _deviceService;
        protected readonly IStorageWrapper StorageWrapper;
        protected readonly ISecureStorageWrapper SecureStorageWrapper;

        private ISecureMobileStorage? _localSecureStorage;
        private ISecureMobileStorage? _sharedSecureStorage;
        private IMobileStorage? _localStorage;
        private IMobileStorage? _sharedStorage;
        /// <summary>
        /// Null until initialization, or when the provider returned null.
        /// </summary>
        private Guid? _appCenterId;

        /// <summary>
        /// Replaceable source of the install id; it defaults to App Center's.
        /// </summary>
        public Func<Task<Guid?>> AppCenterIdAsyncProvider = AppCenter.GetInstallIdAsync;

        public MobileStorageFactory(
            IGuidGenerator guidGenerator,
            IDeviceService deviceService,
            IStorageWrapper storageWrapper,
            ISecureStorageWrapper secureStorageWrapper)
        {
            _guidGenerator = guidGenerator;
            _deviceService = deviceService;
            StorageWrapper = storageWrapper;
            SecureStorageWrapper = secureStorageWrapper;
        }

        public virtual Guid DeviceId
        {
            get
            {
                EnsureInitialized();

                if (_appCenterId != null)
                {
                    return _appCenterId.Value;
                }

                // Locks on the interned constant string, which every instance shares, so two
                // threads cannot each generate and store a different fallback id.
                lock (AlternativeDeviceIdKey)
                {
                    var properties = App.Current!.Properties;
                    bool newAlternativeId;
                    // A stored id is reused only if it is a string that parses as a Guid;
                    // otherwise a new one replaces it.
                    if (properties.TryGetValue(AlternativeDeviceIdKey, out var objectValue) &&
                        objectValue is string stringValue &&
                        Guid.TryParse(stringValue, out var alternativeId))
                    {
                        newAlternativeId = false;
                    }
                    else
                    {
                        newAlternativeId = true;
                        alternativeId = _guidGenerator.NewGuid();
                        properties[AlternativeDeviceIdKey] = alternativeId.ToString();
                    }

                    var deviceOs = _deviceService.RuntimePlatform.ToString().ToLowerInvariant();
                    var message =
                        $"installation id was null for {deviceOs} device, using {(newAlternativeId ? "new" : "present")} alternative one: {alternativeId}";
                    // The fallback is logged as an error on every read of DeviceId, not only when
                    // the id is first created.
                    Logger.Error(new AppCenterInstallIdException(message), message);
                    return alternativeId;
                }
            }
        }

        public ISecureMobileStorage LocalSecureStorage
        {
            get
            {
                EnsureInitialized();

                // Reads DeviceId once, on first use, and caches the view, so later id changes do
                // not affect it; key "token" becomes "<id>-token" in the shared secure store.
                return _localSecureStorage ??=
                    new PrefixedSecureMobileStorage(SharedSecureStorage, DeviceId.ToString());
            }
        }

        public ISecureMobileStorage SharedSecureStorage
        {
            get
            {
                EnsureInitialized();

                return _sharedSecureStorage ??= new SecureMobileStorage(SecureStorageWrapper);
            }
        }

        public IMobileStorage LocalStorage
        {
            get
            {
                EnsureInitialized();

                return _localStorage ??= new PrefixedMobileStorage(SharedStorage, DeviceId.ToString());
            }
        }

        public IMobileStorage SharedStorage
        {
            get
            {
                EnsureInitialized();

                return _sharedStorage ??= new MobileStorage(StorageWrapper);
            }
        }

        /// <summary>
        /// To be able to use the secure storage on early lifecycle points, i.e. view model registrations
        /// we wait until the usage. During this time the async initialization is triggered, after which
        /// the callback is executed.
        /// </summary>
        public static void ExecuteOnLocalSecureStorageStorageAfterInitialization(
            Func<IMobileStorageFactory, Task> asyncAction)
        {
            // Fire-and-forget: the caller returns at once, and exceptions from the callback are
            // not observed here.
            Task.Run(async () =>
            {
                try
                {
                    // Waits until initialization has released the semaphore; each callback then
                    // holds the only permit until its finally block, so callbacks run one after
                    // another.
                    await InitSemaphore.WaitAsync()
                        .ConfigureAwait(false);

                    var mobileStorageFactory = App.ResolvePrismService<IMobileStorageFactory>();

                    if (mobileStorageFactory == null)
                    {
                        // If no factory can be resolved, the callback is skipped; the finally
                        // block still returns the permit.
                        return;
                    }

                    await asyncAction(mobileStorageFactory)
                        .ConfigureAwait(false);
                }
                finally
                {
                    try
                    {
                        InitSemaphore.Release();
                    }
                    catch (SemaphoreFullException)
                    {
                        // ignore "Adding the specified count to the semaphore would cause it 
                        // to exceed its maximum count"
                    }
                }
            });
        }

        protected override async Task InternalInitializeAsync()
        {
            // If the provider throws, the release below is not reached and queued callbacks keep
            // waiting.
            _appCenterId = await AppCenterIdAsyncProvider()
                .ConfigureAwait(false);

            try
            {
                // A repeated initialization finds the count already at its maximum, which is why
                // the exception is caught.
                InitSemaphore.Release();
            }
            catch (SemaphoreFullException)
            {
                // ignore "Adding the specified count to the semaphore would cause it 
                // to exceed its maximum count"
            }
        }
    }

    public class AppCenterInstallIdException : MessageOnlyException
    {
        public AppCenterInstallIdException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
