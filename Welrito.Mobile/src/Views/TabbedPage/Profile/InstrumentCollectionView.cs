/*
 * Shows a bound list of user stats as a horizontal row of tappable instrument icons, and writes
 * the tapped item's model to ActiveElement. Assigning a non-null ItemsSource rebuilds every icon.
 * The first icon starts highlighted and becomes the active element. Each icon sits in a padded
 * ContentView whose gesture recognizer passes the label and model to one shared command. That
 * command greys all rendered labels before colouring the tapped one, using colours read from
 * application resources in the constructor.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NLog;
using Welrito.Common;
using Welrito.Mobile.CustomControls.IconFontControls.Controls;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Model.TabbedPage.Profile;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.TabbedPage.Profile
{
    public class InstrumentCollectionView : StackLayout
    {
        /// <summary>
        /// If a resource lookup fails, the colour stays default(Color) and the error is only
        /// logged.
        /// </summary>
        private readonly Color _activeColor;
        private readonly Color _inactiveColor;

        private readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the labels in the same order as Children, and the selection command walks it to
        /// reset colours. Render must therefore clear and refill it together with Children.
        /// </summary>
        private readonly IList<IconFontLabel> _renderedInstruments = new List<IconFontLabel>();

        public static readonly BindableProperty ActiveElementProperty =
            BindableProperty.Create(
                nameof(ActiveElement),
                typeof(UserStatsModel),
                typeof(InstrumentCollectionView));

        public UserStatsModel ActiveElement
        {
            get => ((UserStatsModel) GetValue(ActiveElementProperty));
            set => SetValue(ActiveElementProperty, value);
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IList<UserStatsModel>),
                typeof(InstrumentCollectionView),
                propertyChanged: ItemsSourcePropertyChanged);

        /// <summary>
        /// Runs only when the property is assigned, so adding items to the existing list does not
        /// re-render. A null value returns early and leaves the previous icons on screen.
        /// </summary>
        private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = bindable as InstrumentCollectionView;
            if (view == null) return;
            if (view.ItemsSource == null) return;

            view.Render();
        }

        public IList<UserStatsModel> ItemsSource
        {
            get => (IList<UserStatsModel>) GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public InstrumentCollectionView()
        {
            Orientation = StackOrientation.Horizontal;

            if (Application.Current.Resources.TryGetValue("ColorBlack", out var activeColor))
            {
                _activeColor = (Color) activeColor;
            }
            else
            {
                Logger.Error(new MessageOnlyException("ColorBlack not found"), "ColorBlack not found");
            }

            if (Application.Current.Resources.TryGetValue("ColorLightGray", out var inactiveColor))
            {
                _inactiveColor = (Color) inactiveColor;
            }
            else
            {
                Logger.Error(new MessageOnlyException("ColorLightGray not found"), "ColorLightGray not found");
            }
        }

        private ICommand _instrumentSelectionCommand;

        /// <summary>
        /// Built on first access and reused by every recognizer. The lambda reads
        /// _renderedInstruments at tap time, so it also covers icons added by later renders.
        /// </summary>
        private ICommand InstrumentSelectionCommand =>
            _instrumentSelectionCommand ??
            (_instrumentSelectionCommand =
                new Command<(IconFontLabel iconFontLabel, UserStatsModel userStatsModel)>(iflAndUserStats =>
                {
                    foreach (var instrument in _renderedInstruments)
                    {
                        instrument.TextColor = _inactiveColor;
                    }

                    iflAndUserStats.iconFontLabel.TextColor = _activeColor;
                    ActiveElement = iflAndUserStats.userStatsModel;
                }));

        private void Render()
        {
            // Clearing both collections first stops the command from recolouring labels that are
            // no longer shown.
            Children.Clear();
            _renderedInstruments.Clear();

            // With three items, the first label gets _activeColor, the other two get
            // _inactiveColor, and ActiveElement becomes item one.
            var first = true;
            foreach (var userStatsModel in ItemsSource)
            {
                var contentView = new ContentView {Padding = 10};
                var instrumentFontIcons = new IconFontLabel
                {
                    TextColor = first ? _activeColor : _inactiveColor,
                    Text = $"instrument-{userStatsModel.InstrumentIconIdentifier}",
                    FontSize = 24
                };
                contentView.GestureRecognizers.Add(new CustomGestureRecognizer
                {
                    Command = InstrumentSelectionCommand,
                    CommandParameter = (instrumentFontIcons, userStatsModel)
                });
                contentView.Content = instrumentFontIcons;

                _renderedInstruments.Add(instrumentFontIcons);
                Children.Add(contentView);

                if (first)
                {
                    // With an empty list the loop never runs, so ActiveElement keeps its previous
                    // value.
                    ActiveElement = userStatsModel;
                }

                first = false;
            }
        }
    }
}
