/*
 * Chat-specific list view built on SfListView that shows the messages. It groups and sorts them by
 * calendar day for time breaks and builds the load-more header and button templates. It translates
 * list events into chat events. Scrolling finds the list's header item the first time the top is
 * reached in Manual or AutoOnScroll load-more mode. That header's visibility then drives
 * LoadMoreCommand. Each scroll also computes the visible row count, including load-more, header
 * and footer rows, to report top or bottom positions through Chat.RaiseChatScrolledEvent. Taps,
 * long presses, double taps and swipes are forwarded to the owning chat, with a tap also able to
 * close the editor's keyboard.
 */
using System;
using System.Linq;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.DataSource;
using Syncfusion.Maui.Chat.Internals;
using Syncfusion.Maui.Chat.Helpers;
using SettingsExtensions = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application;

namespace Syncfusion.Maui.Chat
{
    /// <summary>
    /// The ChatListView class inherits the <see cref="SfListView"/> class.
    /// </summary>
    internal partial class ChatListView : SfListView
    {
        #region override properties

        internal override bool IsViewLoaded
        {
            get
            {
                return base.IsViewLoaded;
            }
            // Only a true value is passed on, and only once the owning chat is loaded. Setting
            // false, or setting before Chat is assigned and loaded, leaves the base value
            // unchanged.
            set
            {
                if (value && Chat != null && Chat.IsViewLoaded)
                    base.IsViewLoaded = value;
            }
        }

        #endregion

        #region internal Methods

        internal void GroupChatMessagesByDay(bool canGroup)
        {
            // Enabling adds one day-grouping descriptor and one date sort each call. Disabling
            // clears all sort and group descriptors, not just these two.
            if (canGroup)
            {
                IsStickyGroupHeader = Chat.StickyTimeBreak;
                DataSource.GroupDescriptors.Add(new GroupDescriptor()
                {
                PropertyName = nameof(MessageBase.DateTime),
                KeySelector = (obj) =>
                {
                    var item = obj as MessageBase;
                    // The key keeps only the date part, unpadded. Day 5 of month 3 gives a key
                    // beginning "5/3/", so messages at any time that day share one group.
                    return item.DateTime.Day + "/" + item.DateTime.Month + "/" + item.DateTime.Year;
                }
                });
                GroupHeaderTemplate = new TimeBreakTemplateSelector(Chat);
                DataSource.SortDescriptors.Add(new Syncfusion.Maui.DataSource.SortDescriptor { PropertyName = nameof(MessageBase.DateTime), Comparer = new CustomSortComparer() });
            }
            else
            {
                DataSource.SortDescriptors.Clear();
                DataSource.GroupDescriptors.Clear();
            }
        }
        
