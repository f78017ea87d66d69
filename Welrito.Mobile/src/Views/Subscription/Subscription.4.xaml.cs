/*
 * Code-behind for a subscription tab view that loads its XAML and builds item templates for
 * offers, reviews and FAQ entries. Each offer template sizes its view from a width resource, syncs
 * selection with the item, and sends taps to the enclosing view model's select command.
 */
using Prism;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Common.Logging;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Model.TabbedPage.Subscriptions;
using Welrito.Mobile.ViewModels.Subscription;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Subscription : Base.PrismTabContentViewBase
    {
        public Subscription()
        {
            InitializeComponent();

            // Registers this view's namespace with the log service's ignore list on each
            // construction.
            LogService.IgnoreNamespaces.Add(this.GetType().Namespace);
        }

        private DataTemplate CreateOfferTemplate()
        {
            return new DataTemplate(() =>
            {
                var offerView = new SubscriptionOfferView
                {
                    WidthRequest = GetLimitedViewMaxWidth(),
                    HorizontalOptions = LayoutOptions.Center
                };
                // Two-way, so selection toggled in the view is written back to the item's
                // IsSelected.
                offerView.SetBinding(SubscriptionOfferView.IsSelectedProperty,
                    new Binding(nameof(SubscriptionProductModel.IsSelected), BindingMode.TwoWay));

                var tapRecognizer = new CustomGestureRecognizer();
                // Each item's binding context is the product item, so the command is looked up on
                // the ancestor whose binding context is a SubscriptionViewModel.
                tapRecognizer.SetBinding(CustomGestureRecognizer.CommandProperty,
                    new Binding("SelectProductCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SubscriptionViewModel))));
                // The "." path passes the tapped item itself as the command parameter.
                tapRecognizer.SetBinding(CustomGestureRecognizer.CommandParameterProperty, new Binding("."));
                offerView.GestureRecognizers.Add(tapRecognizer);

                return offerView;
            });
        }

        private static DataTemplate CreateReviewTemplate()
        {
            return new DataTemplate(() => new ReviewView());
        }

        private static DataTemplate CreateFaqTemplate()
        {
            return new DataTemplate(() => new FaqView());
        }

        private double GetLimitedViewMaxWidth()
        {
            // A value in this view's own resources takes precedence over the application-wide one.
            if (Resources.TryGetValue("LimitedViewMaxWidth", out var width))
            {
                return (double)width;
            }

            return (double)Application.Current.Resources["LimitedViewMaxWidth"];
        }
    }
}
