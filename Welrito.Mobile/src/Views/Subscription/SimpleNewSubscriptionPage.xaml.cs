/*
 * Builds the subscription page's visual tree in code. A scroll view spans both rows of the root
 * grid and holds the cover, the description and offer lists, and the link buttons, while the
 * bottom bar in the second row overlays it with a fade and the purchase actions. Resources are
 * found on the page first, then application-wide.
 */
namespace Welrito.Mobile.Views.Subscription;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Resources;

public partial class SimpleNewSubscriptionPage : global::Welrito.Mobile.Views.Base.PrismPageBase
{
    /// <summary>
    /// The free-trial and subscribe buttons share one cell, and opposite IsFreeTrialOfferSelected
    /// bindings show one of them at a time.
    /// </summary>
    [MemberNotNull(nameof(ScrollView))]
    [MemberNotNull(nameof(Container))]
    [MemberNotNull(nameof(CoverImage))]
    [MemberNotNull(nameof(BottomView))]
    private void InitializeComponent()
    {
        var rootGrid = new Grid();
        var scrollView = new SafeAreaAwareScrollView();
        var container = new Grid();
        var coverImage = new FastImage();
        var bottomView = new VerticalStackLayout();

        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        RegisterNamedElement(nameScope, "ScrollView", scrollView);
        RegisterNamedElement(nameScope, "Container", container);
        RegisterNamedElement(nameScope, "CoverImage", coverImage);
        RegisterNamedElement(nameScope, "BottomView", bottomView);
        ScrollView = scrollView;
        Container = container;
        CoverImage = coverImage;
        BottomView = bottomView;

        rootGrid.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition(GridLength.Star),
            new RowDefinition(GridLength.Auto));
        rootGrid.RowSpacing = 0d;

        Grid.SetRowSpan(scrollView, 2);