        /// <summary>
        /// isHeader true yields only a spinner that runs and shows while IsLazyLoading. Otherwise
        /// it yields a rounded "Load More" button plus the same spinner. The button is hidden while
        /// loading through InverseBoolConverter, so the two swap places.
        /// </summary>
        internal DataTemplate CreateLoadMoreTemplate(bool isHeader = false)
        {
            if (isHeader)
            {
                return new DataTemplate(() =>
                {
                    var grid = new SfGrid()
                    {
                        Padding = new Thickness(0, 16, 0, 16)
                    };

                    // Create ListViewLoadMoreIndicator
                    var indicator = new ListViewLoadMoreIndicator
                    {
                        HeightRequest = 36,
                        WidthRequest = 36,
                    };

                    indicator.SetBinding(ListViewLoadMoreIndicator.ColorProperty, new Microsoft.Maui.Controls.Binding(nameof(ChatStyle.LoadMoreIndicatorColor), source: Chat.ChatStyle));
                    indicator.SetBinding(ListViewLoadMoreIndicator.IsRunningProperty, new Microsoft.Maui.Controls.Binding(nameof(IsLazyLoading), source: this));
                    indicator.SetBinding(ListViewLoadMoreIndicator.IsVisibleProperty, new Microsoft.Maui.Controls.Binding(nameof(IsLazyLoading), source: this));

                    grid.Children.Add(indicator);

                    return grid;
                });
            }
            else
            {
                return new DataTemplate(() =>
                {
                    var grid = new SfGrid();

                    // Every time the template is inflated, the loadMoreBorder and LoadMoreLabel
                    // fields are reassigned, so they refer to the most recently created button.
                    loadMoreBorder = new SfBorder()
                    {
                        WidthRequest = 210,
                        HeightRequest = 40,                      
                        StrokeThickness = 1,
                    };

                    loadMoreBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 49 };
                    LoadMoreLabel = new SfLabel()
                    {
                        Text = SfChatResources.GetLocalizedString("Load More"),
                        FontSize = 14,
                        HorizontalTextAlignment = TextAlignment.Center,                       
                        VerticalTextAlignment = TextAlignment.Center,                       
                        FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold,
                        CharacterSpacing = 0.1,
                    };
                    LoadMoreLabel.SetBinding(
                        Microsoft.Maui.Controls.Label.TextColorProperty,
                        new Microsoft.Maui.Controls.Binding(nameof(ChatStyle.LoadMoreTextColor), source: Chat.ChatStyle));
                    loadMoreBorder.SetBinding(
                        Microsoft.Maui.Controls.VisualElement.BackgroundProperty,
                        new Microsoft.Maui.Controls.Binding(nameof(ChatStyle.LoadMoreBackground), source: Chat.ChatStyle));
                    loadMoreBorder.SetBinding(
                        Microsoft.Maui.Controls.Border.StrokeProperty,
                        new Microsoft.Maui.Controls.Binding(nameof(ChatStyle.LoadMoreStroke), source: Chat.ChatStyle));
                    loadMoreBorder.Content = LoadMoreLabel;
                    loadMoreBorder.SetBinding(
                        Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                        new Microsoft.Maui.Controls.Binding(nameof(IsLazyLoading), converter: new InverseBoolConverter(), source: this));
                    LoadMoreLabel.SetBinding(
                        Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                        new Microsoft.Maui.Controls.Binding(nameof(IsLazyLoading), converter: new InverseBoolConverter(), source: this));

                    // Create ListViewLoadMoreIndicator
                    var indicator = new ListViewLoadMoreIndicator
                    {
                        HeightRequest = 36,
                        WidthRequest = 36,
                    };

                    indicator.SetBinding(ListViewLoadMoreIndicator.ColorProperty, new Microsoft.Maui.Controls.Binding(nameof(ChatStyle.LoadMoreIndicatorColor), source: Chat.ChatStyle));
                    indicator.SetBinding(ListViewLoadMoreIndicator.IsRunningProperty, new Microsoft.Maui.Controls.Binding(nameof(IsLazyLoading), source: this));
                    indicator.SetBinding(ListViewLoadMoreIndicator.IsVisibleProperty, new Microsoft.Maui.Controls.Binding(nameof(IsLazyLoading), source: this));

                    grid.Children.Add(loadMoreBorder);
                    grid.Children.Add(indicator);
                    Microsoft.Maui.Controls.SemanticProperties.SetDescription(loadMoreBorder, "Load more button");
                    Microsoft.Maui.Controls.SemanticProperties.SetHint(loadMoreBorder, "Double tap to load more messages");

                    return grid;
                });
            }
        }

        #endregion

        #region Private Methods

