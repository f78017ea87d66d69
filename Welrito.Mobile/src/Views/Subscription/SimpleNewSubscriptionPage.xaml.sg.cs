/*
 * Builds the per-item view for a data template. Each created product view gets its own name scope
 * and binds its select command to the page view model's subscription command.
 */
namespace Welrito.Mobile.Views.Subscription
{
    public partial class SimpleNewSubscriptionPage : global::Welrito.Mobile.Views.Base.PrismPageBase
    {
        private object LoadDataTemplate()
        {
            global::Welrito.Mobile.Views.Subscription.SubscriptionProductView view = new global::Welrito.Mobile.Views.Subscription.SubscriptionProductView();
            // A separate name scope keeps names inside each created view from mixing with the
            // page's or other items' names.
            global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(view, new global::Microsoft.Maui.Controls.Internals.NameScope());

            // The item's own binding context is its data item, so the command is found by walking
            // up to the nearest ancestor whose binding context is this view model type.
            global::Microsoft.Maui.Controls.RelativeBindingSource relativeSource =
                new global::Microsoft.Maui.Controls.RelativeBindingSource(
                    global::Microsoft.Maui.Controls.RelativeBindingSourceMode.FindAncestorBindingContext,
                    typeof(global::Welrito.Mobile.ViewModels.Subscription.SimpleNewSubscriptionPageViewModel));

            view.SetBinding(
                global::Welrito.Mobile.Views.Subscription.SubscriptionProductView.SelectItemCommandProperty,
                new global::Microsoft.Maui.Controls.Binding("SelectSubscriptionCommand", source: relativeSource));
            // Each call creates a new view, so every item gets its own instance and binding.
            return view;
        }
    }
}
