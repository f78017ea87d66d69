/*
 * Shows learn-path entries in a list that runs horizontally or vertically with no item spacing,
 * and picks a footer view or a lesson view for each item. The constructor builds two commands and
 * binds each one to the property of the same name on the binding context, so that code can start
 * scrolling and fading. ScrollToCommand passes its parameter to AnimateAsync along with the
 * visibility command. The visibility command fades the view to full opacity when it is partly
 * transparent.
 */
using NLog;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.ViewModels.LearnPath;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.LearnPath
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnPathContentView : Xamarin.Forms.CollectionView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both command properties default to TwoWay binding, so a command set on either side of
        /// the binding can reach the other side.
        /// </summary>
        public static readonly BindableProperty ScrollToCommandProperty = BindableProperty.Create(
            nameof(ScrollToCommand),
            typeof(AsyncCommand<ScrollToCommandParameter>),
            typeof(LearnPathContentView),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty LearnPathUpdateVisibilityCommandProperty = BindableProperty.Create(
            nameof(LearnPathUpdateVisibilityCommand),
            typeof(AsyncCommand),
            typeof(LearnPathContentView),
            null,
            BindingMode.TwoWay);

        public AsyncCommand LearnPathUpdateVisibilityCommand
        {
            get => (AsyncCommand) GetValue(LearnPathUpdateVisibilityCommandProperty);
            set => SetValue(LearnPathUpdateVisibilityCommandProperty, value);
        }

        public AsyncCommand<ScrollToCommandParameter> ScrollToCommand
        {
            get => (AsyncCommand<ScrollToCommandParameter>) GetValue(ScrollToCommandProperty);
            set => SetValue(ScrollToCommandProperty, value);
        }
        
        /// <summary>
        /// The parameterless form gives a vertical list.
        /// </summary>
        public LearnPathContentView()
            : this(false)
        {
        }

        public LearnPathContentView(bool isHorizontal)
        {
            InitializeComponent();
            // Here we create a new object of command so we can override it later on
            ScrollToCommand = new AsyncCommand<ScrollToCommandParameter>(
                parameter => parameter.AnimateAsync<LearnPathEntryViewModel>(
                    CollectionView,
                    LearnPathUpdateVisibilityCommand,
                    Logger));

            // The fade runs only while the view is partly transparent; at full opacity the command
            // completes without animating.
            LearnPathUpdateVisibilityCommand = new AsyncCommand(async () =>
            {
                if (Opacity < 1)
                {
                    await this.FadeTo(1);
                }
            });

            // These bindings point at the binding context's properties of the same names, and they
            // are set only after both commands exist.
            this.SetBinding(ScrollToCommandProperty, nameof(ScrollToCommand));
            this.SetBinding(LearnPathUpdateVisibilityCommandProperty, nameof(LearnPathUpdateVisibilityCommand));
            ItemTemplate = new LearnPathTemplateSelector(isHorizontal);
            ItemsLayout = new LinearItemsLayout(isHorizontal ? ItemsLayoutOrientation.Horizontal : ItemsLayoutOrientation.Vertical)
            {
                ItemSpacing = 0
            };
        }

        /// <summary>
        /// Each template is built once per selector and reused for every item, and the lesson
        /// template captures isHorizontal for every lesson view it creates.
        /// </summary>
        private class LearnPathTemplateSelector : DataTemplateSelector
        {
            private readonly DataTemplate _lessonTemplate;
            private readonly DataTemplate _footerTemplate = new DataTemplate(() => new LearnPathFooterView());

            public LearnPathTemplateSelector(bool isHorizontal)
            {
                _lessonTemplate = new DataTemplate(() => new LearnPathEntryView(isHorizontal));
            }

            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                // Any item that is not an entry view model gets a null template.
                if (!(item is LearnPathEntryViewModel entry))
                {
                    return null;
                }

                return entry.IsFooter ? _footerTemplate : _lessonTemplate;
            }
        }
    }
}