        void LoadMoreOnTop()
        {
            // The command runs only if it is set and CanExecute accepts LoadMoreCommandParameter.
            // Otherwise nothing happens.
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(LoadMoreCommandParameter))
            {
                LoadMoreCommand.Execute(LoadMoreCommandParameter);
            }
        }

        void OnHeaderItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsVisible changes matter, so scrolling the header into view triggers loading
            // again.
            if (e.PropertyName == "IsVisible")
            {
                RaiseLoadMoreCommand();
            }
        }

        void RaiseLoadMoreCommand()
        {
            // TotalExtent is recorded from the visual container before the command runs, whether
            // or not the command then executes.
            TotalExtent = VisualContainer.TotalExtent;
            // Load-more behaviors other than Manual and AutoOnScroll never execute the command,
            // and neither does a hidden header.
            if ((Chat.LoadMoreBehavior == LoadMoreOption.Manual || Chat.LoadMoreBehavior == LoadMoreOption.AutoOnScroll) && headerItem.IsVisible == true)
            {
                LoadMoreOnTop();
            }
        }

        void WireHeaderItemEvent()
        {
            // The header is found by type name: the first container child whose lowercased type
            // name contains "header". The cast yields null if that child is not a
            // ListViewHeaderItem.
            headerItem = container.Children.FirstOrDefault(view => view.GetType().ToString().ToLower().Contains("header")) as ListViewHeaderItem;
            if (headerItem != null)
            {
                if (headerItem.IsVisible == true && (Chat.LoadMoreBehavior == LoadMoreOption.Manual || Chat.LoadMoreBehavior == LoadMoreOption.AutoOnScroll))
                {
                    RaiseLoadMoreCommand();
                }

                // Subscribed once per found header, since OnScrolled calls this only while the
                // headerItem field is still null.
                headerItem.PropertyChanged += OnHeaderItemPropertyChanged;
            }
        }

        void OnScrolled(object sender, Microsoft.Maui.Controls.ScrolledEventArgs e)
        {
            var lastVisibleHeight = ScrollRows.LastBodyVisibleLineIndex;
            var scrollOffset = ScrollRows.ScrollLineIndex;
            // These are row counts, not heights. Take 10 display items, Manual load-more and no
            // footer template. Then loadMore is 1 and the local headerItem is 0, so totalHeight is
            // 11 and the bottom is reached when LastBodyVisibleLineIndex is 10.
            var loadMore = Chat.LoadMoreBehavior == LoadMoreOption.None ? 0 : 1;
            // This local integer shadows the headerItem field. A non-sticky header template counts
            // as a row only when load-more is None, since otherwise that top row is the load-more
            // row.
            var headerItem = Chat.LoadMoreBehavior != LoadMoreOption.None || HeaderTemplate == null || IsStickyHeader ? 0 : 1;
            var footerItem = FooterTemplate == null || IsStickyFooter ? 0 : 1;
            var totalHeight = DataSource.DisplayItems.Count + headerItem + footerItem + loadMore;

            // Only the first scroll to the top finds and hooks the header, because afterwards the
            // field is non-null.
            if (scrollOffset == 0 && this.headerItem == null && (Chat.LoadMoreBehavior == LoadMoreOption.Manual || Chat.LoadMoreBehavior == LoadMoreOption.AutoOnScroll))
            {
                WireHeaderItemEvent();
            }

            // Last visible row equals the last row: the first flag is passed as true. The top
            // check comes second, so the bottom takes precedence when both hold.
            if (lastVisibleHeight == totalHeight - 1)
            {
                this.isScrolledToBottom = false;
                Chat.RaiseChatScrolledEvent(true, false, e);
            }
            else if (scrollOffset == loadMore)
            {
                this.isScrolledToBottom = true;
                Chat.RaiseChatScrolledEvent(false, true, e);
            }
            else
            {
                this.isScrolledToBottom = true;
                Chat.RaiseChatScrolledEvent(false, false, e);
            }
        }

        void OnChatListViewItemLongPress(object sender, ItemLongPressEventArgs e)
        {
            if (e.ItemType == ItemType.Item)
                Chat.RaiseMessageLongPressed(e.DataItem, e.Position);
        }

        void OnChatListViewItemDoubleTapped(object sender, ItemDoubleTappedEventArgs e)
        {
            if (e.ItemType == ItemType.Item)
                Chat.RaiseMessageDoubleTapped(e);
        }

        void OnChatListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Every tap sets the retain flag before the editor may lose focus here.
            // ChatEditorView's unfocus handler reads it and then resets it.
            Chat.ShouldRetainFocusInEditor = true;

            if (!Chat.ShowKeyboardAlways && Chat.FooterView.TypingArea.IsFocused)
            {
                Chat.FooterView.TypingArea.HideKeyboardFromWindow();
                Chat.FooterView.TypingArea.Unfocus();
            }

            // Header, footer and group header taps still affect the keyboard above but raise no
            // message event.
            if (e.ItemType == ItemType.Item)
                Chat.RaiseMessageTapped(e.DataItem, e.Position);
        }

        void OnChatListViewSwiping(object sender, SwipingEventArgs e)
        {
            Chat.RaiseMessageSwipingEvent(e);
        }

        void OnChatListViewSwipeStarting(object sender, SwipeStartingEventArgs e)
        {
            Chat.RaiseMessageSwipeStartedEvent(e);
        }

        void OnChatListViewSwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            Chat.RaiseMessageSwipeEndedEvent(e);
        }

        #endregion        
    }
}
