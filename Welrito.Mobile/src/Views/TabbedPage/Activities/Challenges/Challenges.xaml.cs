/*
 * Code-behind for a challenges tab that pads its layout for safe-area insets, fades a navigation
 * header in on scroll and animates the rank label. The animation runs when a bool property
 * changes, and that property is bound to the view model's AnimateCurrentUserChallengeRank. Header
 * size changes set the content's top margin so the content starts below the header.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

using Welrito.Mobile.Views.Base;

namespace Welrito.Mobile.Views.TabbedPage.Activities.Challenges
{
    public partial class Challenges : PrismTabContentViewBase
    {
        public static readonly BindableProperty AnimateCurrentUserRankProperty = BindableProperty.Create(
            nameof(AnimateCurrentUserRank),
            typeof(bool),
            typeof(Challenges),
            propertyChanged: AnimateCurrentUserRankPropertyChanged);

        private static async void AnimateCurrentUserRankPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Returns when the view is hidden or both values are false, so a change from false to
            // true and a change from true to false each start the animation.
            if (!(bindable is Challenges view)
                    || !view.IsVisible
                    || !(oldValue is bool oldBool)
                    || !(newValue is bool newBool)
                    || (!newBool && !oldBool))
            {
                return;
            }

            await view.AnimateNewRankAsync().ConfigureAwait(true);
        }

        public bool AnimateCurrentUserRank
        {
            get => (bool)GetValue(AnimateCurrentUserRankProperty);
            set => SetValue(AnimateCurrentUserRankProperty, value);
        }

        private ViewModels.TabbedPage.Activities.Challenges.ChallengesViewModel ViewModel => BindingContext as ViewModels.TabbedPage.Activities.Challenges.ChallengesViewModel;

        public Challenges()
        {
            InitializeComponent();

            // Binds by path against whatever BindingContext is set later; ViewModel appears only
            // inside nameof.
            this.SetBinding(AnimateCurrentUserRankProperty, nameof(ViewModel.AnimateCurrentUserChallengeRank));
        }
        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // GotItButton keeps its own margin plus the insets, while the back button and
            // navigation header take only the top and side insets.
            GotItButton.Margin = new Thickness(
                GotItButton.Margin.Left + safeAreaInsets.Left,
                GotItButton.Margin.Top,
                GotItButton.Margin.Right + safeAreaInsets.Right,
                GotItButton.Margin.Bottom + safeAreaInsets.Bottom);

            var bigButtonMargin = new Thickness(safeAreaInsets.Left, safeAreaInsets.Top, safeAreaInsets.Right, 0);

            BackButton.Margin = bigButtonMargin;
            NavigationHeader.Padding = bigButtonMargin;
            ChallengeHeader.Padding = new Thickness(safeAreaInsets.Left, 0, safeAreaInsets.Right, 0);

            // Keeps ContentStack's top margin, which ChallengeHeader_OnSizeChanged sets.
            ContentStack.Margin = new Thickness(safeAreaInsets.Left, ContentStack.Margin.Top, safeAreaInsets.Right, safeAreaInsets.Bottom);
        }

        protected void ScrollView_OnScrolled(object sender, ScrolledEventArgs e)
        {
            var startAnimation = 200;
            var scrollY = e.ScrollY;
            // Below 50 the header is hidden. Above that, opacity is scrollY/200, so 100 gives 0.5,
            // and the back button hides once opacity reaches 1 at 200.
            if (scrollY < 50)
            {
                BackButton.Opacity = 1;
                NavigationHeader.Opacity = 0;
                return;
            }

            var opacity = Math.Min(1, Math.Abs(scrollY / startAnimation));
            NavigationHeader.Opacity = opacity;
            if (opacity == 1)
            {
                BackButton.Opacity = 0;
            }
        }

        private Task AnimateNewRankAsync()
        {
            return MainThread.InvokeOnMainThreadAsync(async () =>
             {
                 // The label starts five times larger and 100 units higher, then shrinks and
                 // slides back in one parallel animation.
                 RankLabel.Scale = 5;
                 RankLabel.TranslationY = -100;
                 await Task.WhenAll(
                     RankLabel.ScaleTo(1),
                     RankLabel.TranslateTo(0, 0))
                 .ConfigureAwait(true);
             });
        }

        private void ChallengeHeader_OnSizeChanged(object sender, EventArgs e)
        {
            // Skips zero heights, keeping the previous top margin.
            if (ChallengeHeader is { Height: > 0 }) ContentStack.Margin = new Thickness(ContentStack.Margin.Left, ChallengeHeader.Height, ContentStack.Margin.Right, ContentStack.Margin.Bottom);
        }
    }
}
