/*
 * Shows or hides an animated error panel for whichever error-indicator object arrives as the
 * binding context. When the binding context changes, the view subscribes to that object's
 * ErrorStateChanged event and binds the inner grid to it. Each state change runs on the main
 * thread, fading and pulsing the grid in, or fading it out. Retry and close taps clear the error
 * flag, and retry also runs the context's retry action.
 */
using System;
using Welrito.Mobile.Interfaces.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErrorView : ContentView
	{
	    private IHasErrorIndicator _UIErrorHandlingContext;

	    public IHasErrorIndicator UIErrorHandlingContext
	    {
	        get => _UIErrorHandlingContext;
	        set
	        {
	            // Unsubscribing the previous context before swapping keeps an old indicator from
	            // still toggling this view.
	            if (_UIErrorHandlingContext != null)
	                _UIErrorHandlingContext.ErrorStateChanged -= OnErrorStateChanged;
	            _UIErrorHandlingContext = value;
	            if (_UIErrorHandlingContext != null)
	                _UIErrorHandlingContext.ErrorStateChanged += OnErrorStateChanged;
	        }
	    }

		public ErrorView ()
		{
			InitializeComponent ();

		    BindingContextChanged += OnBindingContextChanged;
            // Starts hidden until the context reports an error.
            IsVisible = false;
        }

	    private void OnBindingContextChanged(object sender, EventArgs eventArgs)
	    {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (BindingContext is IHasErrorIndicator uiErrorHandlingContext)
                {
                    UIErrorHandlingContext = uiErrorHandlingContext;
                    ErrorGrid.BindingContext = UIErrorHandlingContext;
                }
                else
                {
                    // A context without the error interface is dropped, but the last subscribed
                    // indicator stays attached.
                    BindingContext = null;
                }
            });
        }

	    private void OnErrorStateChanged(object sender, EventArgs e)
	    {
	        Device.BeginInvokeOnMainThread(async () =>
	        {
	            if (UIErrorHandlingContext.IsError)
	            {
	                IsVisible = true;
	                await ErrorGrid.FadeTo(1, 40);
	                await ErrorGrid.ScaleTo(1.5, 20);
	                await ErrorGrid.ScaleTo(1.0, 20);
	            }
	            else
	            {
		            // Visibility is cleared only after the 250 ms fade completes, so the fade-out
		            // stays visible.
		            await ErrorGrid.FadeTo(0, 250);
		            IsVisible = false;
                }
            });
	    }

	    private void OnRetryTapGestureRecognizer_OnTapped(object sender, EventArgs e)
	    {
            UIErrorHandlingContext.IsError = false;
            UIErrorHandlingContext?.RetryAction?.Invoke();
        }

	    private void OnCloseTapGestureRecognizer_OnTapped(object sender, EventArgs e)
	    {
            UIErrorHandlingContext.IsError = false;
        }
	}
}