        container.ColumnDefinitions = new ColumnDefinitionCollection(
            new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)),
            new ColumnDefinition(new GridLength(0.8, GridUnitType.Star)),
            new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)));
        container.ColumnSpacing = 0d;
        container.RowDefinitions = new RowDefinitionCollection(
            new RowDefinition(GridLength.Auto),
            new RowDefinition(GridLength.Star));
        container.RowSpacing = 8d;

        // Cover image with the title overlay
        var coverLayout = new AbsoluteLayout();
        Grid.SetColumnSpan(coverLayout, 3);

        AbsoluteLayout.SetLayoutBounds(coverImage, new Rect(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(coverImage, AbsoluteLayoutFlags.SizeProportional);
        coverImage.SetValue(Image.AspectProperty, Aspect.AspectFit);
        coverImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);
        coverImage.SetBinding(Image.SourceProperty, new Binding("ImageSource", BindingMode.OneTime));
        coverImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
        coverLayout.Children.Add(coverImage);

        var overlay = new ContentView();
        AbsoluteLayout.SetLayoutBounds(overlay, new Rect(0, 1, 1, 0.5));
        AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.SizeProportional);
        overlay.Background = FindStaticResource<Brush>("TransparentWhiteOverlayBrush");

        var titleLabel = new Label
        {
            HorizontalTextAlignment = TextAlignment.Center,
            Style = FindStaticResource<Style>("FontStyleH1"),
            Text = Translate("SimpleSubscriptionPageTitle"),
            VerticalOptions = LayoutOptions.End,
        };
        overlay.Content = titleLabel;
        coverLayout.Children.Add(overlay);
        container.Children.Add(coverLayout);

        // Close button
        var closeButton = new CustomButton();
        Grid.SetColumn(closeButton, 1);
        closeButton.Margin = new Thickness(0, 40, 0, 0);
        var closeButtonConfig = new ContainedButtonConfiguration
        {
            BasedOn = FindStaticResource<ButtonConfiguration>("DefaultSemiTransparentSmallContainedButtonConfig"),
            IconFontFamily = FindStaticResource<string>("FontAwesomeRegular"),
            IconGlyph = FindStaticResource<string>("fa-close-x"),
        };
        closeButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)closeButtonConfig).ProvideValue(null);
        closeButton.SetBinding(CustomButton.CommandProperty, new Binding("GoBackCommand", BindingMode.OneTime));
        closeButton.HorizontalOptions = LayoutOptions.End;
        closeButton.VerticalOptions = LayoutOptions.Start;
        container.Children.Add(closeButton);

        // Content below the cover
        var contentLayout = new VerticalStackLayout();
        Grid.SetRow(contentLayout, 1);
        Grid.SetColumn(contentLayout, 1);

        var descriptionsLayout = new VerticalStackLayout
        {
            Margin = new Thickness(0, 16, 0, 24),
        };
        descriptionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Descriptions", BindingMode.OneTime));
        CompressedLayout.SetIsHeadless(descriptionsLayout, true);
        descriptionsLayout.HorizontalOptions = LayoutOptions.Center;
        descriptionsLayout.Spacing = 8d;
        var descriptionsTemplate = new DataTemplate();
        var descriptionsTemplateLoader = new DescriptionsTemplateLoader
        {
            parentValues = new object[] { descriptionsTemplate, descriptionsLayout, contentLayout, container, scrollView, rootGrid, this },
            root = this,
        };
        descriptionsTemplate.LoadTemplate = descriptionsTemplateLoader.LoadDataTemplate;
        BindableLayout.SetItemTemplate(descriptionsLayout, descriptionsTemplate);
        contentLayout.Children.Add(descriptionsLayout);

        var offersLayout = new VerticalStackLayout();
        offersLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SubscriptionOffers"));
        offersLayout.Spacing = 8d;
        var offersTemplate = new DataTemplate();
        var offersTemplateLoader = new SubscriptionOffersTemplateLoader
        {
            parentValues = new object[] { offersTemplate, offersLayout, contentLayout, container, scrollView, rootGrid, this },
            root = this,
        };
        offersTemplate.LoadTemplate = offersTemplateLoader.LoadDataTemplate;
        BindableLayout.SetItemTemplate(offersLayout, offersTemplate);
        contentLayout.Children.Add(offersLayout);

        var seeAllButton = new CustomButton
        {
            Margin = new Thickness(0, 8),
        };
        var seeAllButtonConfig = new TextButtonConfiguration
        {
            BasedOn = FindStaticResource<ButtonConfiguration>("DefaultSmallTextButtonConfig"),
            Text = Translate("SeeAllSubscriptionsButton"),
            Color = FindStaticResource<Color>("ColorPurple"),
        };
        seeAllButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)seeAllButtonConfig).ProvideValue(null);
        seeAllButton.SetBinding(CustomButton.CommandProperty, new Binding("SeeAllSubscriptionCommand", BindingMode.OneTime));
        seeAllButton.HorizontalOptions = LayoutOptions.Center;
        seeAllButton.VerticalOptions = LayoutOptions.Start;
        contentLayout.Children.Add(seeAllButton);

        // Restore purchases and terms links
        var linksLayout = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 0d,
        };

        var restorePurchasesButton = new CustomButton();
        var restorePurchasesButtonConfig = new TextButtonConfiguration
        {
            BasedOn = FindStaticResource<ButtonConfiguration>("DefaultSmallTextButtonConfig"),
            FontSize = FindStaticResource<double>("FontSizeSmall"),
            Color = FindStaticResource<Color>("Neutral60Color"),
            FontFamily = FindStaticResource<string>("Lato-Regular"),
            Text = Translate("SimpleSubscriptionPageRestorePurchase"),
        };
        restorePurchasesButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)restorePurchasesButtonConfig).ProvideValue(null);
        restorePurchasesButton.SetBinding(CustomButton.CommandProperty, new Binding("RestorePurchasesCommand", BindingMode.OneTime));
        linksLayout.Children.Add(restorePurchasesButton);

        var separatorLabel = new Label
        {
            Style = FindStaticResource<Style>("FontStyleMicroBold"),
            Text = "·",
            TextColor = FindStaticResource<Color>("Neutral60Color"),
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center,
        };
        linksLayout.Children.Add(separatorLabel);

        var termsAndConditionsButton = new CustomButton();
        var termsAndConditionsButtonConfig = new TextButtonConfiguration
        {
            BasedOn = FindStaticResource<ButtonConfiguration>("DefaultSmallTextButtonConfig"),
            FontSize = FindStaticResource<double>("FontSizeSmall"),
            Color = FindStaticResource<Color>("Neutral60Color"),
            FontFamily = FindStaticResource<string>("Lato-Regular"),
            Text = Translate("SimpleSubscriptionPageTermsConditions"),
        };
        termsAndConditionsButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)termsAndConditionsButtonConfig).ProvideValue(null);
        termsAndConditionsButton.SetBinding(CustomButton.CommandProperty, new Binding("TermsAndConditionsCommand", BindingMode.OneTime));
        linksLayout.Children.Add(termsAndConditionsButton);

        contentLayout.Children.Add(linksLayout);
        container.Children.Add(contentLayout);
        scrollView.Content = container;
        rootGrid.Children.Add(scrollView);

        // Bottom bar
        Grid.SetRow(bottomView, 1);
        bottomView.CascadeInputTransparent = false;
        bottomView.InputTransparent = true;
        bottomView.SizeChanged += BottomView_OnSizeChanged;
        bottomView.Spacing = 0d;

        var fadeBox = new BoxView
        {
            Background = FindStaticResource<Brush>("TransparentWhiteOverlayBrush"),
            HeightRequest = 40d,
            InputTransparent = true,
        };
        bottomView.Children.Add(fadeBox);

        var actionsGrid = new Grid
        {
            Padding = new Thickness(0, 0, 0, 8),
            BackgroundColor = Colors.White,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.8, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0.1, GridUnitType.Star))),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            RowSpacing = 8d,
        };

        var freeTrialButton = new CustomButton();
        Grid.SetRow(freeTrialButton, 0);
        Grid.SetColumn(freeTrialButton, 1);
        var freeTrialButtonConfig = new ContainedButtonConfiguration
        {
            BasedOn = FindStaticResource<ButtonConfiguration>("DefaultShadowContainedButtonConfig"),
            Text = Translate("SimpleSubscriptionPageFreeTrialButton"),
        };
        freeTrialButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)freeTrialButtonConfig).ProvideValue(null);
        freeTrialButton.SetBinding(CustomButton.CommandProperty, new Binding("SubscribeCommand", BindingMode.OneTime));
        freeTrialButton.HorizontalOptions = LayoutOptions.Fill;
        freeTrialButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFreeTrialOfferSelected"));
        actionsGrid.Children.Add(freeTrialButton);

        var subscribeButton = new CustomButton();
        Grid.SetRow(subscribeButton, 0);
        Grid.SetColumn(subscribeButton, 1);
        var subscribeButtonConfig = new ContainedButtonConfiguration
        {
            BasedOn = FindStaticResource<ButtonConfiguration>("DefaultShadowContainedButtonConfig"),
            Text = Translate("SimpleSubscriptionPageSubscribeButton"),
        };
        subscribeButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)subscribeButtonConfig).ProvideValue(null);
        subscribeButton.SetBinding(CustomButton.CommandProperty, new Binding("SubscribeCommand", BindingMode.OneTime));
        subscribeButton.HorizontalOptions = LayoutOptions.Fill;
        subscribeButton.SetBinding(
            VisualElement.IsVisibleProperty,
            new Binding("IsFreeTrialOfferSelected", converter: FindStaticResource<IValueConverter>("NotConverter")));
        actionsGrid.Children.Add(subscribeButton);

        var footerLayout = new HorizontalStackLayout();
        Grid.SetRow(footerLayout, 1);
        Grid.SetColumn(footerLayout, 1);
        footerLayout.HorizontalOptions = LayoutOptions.Center;
        footerLayout.Spacing = 8d;

        var lockImage = new Image
        {
            VerticalOptions = LayoutOptions.Center,
        };
        var lockIcon = new FontImageSource
        {
            FontFamily = FindStaticResource<string>("FontAwesomeSolid"),
            Glyph = FindStaticResource<string>("fa-lock"),
            Size = FindStaticResource<double>("FontSizeSmall"),
            Color = FindStaticResource<Color>("Primary120Color"),
        };
        lockImage.Source = lockIcon;
        footerLayout.Children.Add(lockImage);

        var footerLabel = new Label
        {
            FontSize = FindStaticResource<double>("FontSizeSmall"),
        };
        footerLabel.SetBinding(Label.TextProperty, new Binding("FooterText", BindingMode.OneTime));
        footerLabel.TextColor = FindStaticResource<Color>("Primary120Color");
        footerLabel.VerticalTextAlignment = TextAlignment.Center;
        footerLayout.Children.Add(footerLabel);

        actionsGrid.Children.Add(footerLayout);
        bottomView.Children.Add(actionsGrid);
        rootGrid.Children.Add(bottomView);
        SetValue(ContentPage.ContentProperty, rootGrid);
    }

    private static void RegisterNamedElement(INameScope nameScope, string name, Element element)
    {
        nameScope.RegisterName(name, element);
        // An existing StyleId is kept; only an unset one takes the registered name.
        if (element.StyleId == null)
        {
            element.StyleId = name;
        }
    }

    private static string Translate(string key)
    {
        return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
    }

    private T FindStaticResource<T>(string key)
    {
        // A null Application.Current counts as not found.
        if (Resources.TryGetValue(key, out var value)
            || (Application.Current?.Resources.TryGetValue(key, out value) ?? false))
        {
            return (T)value;
        }

        // A missing key throws instead of returning a default.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
