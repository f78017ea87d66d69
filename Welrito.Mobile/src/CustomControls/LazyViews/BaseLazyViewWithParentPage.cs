/*
 * Abstract base for a content view that is loaded lazily inside a Prism parent page. Subclasses
 * supply loading, safe-area, sleep/resume, appearing and activity handling. The base releases the
 * content and its binding context on destroy and hands Skia components to the parent page. Destroy
 * runs the overridable teardown and logs any failure. ForceContentLayout relays out only after a
 * subclass has set its flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Mobile.Common;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.LazyViews
{
    public abstract class BaseLazyViewWithParentPage : ContentView, ISafeAreaInsetsAware, ILazyViewLifecycleAware, ILazyViewActiveAware, IApplicationLifecycleAware, IDestructible
    {
        protected readonly NLog.Logger Logger;

        public bool IsLoaded { get; protected set; }
        protected bool IsForceLayoutNeeded { get; set; }

        protected BaseLazyViewWithParentPage(NLog.Logger logger)
        {
            Logger = logger;
        }

        public abstract Task LoadViewAsync(PrismPageBase parentPage, INavigationParameters navigationParameters);
        /// <summary>
        /// Destroy is async void to fit IDestructible, so the caller cannot await it or catch its
        /// errors; the catch logs them here instead.
        /// </summary>
        public async void Destroy()
        {
            try
            {
                await SafeDestroyAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Something went wrong destroying BaseLazyViewWithParentPage");
            }
        }

        /// <summary>
        /// Clears both flags first, then destroys and disposes the binding context before detaching
        /// it, and only then the content view itself, so the view model is released before its
        /// view.
        /// </summary>
        protected virtual Task SafeDestroyAsync()
        {
            IsActive = false;
            IsLoaded = false;

            if (Content.BindingContext is IDestructible destructible1)
                destructible1.Destroy();

            if (Content.BindingContext is IDisposable disposable1)
                disposable1.Dispose();

            Content.BindingContext = null;

            if (Content is IDestructible destructible2)
                destructible2.Destroy();

            if (Content is IDisposable disposable2)
                disposable2.Dispose();

            return Task.CompletedTask;
        }

        #region ISafeAreaInsetsAware

        public abstract void OnSafeAreaInsetsSet(Thickness safeAreaInsets);

        #endregion

        #region ILazyViewLifecycleAware

        public abstract void OnResume();
        public abstract void OnSleep();

        #endregion

        #region ILazyViewVisibilityAware

        public abstract void OnAppearing();
        public abstract void OnDisappearing();

        #endregion

        #region ILazyViewActiveAware

        public abstract bool IsActive { get; set; }

        #endregion

        /// <summary>
        /// Lays out once per time a subclass sets IsForceLayoutNeeded; the flag is cleared before
        /// ForceLayout, so repeated calls do nothing until it is set again.
        /// </summary>
        public void ForceContentLayout()
        {
            if (!IsForceLayoutNeeded)
                return;

            IsForceLayoutNeeded = false;
            ForceLayout();
        }

        protected abstract Task<bool> SetContentAutoWirePartialViewAsync(View view, Page parentPage, INavigationParameters navigationParameters);

        /// <summary>
        /// Returns early unless the parent is a PrismPageBase and the view exposes a non-empty
        /// SkiaComponents collection; registration is handed to the main thread.
        /// </summary>
        protected static void RegisterSkiaComponents(View view, Page parentPage)
        {
            if (!(parentPage is PrismPageBase parentPrismPage))
                return;

            if (!(view is ISkiaComponentsAware skiaAwareView) || skiaAwareView.SkiaComponents == null || !skiaAwareView.SkiaComponents.Any())
                return;

            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (var skiaComponent in skiaAwareView.SkiaComponents)
                {
                    parentPrismPage.RegisterSkiaComponent(skiaComponent);
                }
            });
        }
    }
}
