/*
 * Builds this subscription page's layout in code. Named containers are registered in the page's
 * name scope, then the cover image, title, bound descriptions, prices and a footer with a trial
 * switch and subscribe button are assembled. Resources and text come through the helpers below.
 */
using System.Collections.Generic;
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
using Syncfusion.Maui.Buttons;

namespace Welrito.Mobile.Views.Onboarding;

#nullable disable
public partial class OptInFreeTrialNewSubscriptionPage : Welrito.Mobile.Views.Base.PrismPageBase
{
  /// <summary>
  /// Assigns the five named fields and ends by setting the page content, so those fields are set
  /// once it returns.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("TopContainer")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("CoverImage")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("TitleContainer")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("DescriptionLayout")]
  [global::System.Diagnostics.CodeAnalysis.MemberNotNull("PriceContainer")]
  private void InitializeComponent()
  {
    var topContainer = new Grid();
    var coverImage = new FastImage();
    var titleContainer = new StackLayout();
    var descriptionLayout = new StackLayout();
    var priceContainer = new StackLayout();

    var nameScope = (NameScope) (NameScope.GetNameScope(this) ?? new NameScope());
    NameScope.SetNameScope(this, nameScope);

    void Register(string name, Element element)
    {
      ((INameScope) nameScope).RegisterName(name, element);
      if (element.StyleId == null)
        element.StyleId = name;
    }

    Register("TopContainer", topContainer);
    Register("CoverImage", coverImage);
    Register("TitleContainer", titleContainer);
    Register("DescriptionLayout", descriptionLayout);
    Register("PriceContainer", priceContainer);

    TopContainer = topContainer;
    CoverImage = coverImage;
    TitleContainer = titleContainer;
    DescriptionLayout = descriptionLayout;
    PriceContainer = priceContainer;

    // Page resources
    var smallDataTemplate = new DataTemplate();
    var smallTemplateLoader = new hf
    {
      _scope0 = nameScope, _scope1 = nameScope, _scope2 = nameScope, _scope3 = nameScope, _scope4 = nameScope, _scope5 = nameScope, _scope6 = nameScope, _scope7 = nameScope,
      _scope8 = nameScope, _scope9 = nameScope, _scope10 = nameScope, _scope11 = nameScope, _scope12 = nameScope, _scope13 = nameScope, _scope14 = nameScope, _scope15 = nameScope,
      _scope16 = nameScope, _scope17 = nameScope, _scope18 = nameScope, _scope19 = nameScope, _scope20 = nameScope, _scope21 = nameScope, _scope22 = nameScope, _scope23 = nameScope,
      _scope24 = nameScope, _scope25 = nameScope, _scope26 = nameScope, _scope27 = nameScope, _scope28 = nameScope, _scope29 = nameScope, _scope30 = nameScope, _scope31 = nameScope,
      _scope32 = nameScope, _scope33 = nameScope, _scope34 = nameScope, _scope35 = nameScope, _scope36 = nameScope, _scope37 = nameScope, _scope38 = nameScope, _scope39 = nameScope,
      _scope40 = nameScope, _scope41 = nameScope, _scope42 = nameScope, _scope43 = nameScope, _scope44 = nameScope, _scope45 = nameScope, _scope46 = nameScope, _scope47 = nameScope,
      _scope48 = nameScope, _scope49 = nameScope, _scope50 = nameScope, _scope51 = nameScope, _scope52 = nameScope, _scope53 = nameScope, _scope54 = nameScope, _scope55 = nameScope,
      _scope56 = nameScope, _scope57 = nameScope, _scope58 = nameScope, _scope59 = nameScope, _scope60 = nameScope, _scope61 = nameScope, _scope62 = nameScope, _scope63 = nameScope,
      _scope64 = nameScope, _scope65 = nameScope, _scope66 = nameScope, _scope67 = nameScope, _scope68 = nameScope, _scope69 = nameScope, _scope70 = nameScope, _scope71 = nameScope,
      _scope72 = nameScope, _scope73 = nameScope, _scope74 = nameScope, _scope75 = nameScope, _scope76 = nameScope, _scope77 = nameScope, _scope78 = nameScope, _scope79 = nameScope,
      _scope80 = nameScope, _scope81 = nameScope, _scope82 = nameScope, _scope83 = nameScope, _scope84 = nameScope, _scope85 = nameScope, _scope86 = nameScope, _scope87 = nameScope,
      _scope88 = nameScope, _scope89 = nameScope, _scope90 = nameScope, _scope91 = nameScope, _scope92 = nameScope, _scope93 = nameScope, _scope94 = nameScope, _scope95 = nameScope,
      _scope96 = nameScope, _scope97 = nameScope, _scope98 = nameScope, _scope99 = nameScope, _scope100 = nameScope, _scope101 = nameScope, _scope102 = nameScope, _scope103 = nameScope,
      _scope104 = nameScope, _scope105 = nameScope, _scope106 = nameScope, _scope107 = nameScope, _scope108 = nameScope, _scope109 = nameScope, _scope110 = nameScope, _scope111 = nameScope,
      _scope112 = nameScope, _scope113 = nameScope, _scope114 = nameScope, _scope115 = nameScope, _scope116 = nameScope, _scope117 = nameScope, _scope118 = nameScope, _scope119 = nameScope,
      _scope120 = nameScope, _scope121 = nameScope, _scope122 = nameScope, _scope123 = nameScope, _scope124 = nameScope, _scope125 = nameScope, _scope126 = nameScope, _scope127 = nameScope,
      _scope128 = nameScope, _scope129 = nameScope, _scope130 = nameScope, _scope131 = nameScope, _scope132 = nameScope, _scope133 = nameScope, _scope134 = nameScope, _scope135 = nameScope,
      _scope136 = nameScope, _scope137 = nameScope, _scope138 = nameScope, _scope139 = nameScope, _scope140 = nameScope, _scope141 = nameScope, _scope142 = nameScope, _scope143 = nameScope,
      _scope144 = nameScope, _scope145 = nameScope, _scope146 = nameScope, _scope147 = nameScope, _scope148 = nameScope, _scope149 = nameScope, _scope150 = nameScope, _scope151 = nameScope,
      _scope152 = nameScope, _scope153 = nameScope, _scope154 = nameScope, _scope155 = nameScope, _scope156 = nameScope, _scope157 = nameScope, _scope158 = nameScope, _scope159 = nameScope,
      _scope160 = nameScope, _scope161 = nameScope, _scope162 = nameScope, _scope163 = nameScope, _scope164 = nameScope, _scope165 = nameScope, _scope166 = nameScope, _scope167 = nameScope,
      _scope168 = nameScope, _scope169 = nameScope, _scope170 = nameScope, _scope171 = nameScope, _scope172 = nameScope, _scope173 = nameScope, _scope174 = nameScope, _scope175 = nameScope,
      _scope176 = nameScope, _scope177 = nameScope, _scope178 = nameScope, _scope179 = nameScope, _scope180 = nameScope, _scope181 = nameScope, _scope182 = nameScope, _scope183 = nameScope,
      _scope184 = nameScope, _scope185 = nameScope, _scope186 = nameScope, _scope187 = nameScope, _scope188 = nameScope, _scope189 = nameScope, _scope190 = nameScope, _scope191 = nameScope,
      _scope192 = nameScope, _scope193 = nameScope, _scope194 = nameScope, _scope195 = nameScope, _scope196 = nameScope, _scope197 = nameScope, _scope198 = nameScope, _scope199 = nameScope,
      _scope200 = nameScope, _scope201 = nameScope, _scope202 = nameScope, _scope203 = nameScope, _scope204 = nameScope, _scope205 = nameScope, _scope206 = nameScope, _scope207 = nameScope,
      _scope208 = nameScope, _scope209 = nameScope, _scope210 = nameScope, _scope211 = nameScope, _scope212 = nameScope, _scope213 = nameScope, _scope214 = nameScope, _scope215 = nameScope,
      _scope216 = nameScope, _scope217 = nameScope, _scope218 = nameScope, _scope219 = nameScope, _scope220 = nameScope, _scope221 = nameScope, _scope222 = nameScope, _scope223 = nameScope,
      _scope224 = nameScope, _scope225 = nameScope, _scope226 = nameScope, _scope227 = nameScope, _scope228 = nameScope, _scope229 = nameScope, _scope230 = nameScope, _scope231 = nameScope,
      _scope232 = nameScope, _scope233 = nameScope, _scope234 = nameScope, _scope235 = nameScope,
      parentValues = new object[] { smallDataTemplate, this },
      root = this
    };
    smallDataTemplate.LoadTemplate = smallTemplateLoader.LoadDataTemplate;
    Resources.Add("SmallDataTemplate", smallDataTemplate);

    var rootGrid = new Grid
    {
      RowDefinitions = new RowDefinitionCollection(
        new RowDefinition(GridLength.Star),
        new RowDefinition(GridLength.Auto))
    };

    // Top area
    topContainer.ColumnDefinitions = new ColumnDefinitionCollection(
      new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)),
      new ColumnDefinition(new GridLength(0.8, GridUnitType.Star)),
      new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)));
    topContainer.RowDefinitions = new RowDefinitionCollection(
      new RowDefinition(GridLength.Auto),
      new RowDefinition(GridLength.Star));
    topContainer.RowSpacing = 8.0;

    var coverLayout = new AbsoluteLayout();
    Grid.SetColumnSpan(coverLayout, 3);

    AbsoluteLayout.SetLayoutBounds(coverImage, new Rect(0.0, 0.0, 1.0, 1.0));
    AbsoluteLayout.SetLayoutFlags(coverImage, AbsoluteLayoutFlags.All);
    coverImage.Aspect = Aspect.AspectFit;
    coverImage.BackgroundColor = Colors.White;
    coverImage.SetBinding(Image.SourceProperty, new Binding("ImageSource", BindingMode.OneTime));
    coverImage.SetValue(FastImage.UseLegacyImageProcessingProperty, false);
    coverLayout.Add(coverImage);

    var overlay = new BoxView();
    AbsoluteLayout.SetLayoutBounds(overlay, new Rect(0.0, 1.0, 1.0, 0.5));
    AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.SizeProportional);
    overlay.Background = GetStaticResource<Brush>("TransparentWhiteOverlayBrush");
    coverLayout.Add(overlay);
    topContainer.Add(coverLayout);

    var skipButton = new CustomButton();
    Grid.SetColumn(skipButton, 1);
    skipButton.Margin = new Thickness(0.0, 40.0, 0.0, 0.0);
    var skipButtonConfig = new ContainedButtonConfiguration();
    skipButtonConfig.BasedOn = GetStaticResource<ButtonConfiguration>("DefaultSemiTransparentSmallContainedButtonConfig");
    skipButtonConfig.IconFontFamily = GetStaticResource<string>("FontAwesomeRegular");
    skipButtonConfig.IconGlyph = GetStaticResource<string>("fa-close-x");
    skipButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>) skipButtonConfig).ProvideValue(null);
    skipButton.SetBinding(CustomButton.CommandProperty, new Binding("SkipCommand", BindingMode.OneTime));
    skipButton.HorizontalOptions = LayoutOptions.End;
    skipButton.VerticalOptions = LayoutOptions.Start;
    topContainer.Add(skipButton);

    var contentGrid = new Grid();
    Grid.SetRow(contentGrid, 1);
    Grid.SetColumn(contentGrid, 1);
    contentGrid.RowDefinitions = new RowDefinitionCollection(
      new RowDefinition(GridLength.Auto),
      new RowDefinition(GridLength.Star));
    contentGrid.RowSpacing = 0.0;

    // Title and descriptions
    titleContainer.Spacing = 24.0;

    var titleLabel = new Label();
    titleLabel.HorizontalTextAlignment = TextAlignment.Center;
    titleLabel.Style = GetStaticResource<Style>("FontStyleH1");
    titleLabel.Text = Translate("OptInFreeTrialTitle");
    titleContainer.Add(titleLabel);

    descriptionLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Descriptions", BindingMode.OneTime));
    CompressedLayout.SetIsHeadless(descriptionLayout, true);
    descriptionLayout.HorizontalOptions = LayoutOptions.Center;
    descriptionLayout.Spacing = 8.0;

    var descriptionTemplate = new DataTemplate();
    var descriptionTemplateLoader = new hg
    {
      _scope0 = nameScope, _scope1 = nameScope, _scope2 = nameScope, _scope3 = nameScope, _scope4 = nameScope, _scope5 = nameScope, _scope6 = nameScope, _scope7 = nameScope,
      _scope8 = nameScope, _scope9 = nameScope, _scope10 = nameScope, _scope11 = nameScope, _scope12 = nameScope, _scope13 = nameScope, _scope14 = nameScope, _scope15 = nameScope,
      _scope16 = nameScope, _scope17 = nameScope, _scope18 = nameScope, _scope19 = nameScope, _scope20 = nameScope, _scope21 = nameScope, _scope22 = nameScope, _scope23 = nameScope,
      _scope24 = nameScope, _scope25 = nameScope, _scope26 = nameScope, _scope27 = nameScope, _scope28 = nameScope, _scope29 = nameScope, _scope30 = nameScope, _scope31 = nameScope,
      _scope32 = nameScope, _scope33 = nameScope, _scope34 = nameScope, _scope35 = nameScope, _scope36 = nameScope, _scope37 = nameScope, _scope38 = nameScope, _scope39 = nameScope,
      _scope40 = nameScope, _scope41 = nameScope, _scope42 = nameScope, _scope43 = nameScope, _scope44 = nameScope, _scope45 = nameScope, _scope46 = nameScope, _scope47 = nameScope,
      _scope48 = nameScope, _scope49 = nameScope, _scope50 = nameScope, _scope51 = nameScope, _scope52 = nameScope, _scope53 = nameScope, _scope54 = nameScope, _scope55 = nameScope,
      _scope56 = nameScope, _scope57 = nameScope, _scope58 = nameScope, _scope59 = nameScope, _scope60 = nameScope, _scope61 = nameScope, _scope62 = nameScope, _scope63 = nameScope,
      _scope64 = nameScope, _scope65 = nameScope, _scope66 = nameScope, _scope67 = nameScope, _scope68 = nameScope, _scope69 = nameScope, _scope70 = nameScope, _scope71 = nameScope,
      _scope72 = nameScope, _scope73 = nameScope, _scope74 = nameScope, _scope75 = nameScope, _scope76 = nameScope, _scope77 = nameScope, _scope78 = nameScope, _scope79 = nameScope,
      _scope80 = nameScope, _scope81 = nameScope, _scope82 = nameScope, _scope83 = nameScope, _scope84 = nameScope, _scope85 = nameScope, _scope86 = nameScope, _scope87 = nameScope,
      _scope88 = nameScope, _scope89 = nameScope, _scope90 = nameScope, _scope91 = nameScope, _scope92 = nameScope, _scope93 = nameScope, _scope94 = nameScope, _scope95 = nameScope,
      _scope96 = nameScope, _scope97 = nameScope, _scope98 = nameScope, _scope99 = nameScope, _scope100 = nameScope, _scope101 = nameScope, _scope102 = nameScope, _scope103 = nameScope,
      _scope104 = nameScope, _scope105 = nameScope, _scope106 = nameScope, _scope107 = nameScope, _scope108 = nameScope, _scope109 = nameScope, _scope110 = nameScope, _scope111 = nameScope,
      _scope112 = nameScope, _scope113 = nameScope, _scope114 = nameScope, _scope115 = nameScope, _scope116 = nameScope, _scope117 = nameScope, _scope118 = nameScope, _scope119 = nameScope,
      _scope120 = nameScope, _scope121 = nameScope, _scope122 = nameScope, _scope123 = nameScope, _scope124 = nameScope, _scope125 = nameScope, _scope126 = nameScope, _scope127 = nameScope,
      _scope128 = nameScope, _scope129 = nameScope, _scope130 = nameScope, _scope131 = nameScope, _scope132 = nameScope, _scope133 = nameScope, _scope134 = nameScope, _scope135 = nameScope,
      _scope136 = nameScope, _scope137 = nameScope, _scope138 = nameScope, _scope139 = nameScope, _scope140 = nameScope, _scope141 = nameScope, _scope142 = nameScope, _scope143 = nameScope,
      _scope144 = nameScope, _scope145 = nameScope, _scope146 = nameScope, _scope147 = nameScope, _scope148 = nameScope, _scope149 = nameScope, _scope150 = nameScope, _scope151 = nameScope,
      _scope152 = nameScope, _scope153 = nameScope, _scope154 = nameScope, _scope155 = nameScope, _scope156 = nameScope, _scope157 = nameScope, _scope158 = nameScope, _scope159 = nameScope,
      _scope160 = nameScope, _scope161 = nameScope, _scope162 = nameScope, _scope163 = nameScope, _scope164 = nameScope, _scope165 = nameScope, _scope166 = nameScope, _scope167 = nameScope,
      _scope168 = nameScope, _scope169 = nameScope, _scope170 = nameScope, _scope171 = nameScope, _scope172 = nameScope, _scope173 = nameScope, _scope174 = nameScope, _scope175 = nameScope,
      _scope176 = nameScope, _scope177 = nameScope, _scope178 = nameScope, _scope179 = nameScope, _scope180 = nameScope, _scope181 = nameScope, _scope182 = nameScope, _scope183 = nameScope,
      _scope184 = nameScope, _scope185 = nameScope, _scope186 = nameScope, _scope187 = nameScope, _scope188 = nameScope, _scope189 = nameScope, _scope190 = nameScope, _scope191 = nameScope,
      _scope192 = nameScope, _scope193 = nameScope, _scope194 = nameScope, _scope195 = nameScope, _scope196 = nameScope, _scope197 = nameScope, _scope198 = nameScope, _scope199 = nameScope,
      _scope200 = nameScope, _scope201 = nameScope, _scope202 = nameScope, _scope203 = nameScope, _scope204 = nameScope, _scope205 = nameScope, _scope206 = nameScope, _scope207 = nameScope,
      _scope208 = nameScope, _scope209 = nameScope, _scope210 = nameScope, _scope211 = nameScope, _scope212 = nameScope, _scope213 = nameScope, _scope214 = nameScope, _scope215 = nameScope,
      _scope216 = nameScope, _scope217 = nameScope, _scope218 = nameScope, _scope219 = nameScope, _scope220 = nameScope, _scope221 = nameScope, _scope222 = nameScope, _scope223 = nameScope,
      _scope224 = nameScope, _scope225 = nameScope, _scope226 = nameScope, _scope227 = nameScope, _scope228 = nameScope, _scope229 = nameScope, _scope230 = nameScope, _scope231 = nameScope,
      _scope232 = nameScope, _scope233 = nameScope, _scope234 = nameScope, _scope235 = nameScope,
      parentValues = new object[] { descriptionTemplate, descriptionLayout, titleContainer, contentGrid, topContainer, rootGrid, this },
      root = this
    };
    descriptionTemplate.LoadTemplate = descriptionTemplateLoader.LoadDataTemplate;
    BindableLayout.SetItemTemplate(descriptionLayout, descriptionTemplate);
    titleContainer.Add(descriptionLayout);
    contentGrid.Add(titleContainer);

    // Prices
    Grid.SetRow(priceContainer, 1);
    priceContainer.HorizontalOptions = LayoutOptions.Center;
    priceContainer.Spacing = 8.0;
    priceContainer.VerticalOptions = LayoutOptions.Center;

    var monthlyPriceLabel = new Label();
    monthlyPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
    monthlyPriceLabel.Style = GetStaticResource<Style>("FontStyleH2");
    monthlyPriceLabel.SetBinding(Label.TextProperty, new Binding("MonthlyPricingDescription"));
    priceContainer.Add(monthlyPriceLabel);

    var pricingDetailsLabel = new Label();
    pricingDetailsLabel.HorizontalTextAlignment = TextAlignment.Center;
    pricingDetailsLabel.LineHeight = 1.2;
    var pricingDetailsText = new FormattedString();

    var annualPriceSpan = new Span();
    annualPriceSpan.Style = GetStaticResource<Style>("BaseLabel");
    annualPriceSpan.SetBinding(Span.TextProperty, new Binding("AnnualPriceDescription"));
    annualPriceSpan.TextColor = GetStaticResource<Color>("Neutral80Color");
    pricingDetailsText.Spans.Add(annualPriceSpan);

    var lineBreakSpan = new Span();
    lineBreakSpan.Style = GetStaticResource<Style>("BaseLabel");
    lineBreakSpan.Text = "\n";
    lineBreakSpan.TextColor = GetStaticResource<Color>("Neutral80Color");
    pricingDetailsText.Spans.Add(lineBreakSpan);

    var pricingNoteSpan = new Span();
    pricingNoteSpan.Style = GetStaticResource<Style>("BaseLabel");
    pricingNoteSpan.Text = Translate("OptInFreeTrialPricingDescription2");
    pricingNoteSpan.TextColor = GetStaticResource<Color>("Neutral80Color");
    pricingDetailsText.Spans.Add(pricingNoteSpan);

    pricingDetailsLabel.FormattedText = pricingDetailsText;
    priceContainer.Add(pricingDetailsLabel);

    var seeAllButton = new CustomButton();
    var seeAllButtonConfig = new TextButtonConfiguration();
    seeAllButtonConfig.BasedOn = GetStaticResource<ButtonConfiguration>("DefaultSmallTextButtonConfig");
    seeAllButtonConfig.Text = Translate("SeeAllSubscriptionsButton");
    seeAllButtonConfig.Color = GetStaticResource<Color>("ColorPurple");
    seeAllButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>) seeAllButtonConfig).ProvideValue(null);
    seeAllButton.SetBinding(CustomButton.CommandProperty, new Binding("SeeAllSubscriptionCommand", BindingMode.OneTime));
    seeAllButton.HorizontalOptions = LayoutOptions.Center;
    seeAllButton.VerticalOptions = LayoutOptions.Start;
    priceContainer.Add(seeAllButton);

    contentGrid.Add(priceContainer);
    topContainer.Add(contentGrid);
    rootGrid.Add(topContainer);

    // Footer
    var footerGrid = new Grid();
    Grid.SetRow(footerGrid, 1);
    footerGrid.ColumnDefinitions = new ColumnDefinitionCollection(
      new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)),
      new ColumnDefinition(new GridLength(0.8, GridUnitType.Star)),
      new ColumnDefinition(new GridLength(0.1, GridUnitType.Star)));
    footerGrid.RowDefinitions = new RowDefinitionCollection(
      new RowDefinition(GridLength.Auto),
      new RowDefinition(GridLength.Auto));
    footerGrid.RowSpacing = 16.0;

    var freeTrialToggleGrid = new Grid();
    Grid.SetColumn(freeTrialToggleGrid, 1);
    freeTrialToggleGrid.ColumnDefinitions = new ColumnDefinitionCollection(
      new ColumnDefinition(GridLength.Auto),
      new ColumnDefinition(GridLength.Auto));
    freeTrialToggleGrid.ColumnSpacing = 16.0;
    freeTrialToggleGrid.HorizontalOptions = LayoutOptions.Center;

    var enableFreeTrialLabel = new Label();
    Grid.SetColumn(enableFreeTrialLabel, 0);
    enableFreeTrialLabel.HorizontalOptions = LayoutOptions.End;
    enableFreeTrialLabel.SetBinding(VisualElement.IsVisibleProperty,
      new Binding("IsFreeTrialOfferSelected", converter: GetStaticResource<IValueConverter>("NotConverter")));
    enableFreeTrialLabel.VerticalOptions = LayoutOptions.Center;
    var enableFreeTrialText = new FormattedString();
    enableFreeTrialText.Spans.Add(CreateFooterSpan("Lato-Bold", Translate("OptInFreeTrialEnableFreeTrial1")));
    enableFreeTrialText.Spans.Add(CreateFooterSpan("Lato-Bold", " "));
    enableFreeTrialText.Spans.Add(CreateFooterSpan("Lato-Regular", Translate("OptInFreeTrialEnableFreeTrial2")));
    enableFreeTrialLabel.FormattedText = enableFreeTrialText;
    freeTrialToggleGrid.Add(enableFreeTrialLabel);

    var freeTrialStartLabel = new Label();
    Grid.SetColumn(freeTrialStartLabel, 0);
    freeTrialStartLabel.HorizontalOptions = LayoutOptions.End;
    freeTrialStartLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFreeTrialOfferSelected"));
    freeTrialStartLabel.VerticalOptions = LayoutOptions.Center;
    var freeTrialStartText = new FormattedString();
    freeTrialStartText.Spans.Add(CreateFooterSpan("Lato-Regular", Translate("OptInFreeTrialStart1")));
    freeTrialStartText.Spans.Add(CreateFooterSpan("Lato-Bold", Translate("OptInFreeTrialStart2")));
    freeTrialStartText.Spans.Add(CreateFooterSpan("Lato-Regular", Translate("OptInFreeTrialStart3")));
    freeTrialStartLabel.FormattedText = freeTrialStartText;
    freeTrialToggleGrid.Add(freeTrialStartLabel);

    var freeTrialSwitch = new CustomSwitch();
    Grid.SetColumn(freeTrialSwitch, 1);
    freeTrialSwitch.SetBinding(SfSwitch.IsOnProperty, new Binding("IsFreeTrialOfferSelected", BindingMode.OneWayToSource));
    freeTrialSwitch.SetValue(CustomSwitch.SwitchHeightRequestProperty, 18.0);
    freeTrialSwitch.SetValue(CustomSwitch.SwitchWidthRequestProperty, 34.0);
    freeTrialSwitch.TrackOffColor = GetStaticResource<Color>("Neutral20Color");
    freeTrialSwitch.VerticalOptions = LayoutOptions.Center;
    freeTrialToggleGrid.Add(freeTrialSwitch);
    footerGrid.Add(freeTrialToggleGrid);

    var subscribeButton = new CustomButton();
    Grid.SetRow(subscribeButton, 1);
    Grid.SetColumn(subscribeButton, 1);
    subscribeButton.Margin = new Thickness(0.0, 0.0, 0.0, 30.0);
    var subscribeButtonConfig = new ContainedButtonConfiguration();
    subscribeButtonConfig.BasedOn = GetStaticResource<ButtonConfiguration>("DefaultShadowContainedButtonConfig");
    subscribeButtonConfig.Text = Translate("OnboardingContinueButton");
    subscribeButton.ButtonConfig = ((IMarkupExtension<ButtonConfiguration>) subscribeButtonConfig).ProvideValue(null);
    subscribeButton.SetBinding(CustomButton.CommandProperty, new Binding("SubscribeCommand", BindingMode.OneTime));
    subscribeButton.HorizontalOptions = LayoutOptions.Fill;
    footerGrid.Add(subscribeButton);

    var secureFooter = new StackLayout();
    Grid.SetRow(secureFooter, 0);
    Grid.SetRowSpan(secureFooter, 2);
    Grid.SetColumn(secureFooter, 1);
    secureFooter.Margin = new Thickness(0.0, 0.0, 0.0, 8.0);
    secureFooter.HorizontalOptions = LayoutOptions.Center;
    secureFooter.Orientation = StackOrientation.Horizontal;
    secureFooter.Spacing = 8.0;
    secureFooter.VerticalOptions = LayoutOptions.End;

    var lockImage = new Image();
    lockImage.VerticalOptions = LayoutOptions.Center;
    var lockIcon = new FontImageSource();
    lockIcon.FontFamily = GetStaticResource<string>("FontAwesomeSolid");
    lockIcon.Glyph = GetStaticResource<string>("fa-lock");
    lockIcon.Size = GetStaticResource<double>("FontSizeSmall");
    lockIcon.Color = GetStaticResource<Color>("Primary120Color");
    lockImage.Source = lockIcon;
    secureFooter.Add(lockImage);

    var footerLabel = new Label();
    footerLabel.FontSize = GetStaticResource<double>("FontSizeSmall");
    footerLabel.SetBinding(Label.TextProperty, new Binding("FooterText", BindingMode.OneTime));
    footerLabel.TextColor = GetStaticResource<Color>("Primary120Color");
    footerLabel.VerticalTextAlignment = TextAlignment.Center;
    secureFooter.Add(footerLabel);

    footerGrid.Add(secureFooter);
    rootGrid.Add(footerGrid);
    SetValue(ContentPage.ContentProperty, rootGrid);
  }

  private Span CreateFooterSpan(string fontFamilyKey, string text)
  {
    var span = new Span();
    span.FontFamily = GetStaticResource<string>(fontFamilyKey);
    span.FontSize = GetStaticResource<double>("FontSizeSmall");
    span.Text = text;
    return span;
  }

  private T GetStaticResource<T>(string key)
  {
    // Page resources are checked before application ones, so a page key hides an application key
    // of the same name.
    if (Resources.TryGetValue(key, out var value))
      return (T) value;
    if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
      return (T) value;
    // An unknown key stops page construction instead of yielding a default value.
    throw new KeyNotFoundException($"Static resource '{key}' was not found.");
  }

  private static string Translate(string key)
  {
    // ProvideValue gets no service provider, and its result is cast to string.
    return (string) ((IMarkupExtension) new TranslateExtension { Text = key }).ProvideValue(null);
  }
}
