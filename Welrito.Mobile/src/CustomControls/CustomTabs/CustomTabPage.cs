/*
 * Builds a bottom-tab page by hand: a two-row grid whose first row stacks the content view of
 * every tab and whose second row holds a bar with one star-width column per tab header. Changes to
 * the Children collection flow into OnChildAdded or OnChildReplaced, which create the header with
 * its tap command and insert that tab's content hidden. A tap runs UpdateTabAsync under an async
 * mutex, which hides the previous content, shows the new one, loads lazy content, and records
 * _oldPosition and then CurrentTabView. Page lifecycle and safe-area events are forwarded to the
 * current tab or to every tab content.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Mvvm;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.CustomControls.LazyViews;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Interfaces.UI.Platform;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.Views.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.CustomTabs
{
    /// <summary>
    /// Subclasses fill Children; the page keeps one layout that it rebuilds whenever a new
    /// collection is assigned to Children.
    /// </summary>
    public abstract class CustomTabPage : PrismPageBase
    {
        #region Bindable properties

        /// <summary>
        /// The defaultValueCreator gives each page its own collection, and CreateView runs as the
        /// property-changed callback, so assigning another collection discards the old layout and
        /// builds a new one.
        /// </summary>
        public static readonly BindableProperty ChildrenProperty = BindableProperty.Create(
            nameof(Children), typeof(ObservableCollection<CustomTabView>), typeof(CustomTabPage),
            null, BindingMode.OneWay, null, CreateView,
            defaultValueCreator: _ => new ObservableCollection<CustomTabView>());

        /// <summary>
        /// The callback only recolours the bar once CreateView has built it; before that the value
        /// is read when the bar is created.
        /// </summary>
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(
            nameof(BarBackgroundColor), typeof(Color), typeof(CustomTabPage), Color.Default,
            BindingMode.OneWay, null, OnBarBackgroundColorChanged);

        /// <summary>
        /// OnCurrentTabViewChanged starts an update only when the new view's index differs from
        /// _oldPosition, so the assignment made inside UpdateTabAsync, which sets _oldPosition
        /// first, does not start a second update.
        /// </summary>
        public static readonly BindableProperty CurrentTabViewProperty = BindableProperty.Create(
            nameof(CurrentTabView), typeof(CustomTabView), typeof(CustomTabPage), null,
            BindingMode.OneWay, null, OnCurrentTabViewChanged);

        /// <summary>
        /// Unsubscribes from the previous collection, builds a fresh container and bar, adds every
        /// existing tab, and only then subscribes to the new collection.
        /// </summary>
        private static void CreateView(BindableObject bindable, object oldvalue, object newvalue)
        {
            var customTabPage = (CustomTabPage) bindable;

            if (oldvalue is ObservableCollection<CustomTabView> oldvalues)
            {
                oldvalues.CollectionChanged -= customTabPage.OnChildrenCollectionChanged;
            }

            // A non-collection value leaves the current content in place and does not subscribe to
            // anything.
            if (!(newvalue is ObservableCollection<CustomTabView> newvalues))
            {
                return;
            }

            // The batch groups the layout changes made while the tabs are added.
            customTabPage.BatchBegin();

            customTabPage._container = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                IsClippedToBounds = true,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // The limiter line sits at the bottom of the content row, shifted half a unit down
            // onto the bar edge; because tab contents are later inserted at index 0, it and the
            // bar stay after them in child order and draw above them.
            var boxView = new BoxView
            {
                Style = Application.Current.Resources["LimiterBoxViewStyle"] as Style,
                VerticalOptions = LayoutOptions.End,
                TranslationY = 0.5
            };

            customTabPage._container.Children.Add(boxView);

            customTabPage._bottomTabBar = new Grid()
            {
                BackgroundColor = customTabPage.BarBackgroundColor,
                ColumnDefinitions = new ColumnDefinitionCollection(),
                ColumnSpacing = 8,
                Padding = new Thickness(16, 0)
            };

            // Row 1 has Auto height, so the bar takes its measured height and the content row gets
            // the rest.
            Grid.SetRow(customTabPage._bottomTabBar, 1);
            customTabPage._container.Children.Add(customTabPage._bottomTabBar);

            // Passing the position lets each header's column and tap command match the tab's index
            // in the collection.
            for (var i = 0; i < newvalues.Count; i++)
            {
                var customTabView = newvalues[i];
                customTabPage.OnChildAdded(customTabView, i);
            }

            customTabPage.BatchCommit();

            customTabPage.Content = customTabPage._container;

            // Subscribing after the initial build keeps the tabs added above from being handled a
            // second time.
            newvalues.CollectionChanged += customTabPage.OnChildrenCollectionChanged;
        }

        public ObservableCollection<CustomTabView> Children
        {
            get => (ObservableCollection<CustomTabView>) GetValue(ChildrenProperty);
            set => SetValue(ChildrenProperty, value);
        }

        private static void OnBarBackgroundColorChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is CustomTabPage customTabPage && customTabPage._bottomTabBar != null)
            {
                customTabPage._bottomTabBar.BackgroundColor = (Color) newvalue;
            }
        }

        public Color BarBackgroundColor
        {
            get => (Color) GetValue(BarBackgroundColorProperty);
            set => SetValue(BarBackgroundColorProperty, value);
        }

        private static void OnCurrentTabViewChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue is CustomTabView customTabView && 
                bindable is CustomTabPage tabPage &&
                tabPage.SelectedIndex != tabPage._oldPosition)
            {
                UpdateTabAsync(tabPage, tabPage.SelectedIndex);
            }
        }

        public CustomTabView CurrentTabView
        {
            get => (CustomTabView) GetValue(CurrentTabViewProperty);
            set => SetValue(CurrentTabViewProperty, value);
        }

        #endregion

        /// <summary>
        /// Null until CreateView runs; OnChildAdded and OnChildReplaced return early while it is
        /// null.
        /// </summary>
        private Grid? _bottomTabBar;
        private Grid? _container;
        private readonly IDeviceOrientationService _deviceOrientationService;
        /// <summary>
        /// Serialises tab switches; a TimeoutException from LockAsync is caught in UpdateTabAsync
        /// and the switch is dropped.
        /// </summary>
        private readonly AsyncMutex _updateTabMutex = new AsyncMutex();
        /// <summary>
        /// Index of the tab last made current by UpdateTabAsync, or null before the first switch
        /// and after ResetOldPosition.
        /// </summary>
        private int? _oldPosition;

        protected CustomTabPage(IDeviceOrientationService deviceOrientationService, NLog.Logger logger) : base(logger)
        {
            _deviceOrientationService = deviceOrientationService;
            // This builds the view for and hooks up the collection that is the property default,
            // as CreateView also does for a collection assigned later.
            CreateView(this, null, Children);
            // With no control template, the Content set by CreateView is shown directly.
            ControlTemplate = null;
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();
            Children.CollectionChanged -= OnChildrenCollectionChanged;
        }

        /// <summary>
        /// IndexOf gives -1 when CurrentTabView is null or not in Children, and UpdateTabAsync
        /// ignores negative indexes.
        /// </summary>
        protected int SelectedIndex => Children.IndexOf(CurrentTabView);

        /// <summary>
        /// With _oldPosition null, the next CurrentTabView change always starts an update, and
        /// UpdateTabAsync then hides no previous content.
        /// </summary>
        public void ResetOldPosition()
        {
            _oldPosition = null;
        }

        /// <summary>
        /// Example in landscape with insets (44, 0, 44, 21): the container gets padding (0, 0, 0,
        /// 21) and each aware tab content gets (44, 0, 44, 0); the bottom inset is always applied
        /// by the container, below the bar, and never passed to tab contents.
        /// </summary>
        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            if (_deviceOrientationService.CurrentOrientation == DisplayOrientation.Landscape)
            {
                _container.Padding = new Thickness(0, safeAreaInsets.Top, 0, safeAreaInsets.Bottom);
            }
            else
            {
                _container.Padding = new Thickness(safeAreaInsets.Left, 0, safeAreaInsets.Right, safeAreaInsets.Bottom);
            }

            var pageInsets = new Thickness(safeAreaInsets.Left, safeAreaInsets.Top,
                safeAreaInsets.Right, 0);

            // We need this cast below for setting safe area insets, since at compile time the tabView content is just
            // of type ContentView even if at runtime it is concretely some instance of BaseForegroundView.
            foreach (var tabSafeAreaInsetsAwareView in Children.Select((x) =>
                x.TabViewContent is ISafeAreaInsetsAware aware ? aware : null).Where(x => x != null).ToList())
                tabSafeAreaInsetsAwareView?.OnSafeAreaInsetsSet(pageInsets);
        }

        /// <summary>
        /// ShowSelectedTab returns at once if the current content is already visible and active, so
        /// this only reactivates a tab that was deactivated on disappearing.
        /// </summary>
        protected override void SafeOnAppearing()
        {
            base.SafeOnAppearing();

            if (CurrentTabView is null)
            {
                return;
            }
            
            ShowSelectedTab(CurrentTabView);
        }

        protected override void SafeOnResume()
        {
            base.SafeOnResume();
            CurrentTabView?.OnResume();
        }

        protected override void SafeOnSleep()
        {
            base.SafeOnSleep();
            CurrentTabView?.OnSleep();
        }

        /// <summary>
        /// The current tab is only deactivated and stays visible, so on appearing it is visible but
        /// inactive and ShowSelectedTab activates it again.
        /// </summary>
        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();
            if (CurrentTabView is null)
            {
                return;
            }

            ChangeViewActiveStatus(CurrentTabView, false);
        }

        /// <summary>
        /// Only Add and Replace are handled; Remove, Move and Reset throw NotSupportedException.
        /// </summary>
        private void OnChildrenCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            var newStartingIndex = e.NewStartingIndex;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    _container!.BatchBegin();
                    BatchBegin();
                    // Added items get consecutive indexes from NewStartingIndex, e.g. two items
                    // added at 3 become tabs 3 and 4.
                    foreach (CustomTabView newItem in e.NewItems)
                    {
                        OnChildAdded(newItem, newStartingIndex++);
                    }

                    BatchCommit();
                    _container.BatchCommit();
                    break;
                case NotifyCollectionChangedAction.Replace:

                    if (e.NewItems.Count == 1)
                    {
                        OnChildReplaced((CustomTabView) e.OldItems[0], (CustomTabView) e.NewItems[0],
                            newStartingIndex);
                        break;
                    }

                    // NewItems might contain multiple items, and good intuition tells the code should handle that the same as
                    // the above case, but in practice we don't replace multiple components at once, so it's not worth
                    // implementing just yet.

                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Does nothing until the layout exists; otherwise appends one star column, a header
        /// wrapping TabViewItem with a tap command bound to the index, and the tab's content.
        /// </summary>
        private void OnChildAdded(CustomTabView customTabView, int index)
        {
            if (_container == null || _bottomTabBar == null)
            {
                return;
            }

            _bottomTabBar.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            // The lambda captures index, so a tap always selects the position the tab had when it
            // was added.
            ICommand tabCommand = new Command(async () => await UpdateTabAsync(this, index));

            // When the binding context is a PrismViewModelBase, a TrackableDelegateCommand with
            // that name replaces the plain Command.
            if (BindingContext is PrismViewModelBase prismPage)
            {
                tabCommand = new TrackableDelegateCommand(
                    prismPage,
                    "UpdateTabAsyncCommand",
                    () => UpdateTabAsync(this, index));
            }

            var tabViewItem = new ContentView()
            {
                Content = customTabView.TabViewItem
            };
            tabViewItem.GestureRecognizers.Add(new CustomGestureRecognizer
            {
                Command = tabCommand
            });
            Grid.SetColumn(tabViewItem, index);

            _bottomTabBar.Children.Add(tabViewItem);

            // Add the content

            var tabContent = customTabView.TabViewContent;
            // Content starts hidden; only ShowSelectedTab makes it visible.
            tabContent.IsVisible = false;
            ViewModelLocator.SetAutowirePartialView(customTabView, this);
            // Inserting at 0 keeps all contents before the limiter line and bar in child order, so
            // contents end up in reverse tab order.
            _container.Children.Insert(0, tabContent);
        }

        /// <summary>
        /// Swaps the column, header and content of one tab in place, keeping the index so the new
        /// header selects the same position.
        /// </summary>
        private void OnChildReplaced(CustomTabView oldTabView, CustomTabView newTabView, int index)
        {
            if (_container == null || _bottomTabBar == null)
            {
                return;
            }

            // Replace the column by an empty one, and then replace the contents of it. This is fairly slow, but
            // might be the simplest way to handle this.
            _bottomTabBar.ColumnDefinitions[index] = new ColumnDefinition
            {
                Width = GridLength.Star
            };

            ICommand tabCommand;
            if (BindingContext is PrismViewModelBase prismPage)
            {
                tabCommand = new TrackableDelegateCommand(
                    prismPage,
                    "UpdateTabAsyncCommand",
                    () => UpdateTabAsync(this, index));
            }
            else
            {
                tabCommand = new Command(async () => await UpdateTabAsync(this, index));
            }

            var tabViewItem = new ContentView()
            {
                Content = newTabView.TabViewItem
            };
            tabViewItem.GestureRecognizers.Add(new CustomGestureRecognizer
            {
                Command = tabCommand
            });
            Grid.SetColumn(tabViewItem, index);

            // The header is replaced by position, which relies on the bar's children having been
            // added in tab order.
            _bottomTabBar.Children[index] = tabViewItem;

            // Replace the content
            var tabContent = newTabView.TabViewContent;
            tabContent.IsVisible = false;

            ViewModelLocator.SetAutowirePartialView(newTabView, this);

            // The old content is located by reference because contents were inserted at index 0:
            // tabs A, B, C give container children C, B, A, limiter line, bar.
            var oldTabContentIndex = _container.Children.IndexOf(oldTabView.TabViewContent);
            _container.Children[oldTabContentIndex] = tabContent;
        }

        /// <summary>
        /// Inside the lock, a negative index or empty Children returns without changing state;
        /// selecting the current index destroys and disposes its content, while another index hides
        /// the previous content when it is still in range.
        /// </summary>
        private static async Task UpdateTabAsync(CustomTabPage page, int index)
        {
            try
            {
                await page._updateTabMutex.LockAsync(() =>
                {
                    var oldPosition = page._oldPosition;
                    var children = page.Children;
                    if (index < 0 || !children.Any())
                    {
                        return;
                    }

                    if (index == oldPosition)
                    {
                        // If it's the same index, we only want to refresh the selected tab

                        var tabContent = page.Children[index].TabViewContent;

                        if (tabContent is IDestructible destructible)
                        {
                            destructible.Destroy();
                        }

                        if (tabContent is IDisposable disposableDestructible)
                        {
                            disposableDestructible.Dispose();
                        }
                    }
                    else if (oldPosition != null && oldPosition.Value < children.Count)
                    {
                        // If the position has changed, hide the old tab. Note: If no old position is available, the number
                        // of tabs has changed probably, and the old Index points to an unreachable tab. So the position
                        // can be just been recreated.
                        var oldPositionValue = oldPosition.Value;

                        var oldTab = children[oldPositionValue];

                        page.HideSelectedTab(oldTab);
                    }

                    // The returned task is not awaited, so the lock is released and _oldPosition
                    // is set while a lazy view may still be loading; UpdateSelectedTabAsync
                    // therefore rechecks _oldPosition after loading.
                    UpdateSelectedTabAsync(index, page);

                    // _oldPosition is set before CurrentTabView so that the property callback sees
                    // matching indexes and does not start another update.
                    page._oldPosition = index;
                    page.CurrentTabView = page.Children[index];
                });
            }
            catch (TimeoutException)
            {
                // This was called multiple times in a short period of time, so ignore these.
            }
        }

        /// <summary>
        /// Shows the tab at once, then loads a lazy content that is not yet loaded and shows it
        /// again only if it is still the selected index.
        /// </summary>
        private static async Task UpdateSelectedTabAsync(int index, CustomTabPage page)
        {
            var selectedTab = page.Children[index];
            if (selectedTab?.TabViewContent == null)
            {
                return;
            }

            var newTabContent = selectedTab.TabViewContent;

            page.ShowSelectedTab(selectedTab);

            if (newTabContent is BaseLazyViewWithParentPage lazyView && !lazyView.IsLoaded)
            {
                // ConfigureAwait(true) resumes on the captured context, so the visibility changes
                // after loading run there.
                await lazyView.LoadViewAsync(page, new NavigationParameters()).ConfigureAwait(true);

                if (index == page._oldPosition)
                {
                    // The loaded tab is still the selected one, so show it again.
                    page.ShowSelectedTab(selectedTab);
                }
            }
        }

        /// <summary>
        /// Returns when the state is unchanged, so each activation or deactivation notifies the tab
        /// view and its binding context once, if they implement ILazyViewLifecycleAware.
        /// </summary>
        private static void ChangeViewActiveStatus(CustomTabView selectedTab, bool isActive)
        {
            if (selectedTab.IsActive == isActive)
            {
                return;
            }

            selectedTab.IsActive = isActive;
            if (selectedTab is ILazyViewLifecycleAware lifecycleAwareTab)
            {
                lifecycleAwareTab.SendOnAppearingOrDisappearing(isActive);
            }

            if (selectedTab.BindingContext is ILazyViewLifecycleAware lifecycleAwareTabViewModel)
            {
                lifecycleAwareTabViewModel.SendOnAppearingOrDisappearing(isActive);
            }
        }

        /// <summary>
        /// Every active tab is deactivated before this one is activated; if this tab is itself
        /// active but its content is hidden, it receives a disappearing and then an appearing
        /// notification.
        /// </summary>
        private void ShowSelectedTab(CustomTabView customTabView)
        {
            // Content that does not report its own active state uses the tab's active state, so it
            // is skipped only when it is already visible and active.
            var isActive = customTabView.IsActive;
            if (customTabView.TabViewContent is ILazyViewActiveAware activeContent)
            {
                isActive = activeContent.IsActive;
            }

            // If both conditions are met, we want to cancel execution.
            if (customTabView.TabViewContent.IsVisible && isActive)
            {
                return;
            }

            // Finally set all other contents to false and set this one to true.
            // First to hide other contents that might have not been deactivated.
            foreach (var view in Children.Where(x => x.IsActive))
            {
                ChangeViewActiveStatus(view, false);
            }

            ChangeViewActiveStatus(customTabView, true);

            customTabView.TabViewContent.IsVisible = true;

            // Force an invalidation layout, in case the page has changed
            if (customTabView.TabViewContent is BaseLazyViewWithParentPage baseLazyViewWithParentPage)
            {
                // Lazy content is relaid out each time it is shown.
                baseLazyViewWithParentPage.ForceContentLayout();
            }
        }

        /// <summary>
        /// Only visibility changes here; the hidden tab stays active until the next ShowSelectedTab
        /// deactivates all active tabs.
        /// </summary>
        private void HideSelectedTab(CustomTabView customTabView)
        {
            if (!customTabView.TabViewContent.IsVisible)
            {
                return;
            }

            customTabView.TabViewContent.IsVisible = false;
        }
    }
}
