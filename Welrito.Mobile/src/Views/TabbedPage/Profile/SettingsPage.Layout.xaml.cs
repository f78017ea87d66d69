/*
 * Builds the settings page's visual tree in code: a scroll view holding an account section, a
 * general section and a footer with legal links and version and user info. Each row is bound by
 * path to a command or property on the binding context, so the view model must expose members with
 * these exact names. Text comes from the translation extension and sizes, fonts and colours from
 * application resources, through helpers that throw when a key is missing.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;
using Xamarin.Essentials;
using Syncfusion.XForms.Chat;
using Welrito.Mobile.Views.Helper;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Effects;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : PrismPageWithNavigationHeaderBase
    {
        /// <summary>
        /// Held in a field, unlike the other rows, and created hidden with fixed text that is not
        /// translated.
        /// </summary>
        private Frame ReferencePageWrapper;

        private void InitializeComponent()
        {
            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = false });
            frameStyle.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 0f });
            Resources.Add(frameStyle);

            SetValue(PrismPageWithNavigationHeaderBase.HeaderProperty, new DefaultBackControl());

            var accountSection = new StackLayout { Spacing = 0d };
            accountSection.Children.Add(new Frame
            {
                Content = new Label
                {
                    Text = Translate("SettingsPageAccountHeadingTitle"),
                    Style = FromResources<Style>("FontStyleH1")
                }
            });
            accountSection.Children.Add(CreateCommandFrame("EditProfileCommand", "SettingsPageEditProfileTitle"));
            accountSection.Children.Add(CreateCommandFrame("ChangeInstrumentCommand", "SettingsPageChangeInstrumenTitle"));

            var getPremiumFrame = CreateCommandFrame("NavigateToSubscriptionPageCommand", "SettingsPageGetPremiumTitle");
            getPremiumFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowGetPremiumHint"));
            accountSection.Children.Add(getPremiumFrame);

            var manageSubscriptionFrame = CreateCommandFrame("ManageSubscriptionCommand", "SettingsPageManageSubscriptionTitle");
            manageSubscriptionFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowManageSubscriptionButton"));
            accountSection.Children.Add(manageSubscriptionFrame);

            accountSection.Children.Add(CreateCommandFrame("RestoreSubscriptionsCommand", "SettingsPageRestorePurchasesTitle"));
            accountSection.Children.Add(CreateCommandFrame("ClearCacheCommand", "SettingsPageClearCacheButtonTitle"));
            accountSection.Children.Add(CreateCommandFrame("LogoutCommand", "SettingsPageLogoutButtonTitle"));

            var generalSection = new StackLayout { Spacing = 0d };
            generalSection.Children.Add(new Frame
            {
                Content = new Label
                {
                    Text = Translate("SettingsPageGeneralHeadingTitle"),
                    Style = FromResources<Style>("FontStyleH2")
                }
            });

            var itemMargin = new Thickness(0d, 0d, 0d, 5d);

            var inviteFriendFrame = CreateCommandFrame("InviteFriendCommand", "SettingsPageInviteFriendButtonTitle");
            inviteFriendFrame.Margin = itemMargin;
            generalSection.Children.Add(inviteFriendFrame);

            var giveFeedbackFrame = CreateCommandFrame("GiveFeedbackCommand", "SettingsPageGiveFeedbackButtonTitle");
            giveFeedbackFrame.Margin = itemMargin;
            generalSection.Children.Add(giveFeedbackFrame);

            var helpFrame = CreateCommandFrame("HelpCommand", "SettingsHelpTitle");
            helpFrame.Margin = itemMargin;
            generalSection.Children.Add(helpFrame);

            var deleteUserFrame = CreateCommandFrame("DeleteUserCommand", "DeleteUserTitle");
            deleteUserFrame.Margin = itemMargin;
            generalSection.Children.Add(deleteUserFrame);

            ReferencePageWrapper = new Frame
            {
                Margin = itemMargin,
                IsVisible = false,
                Content = new Label { Text = "ReferencePage" }
            };
            ReferencePageWrapper.GestureRecognizers.Add(CreateGestureRecognizer("NavigateToReferencePageCommand", BindingMode.OneTime));
            generalSection.Children.Add(ReferencePageWrapper);

            var legalLinks = new StackLayout
            {
                Margin = new Thickness(0d, 0d, 0d, 20d),
                Orientation = StackOrientation.Horizontal
            };
            legalLinks.Children.Add(CreateLinkButton("TermsOfServiceLabel", "TermsOfServiceCommand", LayoutOptions.Start));
            legalLinks.Children.Add(CreateLinkButton("PrivacyPolicyLabel", "PrivacyPolicyCommand", LayoutOptions.EndAndExpand));

            var userInfo = new StackLayout();
            userInfo.GestureRecognizers.Add(CreateGestureRecognizer("CopyUserInfoCommand", BindingMode.Default));
            userInfo.Children.Add(CreateInfoLabel("VersionLabel"));
            userInfo.Children.Add(CreateInfoLabel("IdentityProviderString"));
            userInfo.Children.Add(CreateInfoLabel("UserIdLabel"));
            userInfo.Children.Add(new Image
            {
                Source = new FontImageSource
                {
                    FontFamily = FromResources<string>("FontAwesomeRegular"),
                    Glyph = FromResources<string>("fa-copy"),
                    Size = FromResources<double>("FontSizeNormal"),
                    Color = FromResources<Color>("ColorMartinique")
                }
            });

            var footer = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(10d)
            };
            footer.Children.Add(legalLinks);
            footer.Children.Add(userInfo);

            var mainLayout = new StackLayout();
            mainLayout.Children.Add(accountSection);
            mainLayout.Children.Add(generalSection);
            mainLayout.Children.Add(footer);

            Content = new ScrollView { Content = mainLayout };
        }

        private static string Translate(string key)
        {
            // Runs the translation markup extension outside XAML by calling ProvideValue with no
            // service provider and casting the result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T FromResources<T>(string key)
        {
            // Throws KeyNotFoundException if the key is missing from application resources, and
            // InvalidCastException if the stored type differs from T.
            // TryGetValue also searches the merged dictionaries of merged dictionaries (Theming v2);
            // platform-dependent resources (fonts) are stored as OnPlatform and read as their value.
            if (!Application.Current.Resources.TryGetValue(key, out var value))
            {
                throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            }

            // A value stored as OnPlatform<T> goes through its implicit conversion to the current
            // platform's value; any other value is cast straight to T.
            return value is OnPlatform<T> onPlatform ? (T)onPlatform : (T)value;
        }

        private static CustomGestureRecognizer CreateGestureRecognizer(string commandPath, BindingMode mode)
        {
            var recognizer = new CustomGestureRecognizer();
            // OneTime reads the command once when the binding context arrives, so a command
            // replaced later on the view model is not picked up.
            recognizer.SetBinding(CustomGestureRecognizer.CommandProperty, new Binding(commandPath, mode));
            return recognizer;
        }

        private static Frame CreateCommandFrame(string commandPath, string titleKey)
        {
            var frame = new Frame
            {
                Content = new Label { Text = Translate(titleKey) }
            };
            frame.GestureRecognizers.Add(CreateGestureRecognizer(commandPath, BindingMode.OneTime));
            return frame;
        }

        private static CustomButton CreateLinkButton(string textKey, string commandPath, LayoutOptions horizontalOptions)
        {
            var configuration = new TextButtonConfiguration
            {
                BasedOn = FromResources<ButtonConfiguration>("DefaultSmallTextButtonConfig"),
                Text = Translate(textKey),
                FontFamily = FromResources<string>("Lato-Bold"),
                FontSize = FromResources<double>("FontSizeSmaller")
            };

            var button = new CustomButton
            {
                ButtonConfig = ((IMarkupExtension<ButtonConfiguration>)configuration).ProvideValue(null)
            };
            button.SetBinding(CustomButton.CommandProperty, new Binding(commandPath, BindingMode.OneTime));
            button.Padding = new Thickness(10d);
            button.HorizontalOptions = horizontalOptions;
            return button;
        }

        private static Label CreateInfoLabel(string textPath)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = FromResources<double>("FontSizeSmall")
            };
            // OneTime shows the value present when the context is set; later changes to it are not
            // reflected.
            label.SetBinding(Label.TextProperty, new Binding(textPath, BindingMode.OneTime));
            return label;
        }
    }
}
