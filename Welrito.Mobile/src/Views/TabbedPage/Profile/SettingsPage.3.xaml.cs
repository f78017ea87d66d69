/*
 * Builds the settings screen in code as a scrolling stack of command-bound buttons and tappable
 * items, with the subscription rows shown or hidden by bound view-model flags.
 */
using Xamarin.Forms;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;
using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    public partial class SettingsPage : PrismPageWithNavigationHeaderBase
    {
        private Frame ReferencePageWrapper;

        private void InitializeComponent()
        {
            var editProfileButton = CreateCommandButton("Edit profile", nameof(SettingsPageViewModel.EditProfileCommand));
            var changeInstrumentButton = CreateCommandButton("Change instrument", nameof(SettingsPageViewModel.ChangeInstrumentCommand));

            var getPremiumLayout = new StackLayout();
            getPremiumLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsPageViewModel.IsShowGetPremiumHint));
            getPremiumLayout.SetBinding(BindableObject.BindingContextProperty, ".");
            getPremiumLayout.Children.Add(CreateCommandButton("Get premium", nameof(SettingsPageViewModel.NavigateToSubscriptionPageCommand)));

            var manageSubscriptionLayout = new StackLayout();
            manageSubscriptionLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(SettingsPageViewModel.ShowManageSubscriptionButton));
            manageSubscriptionLayout.SetBinding(BindableObject.BindingContextProperty, ".");
            manageSubscriptionLayout.Children.Add(CreateCommandButton("Manage subscription", nameof(SettingsPageViewModel.ManageSubscriptionCommand)));

            var restoreSubscriptionsButton = CreateCommandButton("Restore subscriptions", nameof(SettingsPageViewModel.RestoreSubscriptionsCommand));
            var clearCacheButton = CreateCommandButton("Clear cache", nameof(SettingsPageViewModel.ClearCacheCommand));
            var logoutButton = CreateCommandButton("Log out", nameof(SettingsPageViewModel.LogoutCommand));
            var inviteFriendButton = CreateCommandButton("Invite a friend", nameof(SettingsPageViewModel.InviteFriendCommand));
            var giveFeedbackButton = CreateCommandButton("Give feedback", nameof(SettingsPageViewModel.GiveFeedbackCommand));
            var helpButton = CreateCommandButton("Help", nameof(SettingsPageViewModel.HelpCommand));
            var deleteUserButton = CreateCommandButton("Delete account", nameof(SettingsPageViewModel.DeleteUserCommand));

            ReferencePageWrapper = new Frame
            {
                Content = new Label { Text = "Reference" }
            };
            var referencePageTap = new TapGestureRecognizer();
            referencePageTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SettingsPageViewModel.NavigateToReferencePageCommand));
            ReferencePageWrapper.GestureRecognizers.Add(referencePageTap);

            var termsOfServiceButton = CreateCommandButton("Terms of service", nameof(SettingsPageViewModel.TermsOfServiceCommand));
            var privacyPolicyButton = CreateCommandButton("Privacy policy", nameof(SettingsPageViewModel.PrivacyPolicyCommand));

            var versionLabel = new Label();
            versionLabel.SetBinding(Label.TextProperty, nameof(SettingsPageViewModel.VersionLabel));
            var identityProviderLabel = new Label();
            identityProviderLabel.SetBinding(Label.TextProperty, nameof(SettingsPageViewModel.IdentityProviderString));
            var userIdLabel = new Label();
            userIdLabel.SetBinding(Label.TextProperty, nameof(SettingsPageViewModel.UserIdLabel));

            var userInfoLayout = new StackLayout
            {
                Children = { versionLabel, identityProviderLabel, userIdLabel }
            };
            var copyUserInfoTap = new TapGestureRecognizer();
            copyUserInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SettingsPageViewModel.CopyUserInfoCommand));
            userInfoLayout.GestureRecognizers.Add(copyUserInfoTap);
            userInfoLayout.SetBinding(BindableObject.BindingContextProperty, ".");

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        editProfileButton,
                        changeInstrumentButton,
                        getPremiumLayout,
                        manageSubscriptionLayout,
                        restoreSubscriptionsButton,
                        clearCacheButton,
                        logoutButton,
                        inviteFriendButton,
                        giveFeedbackButton,
                        helpButton,
                        deleteUserButton,
                        ReferencePageWrapper,
                        termsOfServiceButton,
                        privacyPolicyButton,
                        userInfoLayout
                    }
                }
            };
        }

        private static Button CreateCommandButton(string text, string commandPath)
        {
            var button = new Button { Text = text };
            // The path resolves against the button's inherited binding context, so a misspelled or
            // missing command name leaves the button without a command rather than failing.
            button.SetBinding(Button.CommandProperty, commandPath);
            return button;
        }
    }
}
