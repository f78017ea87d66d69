/*
 * Builds the subscription offer screen in code, binding every label, image and button to
 * view-model properties or commands.
 */
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.ViewModels.Subscription;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferSubscriptionPage : Base.PrismPageBase
    {
        /// <summary>
        /// Row 0 takes the leftover height for the scrolling offer content, and CloseButton shares
        /// that cell, so it floats over its top end corner; BottomContainer sits below in the
        /// auto-sized row.
        /// </summary>
        private void InitializeComponent()
        {
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, nameof(OfferSubscriptionPageViewModel.Title));

            var countdownLabel = new Label();
            countdownLabel.SetBinding(Label.TextProperty, nameof(OfferSubscriptionPageViewModel.CountdownDescription));
            countdownLabel.SetBinding(IsVisibleProperty, nameof(OfferSubscriptionPageViewModel.IsCountdownVisible));

            TitleContainer = new StackLayout
            {
                Children = { titleLabel, countdownLabel }
            };

            CloseButton = new CustomButton
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            CloseButton.SetBinding(CustomButton.CommandProperty, nameof(OfferSubscriptionPageViewModel.GoBackCommand));

            var offerImage = new Image();
            offerImage.SetBinding(Image.SourceProperty, nameof(OfferSubscriptionPageViewModel.ImageUrl));

            var offerLabel = new Label();
            offerLabel.SetBinding(Label.TextProperty, nameof(OfferSubscriptionPageViewModel.OfferDescription));

            var realPriceLabel = new Label();
            realPriceLabel.SetBinding(Label.TextProperty, nameof(OfferSubscriptionPageViewModel.RealPriceDescription));

            var discountedPriceLabel = new Label();
            discountedPriceLabel.SetBinding(Label.TextProperty, nameof(OfferSubscriptionPageViewModel.DiscountedPriceDescription));

            var restorePurchasesButton = new Button();
            restorePurchasesButton.SetBinding(Button.CommandProperty, nameof(OfferSubscriptionPageViewModel.RestorePurchasesCommand));

            var termsAndConditionsButton = new Button();
            termsAndConditionsButton.SetBinding(Button.CommandProperty, nameof(OfferSubscriptionPageViewModel.TermsAndConditionsCommand));

            var subscribeButton = new Button();
            subscribeButton.SetBinding(Button.CommandProperty, nameof(OfferSubscriptionPageViewModel.SubscribeCommand));

            var footerLabel = new Label();
            footerLabel.SetBinding(Label.TextProperty, nameof(OfferSubscriptionPageViewModel.FooterText));

            BottomContainer = new StackLayout
            {
                Children = { restorePurchasesButton, termsAndConditionsButton, subscribeButton, footerLabel }
            };

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            grid.Children.Add(new ScrollView
            {
                Content = new StackLayout
                {
                    Children = { TitleContainer, offerImage, offerLabel, realPriceLabel, discountedPriceLabel }
                }
            }, 0, 0);
            grid.Children.Add(CloseButton, 0, 0);
            grid.Children.Add(BottomContainer, 0, 1);

            Content = grid;
        }
    }
}
