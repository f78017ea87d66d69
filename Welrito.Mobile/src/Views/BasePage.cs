/*
 * Serves as an obsolete base page that wires its view model into the page lifecycle. When
 * BindingContext changes, it swaps its Appearing, Disappearing and LayoutChanged handlers so they
 * forward to a BaseViewModel, and it binds the page's IsBusy to the context's IsBusy. Size
 * allocations are tracked to raise OrientationChanged as portrait or landscape. Navigation
 * arguments are passed on to the context when it accepts them. Cleanup detaches the handlers and
 * calls the view model's CleanUp, and the back button runs Cleanup before delegating to the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Welrito.Mobile.ViewModel;
using Page = Xamarin.Forms.Page;

namespace Welrito.Mobile.Views {
	[Obsolete("BasePage")]
    public abstract class BasePage : ContentPage, ICleanupPage, IHasHeader, IHandleNavigationArguments {
        public event EventHandler<PageOrientationEventArgs> OrientationChanged;

        private double _width;
        private double _height;

        /// <summary>
        /// Kept so the exact delegate instances can be removed later, when the context changes or
        /// on cleanup.
        /// </summary>
        private EventHandler _appearingHandler;
        private EventHandler _disappearingHandler;
        private EventHandler _layoutChangedHandler;

        public View Header {
            get {
                return (View)GetValue(HeaderProperty);
            }
            set {
                SetValue(HeaderProperty, value);
            }
        }

        private static readonly BindableProperty HeaderProperty = BindableProperty.Create("Header", typeof(View), typeof(BasePage), null, BindingMode.OneWay);

        protected BasePage() {

            // Keeps iOS content inside the safe area.
            On<iOS>().SetUseSafeArea(true);

            Init();

            PropertyChanged += OnPropertyChanged;

            NavigationPage.SetHasNavigationBar(this, false);
	        // Resources is replaced with the theme dictionary first, so the PageBase lookup
	        // resolves against it.
	        Resources = new Theming.v1.Style();
	        Style = (Style) Resources["PageBase"];
        }

        private void OnPropertyChanged(object o, PropertyChangedEventArgs propertyChangedEventArgs) {
            if (propertyChangedEventArgs.PropertyName == "BindingContext") {
                AttachEventhandlers();
                // The binding is set again on each context change, and the IsBusy path resolves
                // against the new context.
                SetBinding(IsBusyProperty, new Binding("IsBusy", BindingMode.Default));
            }
        }

        private void Init() {
            //fetch current orientation on construction
            _width = Width;
            _height = Height;
        }

        private void AttachEventhandlers() {
            // Old handlers are removed only inside this branch, so a context that is not a
            // BaseViewModel leaves any previous handlers attached.
            if (BindingContext is BaseViewModel viewModel) {
                
                ClearBindingContextHandlers();
                
                // Each lambda captures this viewModel instance, so events keep reaching it until
                // the handler is removed.
                _appearingHandler = (sender, e) => viewModel.SecureOnAppearing();
                Appearing += _appearingHandler;

                _disappearingHandler = (sender, e) => viewModel.OnDisappearing();
                Disappearing += _disappearingHandler;

                _layoutChangedHandler = (sender, e) => viewModel.OnLayoutChanged();
                LayoutChanged += _layoutChangedHandler;
            }
        }

        private void ClearBindingContextHandlers() {
            
            //unsubscibe from possible former binding context
            if (_appearingHandler != null) {
                // The fields are not cleared after removal; removing a delegate that is no longer
                // subscribed does nothing.
                Appearing -= _appearingHandler;
            }
            if (_disappearingHandler != null) {
                Disappearing -= _disappearingHandler;
            }
            if (_layoutChangedHandler != null) {
                LayoutChanged -= _layoutChangedHandler;
            }
        }

        public virtual void OnNavigating(IDictionary<string, object> navigationParams) {
            if (BindingContext is IHandleNavigationArguments ctx) {
                ctx.OnNavigating(navigationParams);
            }
        }

        protected override void OnSizeAllocated(double width, double height) {
            // The previous width is saved before the fields are updated, so the orientation check
            // below compares against it.
            var oldWidth = _width;

            base.OnSizeAllocated(width, height);

            // Repeated allocations of the same size stop here without raising anything.
            if (width.Equals(_width) && height.Equals(_height)) {
                return;
            }

            _width = width;
            _height = height;
            
            //only trigger event when orientation changed and
            //don't trigger event on page init
            if (!width.Equals(oldWidth)) {
                // For example, 400x800 gives Portrait, and 500x500 gives Landscape because the
                // test is strict less-than. A change in height alone updates the fields but raises
                // no event.
                var args = new PageOrientationEventArgs(width < height
                    ? PageOrientation.Portrait
                    : PageOrientation.Landscape, width, height);

                OrientationChanged?.Invoke(this, args);
            }
        }

        public virtual void Cleanup() {
            // Handlers are detached before the view model's CleanUp runs.
            ClearBindingContextHandlers();

            if (BindingContext is BaseViewModel baseViewModel) {
                baseViewModel.CleanUp();
            }
        }

        protected override bool OnBackButtonPressed() {
            if (BindingContext is BaseViewModel baseViewModel) {
                // Cleanup runs first, so the lifecycle handlers are already detached when the view
                // model starts navigating back. Other contexts fall back to the base behaviour.
                Cleanup();
                return baseViewModel.OnBackButtonPressed();
            }

            return base.OnBackButtonPressed();
        }
    }
}
