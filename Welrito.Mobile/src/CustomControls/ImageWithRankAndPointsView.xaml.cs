/*
 * A leaderboard entry that shows an avatar with a rank badge, a username and a score. Each
 * bindable property's change callback writes the new value into a named child element, and each
 * getter reads the stored value back by parsing its string form. The constructor subscribes a
 * handler that repositions the rank badge whenever its grid resizes, and Destroy removes it. The
 * Display callback picks the score frame colour and shrinks the avatar for lower podium places,
 * reading the rank from the label text, so Ranking needs to be set before Display.
 */
using Prism.Navigation;
using Welrito.Mobile.Enums;
using Welrito.Mobile.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageWithRankAndPointsView : StackLayout, IDestructible
    {
        /// <summary>
        /// Defaults to two-way binding; the change callback copies the rank as text into the
        /// ranking label.
        /// </summary>
        public static readonly BindableProperty RankingProperty = BindableProperty.Create(
            nameof(Ranking),
            typeof(int),
            typeof(ImageWithRankAndPointsView),
            defaultValue: default(int),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: RankingPropertyChanged);

        public int Ranking
        {
            get => int.Parse(GetValue(RankingProperty).ToString());
            set => SetValue(RankingProperty, value);
        }

        public static readonly BindableProperty ScoreProperty = BindableProperty.Create(
            nameof(Score),
            typeof(double),
            typeof(ImageWithRankAndPointsView),
            defaultValue: 0.0,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ScorePropertyChanged);

        public double Score
        {
            get => double.Parse(GetValue(ScoreProperty).ToString());
            set => SetValue(ScoreProperty, value);
        }

        public static readonly BindableProperty UsernameProperty = BindableProperty.Create(
            nameof(Username),
            typeof(string),
            typeof(ImageWithRankAndPointsView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: UserNamePropertyChanged);

        public string Username
        {
            get => GetValue(UsernameProperty).ToString();
            set => SetValue(UsernameProperty, value);
        }

        public static readonly BindableProperty UserAvatarProperty = BindableProperty.Create(
            nameof(UserAvatar),
            typeof(string),
            typeof(ImageWithRankAndPointsView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: UserAvatarPropertyChanged);

        public string UserAvatar
        {
            get => GetValue(UserAvatarProperty).ToString();
            set => SetValue(UserAvatarProperty, value);
        }

        public static readonly BindableProperty DisplayProperty = BindableProperty.Create(
            nameof(Display),
            typeof(LeaderboardDisplayType),
            typeof(ImageWithRankAndPointsView),
            defaultValue: LeaderboardDisplayType.PersonalRanking,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: DisplayPropertyChanged);

        public LeaderboardDisplayType Display
        {
            get => (LeaderboardDisplayType)
                System.Enum.Parse(typeof(LeaderboardDisplayType), GetValue(DisplayProperty).ToString());
            set => SetValue(DisplayProperty, value);
        }

        /// <summary>
        /// Smallest badge width and the fixed badge height, in layout units.
        /// </summary>
        private const int MinimumSize = 16;

        public ImageWithRankAndPointsView()
        {
            InitializeComponent();

            RankGrid.SizeChanged += OnRankGridSizeChanged;
        }

        /// <summary>
        /// Unsubscribes the size handler added in the constructor, so the grid no longer keeps this
        /// view referenced.
        /// </summary>
        public void Destroy()
        {
            RankGrid.SizeChanged -= OnRankGridSizeChanged;
        }

        private void OnRankGridSizeChanged(object sender, System.EventArgs e)
        {
            // Sizes are non-positive until layout has measured both the badge and this view, and
            // the math below would place the badge wrongly.
            if (RankGrid.Width <= 0 || RankGrid.Height <= 0 || Width <= 0)
            {
                return;
            }

            // A badge narrower than the minimum, such as a one-digit rank, is widened to 16 so it
            // stays readable.
            var width = RankGrid.Width < MinimumSize ? MinimumSize : RankGrid.Width;
            var height = MinimumSize;

            // Half the layout's width is used as both the centre and the radius of the avatar
            // circle.
            var imageCenter = ImageWithRankAbsoluteLayout.Width / 2;
            // First centre the badge on the image, e.g. layout width 80 and badge 24x16 give
            // imageCenter 40, x 28 and y 32.
            var x = (width / 2) * -1 + imageCenter;
            var y = (height / 2) * -1 + imageCenter;

            // r/√2 moves the badge by r along the diagonal, putting its centre on the circle's
            // upper-left point: sqrt(1600/2) ≈ 28.28, so x ≈ -0.28 and y ≈ 3.72.
            var centerRank = System.Math.Sqrt((imageCenter * imageCenter) / 2);
            x -= centerRank;
            y -= centerRank;

            AbsoluteLayout.SetLayoutBounds(
                RankGrid,
                new Rectangle(x, y, width, height));
        }

        private static void RankingPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue == null)
            {
                return;
            }

            var ranking = newvalue.ToString();

            if (!(bindable is ImageWithRankAndPointsView view))
            {
                return;
            }

            if (!(view.RankingLabel is Label label))
            {
                return;
            }

            label.Text = ranking;

            // Ranks of three or more characters, such as 100, get 3 units of horizontal padding.
            // Shorter ranks keep whatever margin the label already has.
            if (ranking.Length > 2)
            {
                label.Margin = new Thickness(3, 0);
            }
        }

        private static void ScorePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue == null)
            {
                return;
            }

            // N1 rounds to one decimal with current-culture grouping, e.g. 1234.56 becomes
            // "1,234.6" in an English culture.
            var score = $"{newvalue:N1}";

            if (!(bindable is ImageWithRankAndPointsView view))
            {
                return;
            }

            if (!(view.ScoreLabel is Label label))
            {
                return;
            }

            label.Text = score;
        }

        private static void UserNamePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue == null)
            {
                return;
            }

            var username = newvalue.ToString();

            if (!(bindable is ImageWithRankAndPointsView view))
            {
                return;
            }

            if (!(view.UsernameLabel is Label label))
            {
                return;
            }

            label.Text = username;
        }

        private static void UserAvatarPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var avatar = newvalue?.ToString();
            // Null or empty values leave the current image unchanged.
            if (string.IsNullOrEmpty(avatar))
            {
                return;
            }

            if (!(bindable is ImageWithRankAndPointsView view))
            {
                return;
            }

            if (!(view.Avatar is FastImage image))
            {
                return;
            }

            // The placeholder name goes through the implicit string-to-ImageSource conversion as a
            // local file. Any other value is treated as an absolute URI, and System.Uri throws
            // UriFormatException if it is not one.
            if (avatar == "userplaceholder.png")
            {
                image.Source = avatar;
                return;
            }

            image.Source = ImageSource.FromUri(new System.Uri(avatar));
        }

        private static void DisplayPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // The new value is an enum, and its name is parsed back into LeaderboardDisplayType.
            var display =
                (LeaderboardDisplayType)System.Enum.Parse(typeof(LeaderboardDisplayType), newvalue.ToString());

            if (!(bindable is ImageWithRankAndPointsView view))
            {
                return;
            }

            if (!(view.RankingLabel is Label rankingLabel))
            {
                return;
            }

            if (!(view.ScoreFrame is Frame scoreFrame))
            {
                return;
            }

            if (!(view.RankGrid is Grid rankGrid))
            {
                return;
            }

            var imageWithRankAbsoluteLayout = view.ImageWithRankAbsoluteLayout;

            // The rank comes from the label text set by the Ranking callback. int.Parse throws if
            // that text is empty or not numeric.
            var rank = int.Parse(rankingLabel.Text);

            // Non-podium displays only recolour the score frame and skip the scaling below.
            if (display != LeaderboardDisplayType.Podium)
            {
                scoreFrame.BackgroundColor = ColorLoader.ColorPurple.FormsColor;
                return;
            }

            scoreFrame.BackgroundColor = ColorLoader.ColorSlateGray.FormsColor;

            // Ranks of 1 or below keep the avatar at full size. Ranks from 2 up shrink it to 80%.
            if (rank <= 1)
            {
                return;
            }

            imageWithRankAbsoluteLayout.Scale = 0.8;
        }
    }
}
