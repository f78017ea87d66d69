/*
 * Shows a loading placeholder and builds the real TView only when LoadViewAsync runs. It then
 * swaps in that view, or a retryable error view if loading fails. LoadViewAsync and
 * SafeDestroyAsync share one AsyncMutex, and both return at once instead of waiting when its
 * CurrentCount is below one. Loading autowires the view model, initializes nested partial views
 * and then the view itself, and marks the control loaded. After that, active state, appearing and
 * disappearing, and safe-area insets are forwarded to the view, its binding context and,
 * recursively, its partial views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Prism.AppModel;
using Prism.Mvvm;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
// ReSharper disable AccessToStaticMemberViaDerivedType

namespace Welrito.Mobile.CustomControls.LazyViews
{
    public class LazyViewWithParentPage<TView> : BaseLazyViewWithParentPage where TView : View, new()
    {
        /// <summary>
        /// The getter creates the view with TView's parameterless constructor on first read, so it
        /// never returns null. Assigning null makes the next read build a fresh instance, and that
        /// is how a reload after destroy gets a new view.
        /// </summary>
        private TView DisplayView
        {
            get => _displayView ??= new TView();
            set => _displayView = value;
        }

        private readonly View _customHeader;
        private readonly View _loadingView;
        private readonly AsyncMutex _loadLock = new AsyncMutex();
        
        /// <summary>
        /// Set by SafeDestroyAsync and cleared at the start of each load, so a second destroy
        /// without a load in between does nothing.
        /// </summary>
        private bool _isDestroyed;
        private bool IsLoadLockFull => _loadLock.CurrentCount < 1;

        private View _errorView;
        private TView _displayView;

        private bool _isActive;
        /// <summary>
        /// Pushes the flag to the view and to its binding context when they implement
        /// ILazyViewActiveAware. Reading DisplayView here constructs TView if it doesn't exist yet,
        /// even before any load.
        /// </summary>
        public override bool IsActive
        {
            get => _isActive;
            set
            {
                _isActive = value;
                if (DisplayView is ILazyViewActiveAware lazyViewActiveAwareView)
                {
                    lazyViewActiveAwareView.IsActive = _isActive;
                }

                if (DisplayView?.BindingContext is ILazyViewActiveAware viewModelActiveAware)
                {
                    viewModelActiveAware.IsActive = _isActive;
                }
            }
        }

        public LazyViewWithParentPage() : this(null)
        {
        }

        /// <summary>
        /// The loading view is built once and reused; after a destroy and on retry, Content goes
        /// back to this same instance. With a header, the loading view sits below the header in a
        /// two-row grid.
        /// </summary>
        public LazyViewWithParentPage(View customHeader) : base(LogManager.GetCurrentClassLogger())
        {
            _customHeader = customHeader;
            _loadingView = _customHeader != null 
                ? CreateLoadingViewWithNavigationHeader(_customHeader) 
                : CreateDefaultLoadingView();
            Content = _loadingView;
        }

        public override async Task LoadViewAsync(PrismPageBase parentPage, INavigationParameters navigationParameters)
        {
            // A LoadViewAsync call made while another load or destroy holds the mutex is dropped,
            // not queued.
            if (IsLoadLockFull)
            {
                return;
            }
            await _loadLock.LockAsync(async () =>
            {
                object viewBindingContext = null;
                try
                {
                    // give the loadingview time to be rendered
                    await Task.Delay(50).ConfigureAwait(true);
                    
                    // Clearing the flag here lets a later SafeDestroyAsync tear this load down
                    // again.
                    _isDestroyed = false;
                    var view = DisplayView;

                    // BINDING CONTEXT is set so autowire should occur only here
                    ViewModelLocator.SetAutowirePartialView(view, parentPage);
                    // Captured before the risky steps, so the catch block can still hand the view
                    // model to the error view. It stays null if autowiring itself throws.
                    viewBindingContext = view.BindingContext;
                    // Bindings on the loading view resolve against the same view model while
                    // initialization runs.
                    _loadingView.BindingContext = view.BindingContext;
                    
                    // Partial views are initialized before the view itself. Any false result shows
                    // the error view and leaves IsLoaded false.
                    if (!await SetContentAutoWirePartialViewAsync(view, parentPage, navigationParameters).ConfigureAwait(true))
                    {
                        Content = CreateErrorView(parentPage, navigationParameters, parentPage.SafeAreaInsets,
                            view.BindingContext);
                        return;
                    }

                    // Loading also fails when the view model reports IsError through IErrorView
                    // after its initializers returned without throwing.
                    if (!await InitializeViewAsync(view, navigationParameters).ConfigureAwait(true)
                        || view.BindingContext is IErrorView e && e.IsError)
                    {
                        Content = CreateErrorView(parentPage, navigationParameters, parentPage.SafeAreaInsets,
                            view.BindingContext);
                        return;
                    }
                    
                    RegisterSkiaComponents(view, parentPage);
                    Content = view;
                    // These are set only on success, so the lifecycle overrides below forward
                    // nothing until the real view is in place.
                    IsForceLayoutNeeded = true;
                    IsLoaded = true;
                    // If the page became active during loading, OnAppearing already ran but
                    // returned early because IsLoaded was false, so it is replayed here. The
                    // parent page's insets are forwarded to the view again at the same time.
                    if (IsActive)
                    {
                        OnAppearing();
                        if (view is ISafeAreaInsetsAware safeAreaInsetsAware)
                        {
                            safeAreaInsetsAware.OnSafeAreaInsetsSet(parentPage.SafeAreaInsets);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the steps above lands here. It is logged and the error
                    // view is shown, bound to whatever binding context was captured.
                    Logger.Error(e, "Failed to load view in LazyView with view type " + DisplayView.GetType().Name);
                    Content = CreateErrorView(parentPage, navigationParameters, parentPage.SafeAreaInsets, viewBindingContext);
                }
            });
        }
        
        protected override async Task SafeDestroyAsync()
        {
            // Like loading, a destroy requested while the mutex is taken returns without waiting.
            if (IsLoadLockFull)
            {
                return;
            }
            await _loadLock.LockAsync(async () =>
            {
                // Returns when the view was already destroyed and no load has run since.
                if (_isDestroyed)
                {
                    return;
                }
                await base.SafeDestroyAsync().ConfigureAwait(true);
                // Content is a UI property, so the swap back to the loading view is marshalled to
                // the main thread.
                await MainThread.InvokeOnMainThreadAsync(() => Content = _loadingView).ConfigureAwait(true);
                
                // Dropping the instance means the next LoadViewAsync builds a new TView and
                // autowires a new view model.
                DisplayView = null;
                _isDestroyed = true;
            });
        }

        protected override Task<bool> SetContentAutoWirePartialViewAsync(View view, Page parentPage,
            INavigationParameters navigationParameters)
        {
            return ProcessPartialViewsInitializationAsync(view, parentPage, navigationParameters);
        }
        
        private async Task<bool> ProcessPartialViewsInitializationAsync(BindableObject view, Page parentPage, INavigationParameters navigationParameters)
        {
            // A view with no partial views counts as success, which also ends the recursion.
            if (!(view is IPartialViewsAware partialViewsAware) || partialViewsAware.PartialViews == null || partialViewsAware.PartialViews.Count == 0)
            {
                return true;
            }
            
            var tasks = new List<Task<bool>>();
            foreach (var partialView in partialViewsAware.PartialViews)
            {
                // Each partial view is autowired against the parent page before its initializers
                // start.
                ViewModelLocator.SetAutowirePartialView(partialView, parentPage);
                
                // need to wait until all inits are done
                tasks.Add(InitializeViewAsync(partialView, navigationParameters));
                // Nested partial views start alongside this partial view's own initialization
                // rather than after it, so initializers at different depths can run concurrently.
                tasks.Add(ProcessPartialViewsInitializationAsync(partialView, parentPage, navigationParameters));
            }
            
            // WhenAll waits for every task, and the result is true only if all of them returned
            // true. For example, two partial views with no children add four tasks; one failing
            // initializer gives [true, false, true, true], and the method returns false.
            return (await Task.WhenAll(tasks).ConfigureAwait(false)).All(x => x);
        }

        /// <summary>
        /// Insets become the margin of the loading view and of any existing error view. They also
        /// go to the display view if it handles them, and reading DisplayView creates TView if
        /// needed.
        /// </summary>
        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            _loadingView.Margin = safeAreaInsets;
            if (_errorView != null)
            {
                _errorView.Margin = safeAreaInsets;
            }
            if (DisplayView is ISafeAreaInsetsAware safeAreaInsetsAwareView)
            {
                safeAreaInsetsAwareView.OnSafeAreaInsetsSet(safeAreaInsets);
            }
        }

        public override void OnResume()
        {
        }

        public override void OnSleep()
        {
        }

        /// <summary>
        /// The control is marked active before the IsLoaded check, so a load that is still running
        /// replays this method when it finishes.
        /// </summary>
        public override void OnAppearing() 
        {
            IsActive = true;
            if (!IsLoaded)
            {
                return;
            }

            if (DisplayView is ILazyViewLifecycleAware displayLoadedPageView)
            {
                displayLoadedPageView.OnAppearing();
            }

            if (DisplayView?.BindingContext is ILazyViewLifecycleAware viewModelAware)
            {
                viewModelAware.OnAppearing();
            }
            // Partial views are notified after the display view and its view model, depth first.
            ProcessPartialViewsPageLifeCycle(DisplayView, true);
        }

        public override void OnDisappearing() 
        {
            // The control is marked inactive even before loading, so a load finishing later skips
            // the OnAppearing replay.
            IsActive = false;
            if (!IsLoaded)
            {
                return;
            }
            
            if (DisplayView is ILazyViewLifecycleAware displayLoadedPageView)
            {
                displayLoadedPageView.OnDisappearing();
            }

            if (DisplayView?.BindingContext is ILazyViewLifecycleAware viewModelAware)
            {
                viewModelAware.OnDisappearing();
            }
            
            ProcessPartialViewsPageLifeCycle(DisplayView, false);
        }

        private void ProcessPartialViewsPageLifeCycle(BindableObject view, bool isAppearing)
        {
            if (!(view is IPartialViewsAware partialViewsAware))
            {
                return;
            }

            foreach (var partialView in partialViewsAware.PartialViews)
            {
                SendAppearingOrDisappearing(partialView, isAppearing);
                ProcessPartialViewsPageLifeCycle(partialView, isAppearing);
            }
        }

        /// <summary>
        /// A view or view model that implements both lifecycle interfaces receives the notification
        /// twice, once through each interface.
        /// </summary>
        private static void SendAppearingOrDisappearing(BindableObject partialView, bool isAppearing)
        {
            if (partialView is IPageLifecycleAware viewAware)
            {
                viewAware.SendOnAppearingOrDisappearing(isAppearing);
            }

            if (partialView is ILazyViewLifecycleAware viewAware2)
            {
                viewAware2.SendOnAppearingOrDisappearing(isAppearing);
            }
            
            if (partialView.BindingContext is IPageLifecycleAware viewModelAware)
            {
                viewModelAware.SendOnAppearingOrDisappearing(isAppearing);
            }

            if (partialView.BindingContext is ILazyViewLifecycleAware viewModelAware2)
            {
                viewModelAware2.SendOnAppearingOrDisappearing(isAppearing);
            }
        }

        /// <summary>
        /// Builds a 50x50 frame, centred on a white background, holding a running purple activity
        /// indicator. The corner radius is 25 on Android (half the width, a circle) and 12.5 on
        /// iOS; on other platforms the frame keeps its default.
        /// </summary>
        private static View CreateDefaultLoadingView()
        {
            var frame = new Frame
            {
                VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = ColorLoader.ColorWhite80.FormsColor,
                HasShadow = false,
                WidthRequest = 50.0, HeightRequest = 50.0,
                Content = new ActivityIndicator
                {
                    Color = ColorLoader.ColorPurple.FormsColor, IsRunning = true,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                }
            };
            frame.CornerRadius = Device.RuntimePlatform switch
            {
                Device.Android => 25f,
                Device.iOS => 12.5f,
                _ => frame.CornerRadius
            };
            return new ContentView
            {
                BackgroundColor = Color.White,
                Content = frame
            };
        }
        
        /// <summary>
        /// The error view is built once and cached; later calls return it unchanged. Its binding
        /// context therefore keeps its first value, and only OnSafeAreaInsetsSet updates its margin
        /// afterwards.
        /// </summary>
        private View CreateErrorView(PrismPageBase parentPage, INavigationParameters navigationParameters, Thickness parentPageSafeAreaInsets, object viewBindingContext)
        {
            if (_errorView != null)
            {
                return _errorView;
            }
            var errorView = new ErrorView
            {
                RetryCommand = new Command(async () =>
                {
                    // Retry shows the loading view again, then reruns the full load with the same
                    // page and parameters; the load itself can return the cached error view.
                    Content = _loadingView;
                    await LoadViewAsync(parentPage, navigationParameters);
                })
            };
            
            // With a header, the error view is wrapped in the same header grid layout as the
            // loading view, so _errorView can be that grid rather than the ErrorView itself.
            _errorView = _customHeader != null 
                ? CreateViewWithNavHeader(errorView, _customHeader) 
                : errorView;

            _errorView.Margin = parentPageSafeAreaInsets;
            _errorView.BindingContext = viewBindingContext;
            return _errorView;
        }
        
        private static View CreateLoadingViewWithNavigationHeader(View customHeader)
        {
            return CreateViewWithNavHeader(CreateDefaultLoadingView(), customHeader);
        }

        private static View CreateViewWithNavHeader(View content, View header)
        {
            // Row 0 takes its absolute height from the DefaultHeaderSize application resource, and
            // row 1 fills the remaining space with the content.
            return new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(Application.Current.Resources.GetResource<double>("DefaultHeaderSize"), GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                Children =
                {
                    { header, 0, 0 },
                    { content, 0, 1 }
                }
            };
        }

        /// <summary>
        /// Runs up to four initializers in a fixed order: the view's IInitialize, the view's
        /// IInitializeAsync, then the binding context's IInitialize and IInitializeAsync. Each runs
        /// on a thread-pool task that is awaited before the next starts. Exceptions are caught and
        /// become false; cancellation is logged as a warning and anything else as fatal. An object
        /// that implements none of these returns true.
        /// </summary>
        private async Task<bool> InitializeViewAsync(BindableObject bindableObject, INavigationParameters navigationParameters)
        {
            var result = true;
            
            // display view
            if (bindableObject is IInitialize initializeView)
            {
                // Initialize runs on a thread-pool thread, not the caller's thread.
                result = await Task.Run(() =>
                {
                    try
                    {
                        initializeView.Initialize(navigationParameters);
                        return true;
                    }
                    catch (Exception e)
                    {
                        var name = bindableObject.GetType().Name;
                        if (e is OperationCanceledException)
                        {
                            Logger.Warn("Failed to initialize {0} cause operation was cancelled", name);
                        }
                        else
                        {
                            Logger.Fatal(e, "Failed to initialize {0}", name);
                        }
                        return false;
                    }
                }).ConfigureAwait(false);
            }
            
            if (bindableObject is IInitializeAsync initializeAsyncView)
            {
                // For bool, &= evaluates its right side even when result is already false, so
                // later initializers still run after an earlier failure.
                result &= await Task.Run(async () =>
                {
                    try
                    {
                        await initializeAsyncView.InitializeAsync(navigationParameters).ConfigureAwait(false);
                        return true;
                    }
                    catch (Exception e)
                    {
                        var name = bindableObject.GetType().Name;
                        if (e is OperationCanceledException)
                        {
                            Logger.Warn("Failed to initialize async {0} cause operation was cancelled", name);
                        }
                        else
                        {
                            Logger.Fatal(e, "Failed to initialize async {0}", name);
                        }
                        return false;
                    }
                }).ConfigureAwait(false);
            }
            
            // display viewmodel
            if (bindableObject.BindingContext is IInitialize initialize)
            {
                // Each later initializer is combined into result, so any failure that ran makes
                // the returned value false; every failure is logged.
                result &= await Task.Run(() =>
                {
                    try
                    {
                        initialize.Initialize(navigationParameters);
                        return true;
                    }
                    catch (Exception e)
                    {
                        // BindingContext is read again when logging, so the logged name is null if
                        // the context was cleared by then.
                        var name = bindableObject.BindingContext?.GetType().Name;
                        if (e is OperationCanceledException)
                        {
                            Logger.Warn("Failed to initialize {0} cause operation was cancelled", name);
                        }
                        else
                        {
                            Logger.Fatal(e, "Failed to initialize {0}", name);
                        }
                        return false;
                    }
                }).ConfigureAwait(false);
            }

            // Checked after the synchronous initializer, so a view model that implements both gets
            // Initialize before InitializeAsync.
            if (bindableObject.BindingContext is IInitializeAsync initializeAsync)
            {
                result &= await Task.Run(async () =>
                {
                    try
                    {
                        await initializeAsync.InitializeAsync(navigationParameters).ConfigureAwait(false);
                        return true;
                    }
                    catch (Exception e)
                    {
                        var name = bindableObject.BindingContext?.GetType().Name;
                        if (e is OperationCanceledException)
                        {
                            Logger.Warn("Failed to initialize async {0} cause operation was cancelled", name);
                        }
                        else
                        {
                            Logger.Fatal(e, "Failed to initialize async {0}", name);
                        }
                        return false;
                    }
                }).ConfigureAwait(false);
            }
            return result;
        }
    }
}
