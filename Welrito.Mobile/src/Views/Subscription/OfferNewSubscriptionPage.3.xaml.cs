/*
 * Builds the subscription offer screen in code and sets it as the page's content when the page is
 * constructed. Every control gets its text, image, visibility or command through a binding. Each
 * binding path is a view model member name taken with nameof, so the values come from whatever
 * object is the page's BindingContext, and renaming a view model member updates the path with it.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.ViewModels.Subscription;

namespace Welrito.Mobile.Views.Subscription;

public partial class OfferNewSubscriptionPage : PrismPageBase
{
    public OfferNewSubscriptionPage()
    {
        // CreateContent is static and uses no instance state, so the tree can be built before any
        // binding context exists. The bindings resolve once a context is set, because the controls
        // inherit it from the page.
        Content = CreateContent();
    }

    private static View CreateContent()
    {
        var backButton = new Button { Text = "<", HorizontalOptions = LayoutOptions.Start };
        backButton.SetBinding(Button.CommandProperty, nameof(OfferNewSubscriptionPageViewModel.GoBackCommand));

        var titleLabel = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        titleLabel.SetBinding(Label.TextProperty, nameof(OfferNewSubscriptionPageViewModel.Title));

        // The grid declares no rows or columns, so both children share its single cell: the back
        // button sits at the left edge and the title is centered over the same row.
        var header = new Grid();
        header.Children.Add(backButton);
        header.Children.Add(titleLabel);

        var offerImage = new Image { Aspect = Aspect.AspectFit };
        offerImage.SetBinding(Image.SourceProperty, nameof(OfferNewSubscriptionPageViewModel.ImageUrl));

        var countdownLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };
        countdownLabel.SetBinding(Label.TextProperty, nameof(OfferNewSubscriptionPageViewModel.CountdownDescription));

        var countdown = new Border { Content = countdownLabel, Padding = new Thickness(10) };
        // The visibility flag hides the whole bordered countdown, padding included, not just its
        // label.
        countdown.SetBinding(VisualElement.IsVisibleProperty, nameof(OfferNewSubscriptionPageViewModel.IsCountdownVisible));

        var realPriceLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, TextDecorations = TextDecorations.Strikethrough };
        realPriceLabel.SetBinding(Label.TextProperty, nameof(OfferNewSubscriptionPageViewModel.RealPriceDescription));

        var discountedPriceLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold };
        discountedPriceLabel.SetBinding(Label.TextProperty, nameof(OfferNewSubscriptionPageViewModel.DiscountedPriceDescription));

        // These four buttons have fixed text and take only their commands from the binding, so
        // each button's enabled state follows its command's CanExecute.
        var subscribeButton = new Button { Text = "Subscribe" };
        subscribeButton.SetBinding(Button.CommandProperty, nameof(OfferNewSubscriptionPageViewModel.SubscribeCommand));

        var seeAllButton = new Button { Text = "See all subscriptions" };
        seeAllButton.SetBinding(Button.CommandProperty, nameof(OfferNewSubscriptionPageViewModel.SeeAllSubscriptionCommand));

        var restoreButton = new Button { Text = "Restore purchases" };
        restoreButton.SetBinding(Button.CommandProperty, nameof(OfferNewSubscriptionPageViewModel.RestorePurchasesCommand));

        var termsButton = new Button { Text = "Terms and conditions" };
        termsButton.SetBinding(Button.CommandProperty, nameof(OfferNewSubscriptionPageViewModel.TermsAndConditionsCommand));

        var footerLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 12 };
        footerLabel.SetBinding(Label.TextProperty, nameof(OfferNewSubscriptionPageViewModel.FooterText));

        var layout = new VerticalStackLayout
        {
            Padding = new Thickness(16),
            Spacing = 12,
            Children =
            {
                header,
                offerImage,
                countdown,
                realPriceLabel,
                discountedPriceLabel,
                subscribeButton,
                seeAllButton,
                restoreButton,
                termsButton,
                footerLabel
            }
        };

        // The ScrollView lets the ten stacked items scroll when they exceed the screen height,
        // since a VerticalStackLayout does not scroll by itself.
        return new ScrollView { Content = layout };
    }
}
