/*
 * Builds the profile tab's view tree in code, binding each control by property name to
 * ProfileViewModel: a header, a special-offer countdown and a scrolling column of profile, follow,
 * playtime, goal and chart sections.
 */
using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.GradientBarCharts;
using Welrito.Mobile.CustomControls.PlaytimeDiagrams;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Welrito.Mobile.ViewModels.TabbedPage.Profile;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Helper.Subscriptions;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    public partial class Profile : PrismTabContentViewWithNavigationHeaderBase, IPartialViewsAware, ISkiaComponentsAware
    {
        #region Fields
        /// <summary>
        /// The goal bars bind DoAnimationCommand OneWayToSource, so each bar hands its command to
        /// the view model, which can then start the animation.
        /// </summary>
        private GoalGradientBar DailyGoalBarChart;
        private GoalGradientBar WeeklyGoalBarChart;
        private SpecialOfferCountdown SpecialOfferCountdown;
        private SafeAreaAwareScrollView ContentScrollView;
        #endregion // Fields


        #region Properties
        #endregion // Properties


        #region Methods
        /// <summary>
        /// The fields stay null until this runs.
        /// </summary>
        void InitializeComponent()
        {
            var invertedBoolConverter = new InvertedBoolConverter();

            // Navigation header
            var goBackButton = new ImageButton { HorizontalOptions = LayoutOptions.Start };
            goBackButton.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.IsChildOfTabPage), converter: invertedBoolConverter);
            goBackButton.SetBinding(ImageButton.CommandProperty, nameof(ProfileViewModel.GoBackCommand));

            var settingsButton = new ImageButton
            {
                HorizontalOptions = LayoutOptions.End,
                Source = new FontImageSource { Glyph = Application.Current.Resources.GetResource<string>("fa-cog"), FontFamily = Application.Current.Resources.GetPlatformFontName("FontAwesomeRegular"), Color = Color.Black }
            };
            settingsButton.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.IsChildOfTabPage));
            settingsButton.SetBinding(IsEnabledProperty, nameof(ProfileViewModel.IsChildOfTabPage));
            settingsButton.SetBinding(ImageButton.CommandProperty, nameof(ProfileViewModel.NavigateToSettingsPageCommand));

            var header = new Grid
            {
                Padding = new Thickness(10),
                Children = { goBackButton, settingsButton }
            };

            SpecialOfferCountdown = new SpecialOfferCountdown
            {
                HeightRequest = 80
            };

            // Profile picture
            var profilePicture = new Image { Margin = new Thickness(10) };
            profilePicture.SetBinding(Image.SourceProperty, nameof(ProfileViewModel.ProfilePictureSource));

            var premiumFrame = new Frame
            {
                CornerRadius = 75,
                HeightRequest = 135,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            premiumFrame.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.IsCurrentUserPremium));

            var profilePictureGrid = new Grid
            {
                HeightRequest = 150,
                Children = { profilePicture, premiumFrame }
            };

            // Nickname
            var nicknameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 25
            };
            nicknameLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.Nickname));

            var editNicknameButton = new ImageButton();
            editNicknameButton.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.IsCurrentUsersProfile));
            editNicknameButton.SetBinding(ImageButton.CommandProperty, nameof(ProfileViewModel.EditNicknameCommand));

            var nicknameRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { nicknameLabel, editNicknameButton }
            };

            // Followers / following
            var followersCountLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 15 };
            followersCountLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.FollowersCount));

            var followersTap = new TapGestureRecognizer();
            followersTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ProfileViewModel.NavigateToFriendsFollowerCommand));

            var followersView = new StackLayout { Children = { followersCountLabel } };
            followersView.SetBinding(IsEnabledProperty, nameof(ProfileViewModel.IsCurrentUsersProfile));
            followersView.GestureRecognizers.Add(followersTap);

            var followingCountLabel = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 15 };
            followingCountLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.FollowingCount));

            var followingTap = new TapGestureRecognizer();
            followingTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ProfileViewModel.NavigateToFriendsFollowingCommand));

            var followingView = new StackLayout { Children = { followingCountLabel } };
            followingView.SetBinding(IsEnabledProperty, nameof(ProfileViewModel.IsCurrentUsersProfile));
            followingView.GestureRecognizers.Add(followingTap);

            var friendsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { followersView, followingView }
            };

            // Create account hint
            var loginButton = new Button { Text = ResxHelper.Localize("ProfilePageLoginButton") };
            loginButton.SetBinding(Button.CommandProperty, nameof(ProfileViewModel.LoginCommand));

            var createAccountButton = new Button { Text = ResxHelper.Localize("ProfilePageSignUpButton") };
            createAccountButton.SetBinding(Button.CommandProperty, nameof(ProfileViewModel.CreateAccountCommand));

            var createAccountHint = new StackLayout { Children = { loginButton, createAccountButton } };
            createAccountHint.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.ShowCreateAccountHint));

            // Follow / unfollow
            var followButton = new Button { Text = ResxHelper.Localize("ProfileRootFollowButtonText") };
            followButton.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.ShowFollowButton));
            followButton.SetBinding(Button.CommandProperty, nameof(ProfileViewModel.FollowCommand));

            var unfollowButton = new Button { Text = ResxHelper.Localize("ProfileRootUnfollowButtonText") };
            unfollowButton.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.ShowUnfollowButton));
            unfollowButton.SetBinding(Button.CommandProperty, nameof(ProfileViewModel.UnFollowCommand));

            var followSection = new StackLayout { Children = { followButton, unfollowButton } };
            followSection.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.IsCurrentUsersProfile), converter: invertedBoolConverter);

            // Playtime
            var totalHoursLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGoldenrod,
                FontAttributes = FontAttributes.Bold,
                FontSize = 80,
                Margin = new Thickness(10)
            };
            totalHoursLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.TotalHoursPlaytime));

            var totalMinutesLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGoldenrod,
                FontAttributes = FontAttributes.Bold,
                FontSize = 80,
                Margin = new Thickness(10)
            };
            totalMinutesLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.TotalMinutesPlaytime));

            // Goals
            var dailyGoalLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGray,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                Margin = new Thickness(10)
            };
            dailyGoalLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.DailyGoalDescription));

            DailyGoalBarChart = new GoalGradientBar();
            DailyGoalBarChart.SetBinding(GoalGradientBar.DoAnimationCommandProperty, nameof(ProfileViewModel.DailyGoalAnimationCommand), BindingMode.OneWayToSource);

            var weeklyGoalLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGray,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                Margin = new Thickness(10)
            };
            weeklyGoalLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.WeeklyGoalDescription));

            WeeklyGoalBarChart = new GoalGradientBar();
            WeeklyGoalBarChart.SetBinding(GoalGradientBar.DoAnimationCommandProperty, nameof(ProfileViewModel.WeeklyGoalAnimationCommand), BindingMode.OneWayToSource);

            var goalsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            goalsGrid.Children.Add(dailyGoalLabel, 0, 0);
            goalsGrid.Children.Add(DailyGoalBarChart, 0, 1);
            goalsGrid.Children.Add(weeklyGoalLabel, 1, 0);
            goalsGrid.Children.Add(WeeklyGoalBarChart, 1, 1);
            goalsGrid.SetBinding(IsVisibleProperty, nameof(ProfileViewModel.IsCurrentUsersProfile));

            // Minutes played
            var minutesPlayedLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                Margin = new Thickness(10)
            };
            minutesPlayedLabel.SetBinding(Label.TextProperty, nameof(ProfileViewModel.MinutesPlayedDescription));

            // The chart of the week's days (or the weeks) the view model hands on as ActiveBars.
            var activeBarsView = new ContentView { Content = new PlaytimeDiagram { HeightRequest = 125 } };
            activeBarsView.Content.SetBinding(PlaytimeDiagram.ItemsSourceProperty, ".");
            activeBarsView.SetBinding(BindingContextProperty, nameof(ProfileViewModel.ActiveBars));

            ContentScrollView = new SafeAreaAwareScrollView
            {
                Content = new StackLayout
                {
                    Padding = new Thickness(20),
                    Children =
                    {
                        profilePictureGrid,
                        nicknameRow,
                        friendsRow,
                        createAccountHint,
                        followSection,
                        totalHoursLabel,
                        totalMinutesLabel,
                        goalsGrid,
                        minutesPlayedLabel,
                        activeBarsView
                    }
                }
            };

            var root = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            root.Children.Add(header, 0, 0);
            root.Children.Add(SpecialOfferCountdown, 0, 1);
            root.Children.Add(ContentScrollView, 0, 2);

            Content = root;
        }
        #endregion // Methods
    }
}
