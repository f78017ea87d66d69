namespace Syncfusion.Maui.Chat
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Devices;
    using Microsoft.Maui.Graphics;
    using Syncfusion.Maui.ListView;
    using Syncfusion.Maui.Chat.Helpers;
    using Syncfusion.Maui.Core;
    using Syncfusion.Maui.Themes;
    using Syncfusion.Maui.Core.Internals;
    using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;
    using SwipeEndedEventArgs = Syncfusion.Maui.ListView.SwipeEndedEventArgs;

    /// <summary>
    /// The SfChat control provides a flexible environment for user-to-user and user-to-bot conversations, allowing users to engage in back-and-forth exchanges through messages.
    /// </summary>
    public partial class SfChat : SfContentView, IParentThemeElement, IThemeElement, ITouchListener
    {
        /// <summary>
        /// Invoked when sendbutton is pressed.
        /// </summary>
        public event EventHandler<SendMessageEventArgs>? SendMessage;

        /// <summary>
        /// Invoked when suggestion item is pressed.
        /// </summary>
        public event EventHandler<SuggestionItemSelectedEventArgs>? SuggestionItemSelected;

        /// <summary>
        /// Invoked when an image is tapped in chat.
        /// </summary>
        public event EventHandler<ImageTappedEventArgs>? ImageTapped;

        /// <summary>
        /// Invoked when the attachment button is clicked in chat.
        /// </summary>
        public event EventHandler? AttachmentButtonClicked;

        /// <summary>
        /// Invoked when a card button in the card template is tapped in chat.
        /// </summary>
        public event EventHandler<CardTappedEventArgs>? CardTapped;

        /// <summary>
        /// Invoked when scroll view in list view has been scrolled.
        /// </summary>
        public event EventHandler<ChatScrolledEventArgs>? Scrolled;

        /// <summary>
        /// Invoked when swiping occurs within the chat.
        /// </summary>
        public event EventHandler<MessageSwipingEventArgs>? Swiping;

        /// <summary>
        /// Invoked when swiping action starts in chat.
        /// </summary>
        public event EventHandler<MessageSwipeStartedEventArgs>? SwipeStarted;

        /// <summary>
        /// Invoked when swiping action ends in chat.
        /// </summary>
        public event EventHandler<MessageSwipeEndedEventArgs>? SwipeEnded;

        /// <summary>
        /// Invoked when a message in chat be tapped.
        /// </summary>
        public event EventHandler<MessageTappedEventArgs>? MessageTapped;

        /// <summary>
        /// Invoked when a message is double-tapped in chat.
        /// </summary>
        public event EventHandler<MessageDoubleTappedEventArgs>? MessageDoubleTapped;

        /// <summary>
        /// Invoked when a message is long-pressed in chat.
        /// </summary>
        public event EventHandler<MessageLongPressedEventArgs>? MessageLongPressed;

        /// <summary>
        /// Sets an enumerable collection of chat messages. The <see cref="SfChat.ItemsSource"/> collection should be a collection of data models.
        /// </summary>
        public IEnumerable? ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the chat message converter to convert the specified chat source collection to the <see cref="TextMessage"/> (or) <see cref="ImageMessage"/> (or) <see cref="SfChat.Messages"/> collection supported in chat.
        /// </summary>
        public IChatMessageConverter? ItemsSourceConverter
        {
            get
            {
                return (IChatMessageConverter)GetValue(ItemsSourceConverterProperty);
            }
            set
            {
                SetValue(ItemsSourceConverterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether auto-scrolling to the bottom of the chat view is enabled. Set this property as false to disable auto-scrolling to bottom whenever a new message is added.
        /// </summary>
        public bool CanAutoScrollToBottom
        {
            set
            {
                SetValue(CanAutoScrollToBottomProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the entry contains multiline of text in chat message input view.
        /// </summary>
        public bool AllowMultilineInput
        {
            set
            {
                SetValue(AllowMultilineInputProperty, value);
            }
        }

        /// <summary>
        /// Sets the suggestion that has to be shown in the input controls(<see cref="MessageInputView"/>).
        /// </summary>
        public ChatSuggestions? Suggestions
        {
            set
            {
                SetValue(SuggestionsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets an object that  to be passed as the command parameter of the attachment button command (SfChat.Attachment.Command) in the <see cref="MessageInputView"/>.
        /// </summary>
        public object? AttachmentButtonCommandParameter
        {
            get
            {
                return GetValue(AttachmentButtonCommandParameterProperty);
            }
            set
            {
                SetValue(AttachmentButtonCommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the template that gets applied to the attachment button in the <see cref="MessageInputView"/>.
        /// </summary>
        public DataTemplate? AttachmentButtonTemplate
        {
            get
            {
                return (DataTemplate)GetValue(AttachmentButtonTemplateProperty);
            }
            set
            {
                SetValue(AttachmentButtonTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the attachment button in the chat message input view.
        /// </summary>
        public bool ShowAttachmentButton
        {
            get
            {
                return (bool)GetValue(ShowAttachmentButtonProperty);
            }
            set
            {
                SetValue(ShowAttachmentButtonProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the incoming message timestamp format.
        /// </summary>
        public string IncomingMessageTimestampFormat
        {
            get
            {
                return (string)GetValue(IncomingMessageTimestampFormatProperty);
            }
            set
            {
                SetValue(IncomingMessageTimestampFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the outgoing message timestamp format.
        /// </summary>
        public string OutgoingMessageTimestampFormat
        {
            get
            {
                return (string)GetValue(OutgoingMessageTimestampFormatProperty);
            }
            set
            {
                SetValue(OutgoingMessageTimestampFormatProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the incoming message timestamp.
        /// </summary>
        public bool ShowIncomingMessageTimestamp
        {
            get
            {
                return (bool)GetValue(ShowIncomingMessageTimestampProperty);
            }
            set
            {
                SetValue(ShowIncomingMessageTimestampProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the outgoing message timestamp.
        /// </summary>
        public bool ShowOutgoingMessageTimestamp
        {
            get
            {
                return (bool)GetValue(ShowOutgoingMessageTimestampProperty);
            }
            set
            {
                SetValue(ShowOutgoingMessageTimestampProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the incoming message avatar.
        /// </summary>
        public bool ShowIncomingMessageAvatar
        {
            get { return (bool)GetValue(ShowIncomingMessageAvatarProperty); }
            set { SetValue(ShowIncomingMessageAvatarProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the incoming message author name.
        /// </summary>
        public bool ShowIncomingMessageAuthorName
        {
            get { return (bool)GetValue(ShowIncomingMessageAuthorNameProperty); }
            set { SetValue(ShowIncomingMessageAuthorNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show time break in chat view.
        /// </summary>
        public bool ShowTimeBreak
        {
            get { return (bool)GetValue(ShowTimeBreakProperty); }
            set { SetValue(ShowTimeBreakProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="SfChat"/> time break template.
        /// </summary>
        public DataTemplate? TimeBreakTemplate
        {
            get
            {
                return (DataTemplate)GetValue(TimeBreakTemplateProperty);
            }
            set
            {
                SetValue(TimeBreakTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the time break remains visible and pinned at the top of the chat view while scrolling.
        /// </summary>
        public bool StickyTimeBreak
        {
            get { return (bool)GetValue(StickyTimeBreakProperty); }
            set { SetValue(StickyTimeBreakProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the input area where the user can enter text to send in a chat.
        /// </summary>
        public bool ShowMessageInputView
        {
            get { return (bool)GetValue(ShowMessageInputViewProperty); }
            set { SetValue(ShowMessageInputViewProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the chat typing indicator in chat view.
        /// </summary>
        public bool ShowTypingIndicator
        {
            get { return (bool)GetValue(ShowTypingIndicatorProperty); }
            set { SetValue(ShowTypingIndicatorProperty, value); }
        }

        /// <summary>
        /// Sets a value that customize the chat typing indicator in chat view.
        /// </summary>
        public ChatTypingIndicator TypingIndicator
        {
            set { SetValue(TypingIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the message content contains rounded or squared shape.
        /// </summary>
        public MessageShape MessageShape
        {
            get { return (MessageShape)GetValue(MessageShapeProperty); }
            set { SetValue(MessageShapeProperty, value); }
        }

        /// <summary>
        /// Gets the author of the current user.
        /// </summary>
        public Author? CurrentUser
        {
            get { return (Author)GetValue(CurrentUserProperty); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to always show the keyboard in the chat view.
        /// </summary>
        public bool ShowKeyboardAlways
        {
            get { return (bool)GetValue(ShowKeyboardAlwaysProperty); }
            set { SetValue(ShowKeyboardAlwaysProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value of template that appears at the top(or) bottom of the chat view.
        /// </summary>
        public DataTemplate? LoadMoreTemplate
        {
            get { return (DataTemplate)GetValue(LoadMoreTemplateProperty); }
            set { SetValue(LoadMoreTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that parameter to be passed to the command.
        /// </summary>
        public object? LoadMoreCommandParameter
        {
            get { return GetValue(LoadMoreCommandParameterProperty); }
            set { SetValue(LoadMoreCommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should display the loading indicator at the top in chat view.
        /// </summary>
        public bool IsLazyLoading
        {
            get { return (bool)GetValue(IsLazyLoadingProperty); }
            set { SetValue(IsLazyLoadingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether it should display loader when scrolled to top, scrolled to bottom, or not at all.
        /// </summary>
        public LoadMoreOption LoadMoreBehavior
        {
            get { return (LoadMoreOption)GetValue(LoadMoreBehaviorProperty); }
            set { SetValue(LoadMoreBehaviorProperty, value); }
        }

        /// <summary>
        /// Sets a value that indicates the height of the typing indicator view.
        /// </summary>
        public double TypingIndicatorViewHeight
        {
            set { SetValue(TypingIndicatorViewHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable swipe to reply.
        /// </summary>
        public bool AllowSwiping
        {
            get
            {
                return (bool)GetValue(AllowSwipingProperty);
            }
            set
            {
                SetValue(AllowSwipingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value for swipe offset when the swipe-to-reply arrow is shown.
        /// </summary>
        public double MaxSwipeOffset
        {
            get
            {
                return (double)GetValue(MaxSwipeOffsetProperty);
            }
            set
            {
                SetValue(MaxSwipeOffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the data template for the start view displayed during swipe to reply.
        /// </summary>
        public DataTemplate? StartSwipeTemplate
        {
            get
            {
                return (DataTemplate)GetValue(StartSwipeTemplateProperty);
            }
            set
            {
                SetValue(StartSwipeTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the data template for the end view displayed during swipe to reply.
        /// </summary>
        public DataTemplate? EndSwipeTemplate
        {
            get
            {
                return (DataTemplate)GetValue(EndSwipeTemplateProperty);
            }
            set
            {
                SetValue(EndSwipeTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the message spacing for the chat view.
        /// </summary>
        public double MessageSpacing
        {
            get { return (double)GetValue(MessageSpacingProperty); }
            set { SetValue(MessageSpacingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command to invoke when sendbutton is pressed.
        /// </summary>
        public ICommand? SendMessageCommand
        {
            get
            {
                return (ICommand)GetValue(SendMessageCommandProperty);
            }
            set
            {
                SetValue(SendMessageCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when suggestion item is pressed.
        /// </summary>
        public ICommand? SuggestionItemSelectedCommand
        {
            get
            {
                return (ICommand)GetValue(SuggestionItemSelectedCommandProperty);
            }
            set
            {
                SetValue(SuggestionItemSelectedCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when an image is tapped in chat.
        /// </summary>
        public ICommand? ImageTappedCommand
        {
            get
            {
                return (ICommand)GetValue(ImageTappedCommandProperty);
            }
            set
            {
                SetValue(ImageTappedCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when the attachment button is clicked in chat.
        /// </summary>
        public ICommand? AttachmentButtonCommand
        {
            get
            {
                return (ICommand)GetValue(AttachmentButtonCommandProperty);
            }
            set
            {
                SetValue(AttachmentButtonCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when a card button in the card template is tapped in chat.
        /// </summary>
        public ICommand? CardCommand
        {
            get
            {
                return (ICommand)GetValue(CardCommandProperty);
            }
            set
            {
                SetValue(CardCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when the list is scrolled and the last item is displayed.
        /// </summary>
        public ICommand? LoadMoreCommand
        {
            get
            {
                return (ICommand)GetValue(LoadMoreCommandProperty);
            }
            set
            {
                SetValue(LoadMoreCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when a message tapped.
        /// </summary>
        public ICommand? MessageTappedCommand
        {
            get
            {
                return (ICommand)GetValue(MessageTappedCommandProperty);
            }
            set
            {
                SetValue(MessageTappedCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when a message double-tapped.
        /// </summary>
        public ICommand? MessageDoubleTappedCommand
        {
            get
            {
                return (ICommand)GetValue(MessageDoubleTappedCommandProperty);
            }
            set
            {
                SetValue(MessageDoubleTappedCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command to invoke when a message long pressed.
        /// </summary>
        public ICommand? MessageLongPressedCommand
        {
            get
            {
                return (ICommand)GetValue(MessageLongPressedCommandProperty);
            }
            set
            {
                SetValue(MessageLongPressedCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the outgoing message avatar.
        /// </summary>
        public bool ShowOutgoingMessageAvatar
        {
            get { return (bool)GetValue(ShowOutgoingMessageAvatarProperty); }
            set { SetValue(ShowOutgoingMessageAvatarProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it should show the outgoing message author name.
        /// </summary>
        public bool ShowOutgoingMessageAuthorName
        {
            get { return (bool)GetValue(ShowOutgoingMessageAuthorNameProperty); }
            set { SetValue(ShowOutgoingMessageAuthorNameProperty, value); }
        }

        internal virtual bool IsViewLoaded
        {
            get
            {
                // Visibility stands in as the loaded state here, so a control that is hidden is
                // treated as not loaded.
                return this.IsVisible;
            }
        }

        /// <summary>
        /// This method is used to reset the swipe offset of the swiped card.
        /// </summary>
        public void ResetSwipeOffset()
        {
            this.ChatListView.ResetSwipeItem(false);
        }

        /// <summary>
        /// This method is used to perform when the user touch on an element in chat.
        /// </summary>
        /// <param name="e">An instance that stores the event data.</param>
        public void OnTouch(PointerEventArgs e)
        {
            // Only touch input on iOS sets the flag to keep focus in the editor. Mouse and pen
            // input, and other platforms, leave it unchanged.
            if (DeviceInfo.Platform == DevicePlatform.iOS && e.PointerDeviceType == PointerDeviceType.Touch)
            {
                ShouldRetainFocusInEditor = true;
            }
        }

        /// <inheritdoc />
        ResourceDictionary? IParentThemeElement.GetThemeDictionary()
        {
            return null;
        }

        /// <inheritdoc />
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <inheritdoc />
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// This method is used to scroll the chat view to bottom.
        /// </summary>
        internal async void ScrollToBottom()
        {
            if (this.ChatListView != null)
            {
                // While older messages are loading at the top, the chat does not jump to the
                // bottom, so the view the user is reading is not pulled away.
                if (this.IsLazyLoading == false)
                {
                    // The short delay gives the list time to lay out a newly added message before
                    // its extent and row count are read. The await resumes on the captured
                    // context, so the list is touched on the thread that started the scroll.
                    await Task.Delay(100).ConfigureAwait(true);

                    // The chat only scrolls when the content is taller than the viewport. A short
                    // conversation is left where it is.
                    if (this.ChatListView.VisualContainer != null && this.ChatListView.ScrollView != null && this.ChatListView.VisualContainer.TotalExtent > this.ChatListView.ScrollView.Height)
                    {
                        if (this.ChatListView.ItemsLayout != null && this.ChatListView.DataSource.DisplayItems != null)
                        {
                            // DisplayItems holds only the messages, so the last message sits at
                            // Count - 1 before any extra rows are counted. With five messages that
                            // is row 4.
                            int index = this.ChatListView.DataSource.DisplayItems.Count - 1;
                            // Any load-more option other than None adds a header row above the
                            // messages, which shifts every message down by one row. With five
                            // messages the last one then sits at row 5.
                            index = this.LoadMoreBehavior == LoadMoreOption.None ? index : index + 1;
                            // With LoadMoreBehavior None, a header template still adds a row above
                            // the messages. Each of the two adjustments applies to a different
                            // behavior value, so at most one row is ever added.
                            index = this.LoadMoreBehavior == LoadMoreOption.None && this.ChatListView.HeaderTemplate != null ? index + 1 : index;
                            this.ChatListView.ItemsLayout.ScrollToRowIndex(index, ScrollToPosition.End, false);
                        }
                    }
                }
            }
        }

        internal TextMessage CreateTextMessage(string itemData)
        {
            // The message is stamped with local time and the current user at the moment it is
            // created.
            return new TextMessage { Author = this.CurrentUser, DateTime = DateTime.Now, Text = itemData };
        }

        internal void RaiseAttachmentButtonEventAndCommand()
        {
            // The attachment command takes precedence over the event. The event is raised only
            // when the command is missing or cannot execute.
            if (this.AttachmentButtonClicked != null || this.AttachmentButtonCommand != null)
            {
                if (this.AttachmentButtonCommand != null && this.AttachmentButtonCommand.CanExecute(this.AttachmentButtonCommandParameter))
                {
                    this.AttachmentButtonCommand.Execute(this.AttachmentButtonCommandParameter);
                }
                else if (this.AttachmentButtonClicked != null)
                {
                    EventArgs attachmentButtonEventArgs = new EventArgs();
                    this.AttachmentButtonClicked(this, attachmentButtonEventArgs);
                }
            }
        }

        internal virtual View CreateChatFooterView()
        {
            return new MessageInputView(this);
        }

        internal virtual bool RaiseSendButtonCommand(string text, string? messageType = null)
        {
            TextMessage message;

            // These messageType strings select a picker message. Any other value, including null,
            // produces a plain text message.
            if (messageType == "TimePickerInputMessage")
            {
                message = new TimePickerMessage();
                (message as TimePickerMessage)!.IsTimePickerInput = true;
            }
            else if (messageType == "DatePickerInputMessage")
            {
                message = new DatePickerMessage();
                (message as DatePickerMessage)!.IsDatePickerInput = true;
            }
            else if (messageType == "CalendarInputMessage")
            {
                message = new CalendarMessage();
                (message as CalendarMessage)!.IsCalendarInput = true;
            }
            else
            {
                message = new TextMessage();
            }

            message.Author = this.CurrentUser;
            message.DateTime = DateTime.Now;
            message.Text = text;

            // When a command or a handler exists, its Handled value decides whether the message is
            // added. Without either, the message is always added and the editor cleared.
            if (this.SendMessageCommand != null || this.SendMessage != null)
            {
                var sendMessageEventArgs = new SendMessageEventArgs();
                sendMessageEventArgs.Message = message;
                sendMessageEventArgs.Handled = false;

                // The command takes precedence over the event. The event is raised only when there
                // is no command or the command refuses to execute, never both.
                if (this.SendMessageCommand != null && this.SendMessageCommand.CanExecute(sendMessageEventArgs))
                {
                    this.SendMessageCommand.Execute(sendMessageEventArgs);
                    // Add new data item to Source when Handled remain false
                    if (!sendMessageEventArgs.Handled)
                    {
                        // The editor is cleared only when the message is actually added, so text
                        // that was handled elsewhere remains for the user.
                        this.Messages.Add(message);
                        this.Editor.Text = string.Empty;
                    }
                }
                else if (this.SendMessage != null)
                {
                    this.SendMessage(this, sendMessageEventArgs);
                    // Add new data item to Source when Handled remain false
                    if (!sendMessageEventArgs.Handled)
                    {
                        this.Messages.Add(message);
                        this.Editor.Text = string.Empty;
                    }
                }
                else
                {
                    this.Messages.Add(message);
                    this.Editor.Text = string.Empty;
                }

                // The return value is true only when a handler claimed the message, in which case
                // the caller skips its own follow-up.
                return sendMessageEventArgs.Handled;
            }
            else
            {
                this.Messages.Add(message);
                this.Editor.Text = string.Empty;
            }

            return false;
        }

        internal bool RaiseSuggestionItemSelected(SuggestionType suggestionType, object selectedItem, MessageBase? messageBase = null)
        {
            var suggestion = selectedItem as Suggestion;
            if (this.SuggestionItemSelectedCommand != null || this.SuggestionItemSelected != null)
            {
                var suggestionItemSelectedEventArgs = new SuggestionItemSelectedEventArgs
                {
                    Message = messageBase,
                    SuggestionType = suggestionType,
                    SelectedItem = selectedItem,
                    HideAfterSelection = true,
                    CancelSendMessage = false,
                };

                if (this.SuggestionItemSelectedCommand != null && this.SuggestionItemSelectedCommand.CanExecute(suggestionItemSelectedEventArgs))
                {
                    this.SuggestionItemSelectedCommand.Execute(suggestionItemSelectedEventArgs);
                }
                else if (this.SuggestionItemSelected != null)
                {
                    this.SuggestionItemSelected(this, suggestionItemSelectedEventArgs);
                }

                // CancelSendMessage puts the suggestion text into the editor instead of sending
                // it. The cast assumes selectedItem is a Suggestion, and a non-Suggestion item
                // throws here.
                if (suggestionItemSelectedEventArgs.CancelSendMessage)
                {
                    this.Editor.Text = suggestion!.Text;
                }
                else
                {
                    this.RaiseSendButtonCommand(suggestion!.Text);
                }

                // Only inline suggestions belong to a message, so messageBase must be non-null for
                // that type.
                if(suggestionType == SuggestionType.Inline)
                {
                    messageBase!.IsSuggestionViewHiddenAfterSelection = suggestionItemSelectedEventArgs.HideAfterSelection;
                }

                // The caller uses the return value to decide whether to hide the suggestion list.
                // It defaults to true when no handler changes it.
                return suggestionItemSelectedEventArgs.HideAfterSelection;
            }
            else
            {
                if (suggestionType == SuggestionType.Inline)
                {
                    messageBase!.IsSuggestionViewHiddenAfterSelection = true;
                }

                this.RaiseSendButtonCommand(suggestion!.Text);
                return true;
            }
        }

        internal void RaiseImageMessageTapped(IImageMessage message)
        {
            if (this.ImageTappedCommand != null || this.ImageTapped != null)
            {
                var imageMessageTappedEventArgs = new ImageTappedEventArgs
                {
                    Message = message,
                };

                if (this.ImageTappedCommand != null && this.ImageTappedCommand.CanExecute(imageMessageTappedEventArgs))
                {
                    this.ImageTappedCommand.Execute(imageMessageTappedEventArgs);
                }
                else if (this.ImageTapped != null)
                {
                    this.ImageTapped(this, imageMessageTappedEventArgs);
                }
            }
        }

        internal void RaiseCardTapped(ICardMessage cardMessage, Card selectedCard, CardButton cardButton, SfGrid actualMessageBorder)
        {
            if (this.CardCommand != null || this.CardTapped != null)
            {
                var cardTappedEventArgs = new CardTappedEventArgs
                {
                    Message = cardMessage,
                    Handled = false,
                    Card = selectedCard,
                    Action = cardButton,
                };

                if (this.CardCommand != null && this.CardCommand.CanExecute(cardTappedEventArgs))
                {
                    this.CardCommand.Execute(cardTappedEventArgs);
                }
                else if (this.CardTapped != null)
                {
                    this.CardTapped(this, cardTappedEventArgs);
                }

                // When Handled is left false, the default handling sends the button or card text
                // as a message.
                if (!cardTappedEventArgs.Handled)
                {
                    this.CardTappedHandler(cardButton, selectedCard, cardMessage, actualMessageBorder);
                }
            }
            else
            {
                this.CardTappedHandler(cardButton, selectedCard, cardMessage, actualMessageBorder);
            }
        }

        internal void RaiseMessageSwipingEvent(SwipingEventArgs e)
        {
            if (this.Swiping != null)
            {
                var swipingEventArgs = new MessageSwipingEventArgs(e.DataItem as IMessage, e.Direction)
                {
                    SwipeOffSet = e.OffSet,
                };

                this.Swiping(this, swipingEventArgs);
                // A handler can set Handled to stop the list's own swipe movement.
                e.Handled = swipingEventArgs.Handled;
            }
        }

        internal void RaiseMessageSwipeStartedEvent(SwipeStartingEventArgs e)
        {
            if (this.SwipeStarted != null)
            {
                var swipeStartedEventArgs = new MessageSwipeStartedEventArgs(e.DataItem as IMessage, e.Direction);

                this.SwipeStarted(this, swipeStartedEventArgs);
                // Setting Cancel in the handler stops the swipe before it begins.
                e.Cancel = swipeStartedEventArgs.Cancel;
            }
        }

        internal void RaiseMessageSwipeEndedEvent(SwipeEndedEventArgs e)
        {
            if (this.SwipeEnded != null)
            {
                var swipeEndedEventArgs = new MessageSwipeEndedEventArgs(e.DataItem as IMessage, e.Direction)
                {
                    SwipeOffSet = e.Offset,
                };

                this.SwipeEnded(this, swipeEndedEventArgs);
            }
        }

        internal void RaiseChatScrolledEvent(bool bottom, bool top, ScrolledEventArgs scrollValues)
        {
            if (this.Scrolled != null)
            {
                var chatScrolledEventArgs = new ChatScrolledEventArgs(scrollValues.ScrollX, scrollValues.ScrollY)
                {
                   IsBottomReached = bottom,
                   IsTopReached = top,
                };

                this.Scrolled(this, chatScrolledEventArgs);
            }
        }

        internal virtual void RaiseMessageTapped(object dataItem, Point position)
        {
            if (this.MessageTapped != null || this.MessageTappedCommand != null)
            {
                var eventArgs = new MessageTappedEventArgs((IMessage)dataItem, position);
                // Unlike the send and suggestion paths, a tap runs both the command and the event
                // when both exist.
                if (this.MessageTappedCommand != null && this.MessageTappedCommand.CanExecute(eventArgs))
                {
                    this.MessageTappedCommand.Execute(eventArgs);
                }

                if (this.MessageTapped != null)
                {
                    this.MessageTapped(this, eventArgs);
                }
            }
        }

        internal void RaiseMessageDoubleTapped(ItemDoubleTappedEventArgs e)
        {
            if (this.MessageDoubleTapped != null || this.MessageDoubleTappedCommand != null)
            {
                var eventArgs = new MessageDoubleTappedEventArgs((IMessage)e.DataItem, e.Position);
                if (this.MessageDoubleTappedCommand != null && this.MessageDoubleTappedCommand.CanExecute(eventArgs))
                {
                    this.MessageDoubleTappedCommand.Execute(eventArgs);
                }

                if (this.MessageDoubleTapped != null)
                {
                    this.MessageDoubleTapped(this, eventArgs);
                }
            }
        }

        internal virtual void RaiseMessageLongPressed(object dataItem, Point position)
        {
            if (this.MessageLongPressed != null || this.MessageLongPressedCommand != null)
            {
                var eventArgs = new MessageLongPressedEventArgs((IMessage)dataItem, position);
                if (this.MessageLongPressedCommand != null && this.MessageLongPressedCommand.CanExecute(eventArgs))
                {
                    this.MessageLongPressedCommand.Execute(eventArgs);
                }

                if (this.MessageLongPressed != null)
                {
                    this.MessageLongPressed(this, eventArgs);
                }
            }
        }

        private static void OnMessageSpacingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;

            if (newValue != null)
            {
                // The spacing goes only into the top margin of each item. A spacing of 8 gives
                // Thickness(0, 8, 0, 0).
                chat!.ChatListView.ItemSpacing = new Thickness(0, chat.MessageSpacing, 0, 0);
            }
        }

        private static async void OnTypingIndicatorViewHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as SfChat)!;

            // The footer size changes even when the indicator is hidden, so the space stays
            // reserved.
            chat.ChatListView.FooterSize = (double)newValue;
            if(chat.ShowTypingIndicator)
            {
                chat.TypingIndicatorView.HeightRequest = (double)newValue;
            }

            var list = chat.ChatListView;
            // The list is dereferenced here before the null check below, so that check never
            // guards this line.
            var linearLayout = list!.ItemsLayout as LinearLayout;

            if (list != null)
            {
                if (list.IsViewLoaded)
                {
                    // The delay lets the new footer height take effect before the list scrolls to
                    // its last row.
                    await Task.Delay(100).ConfigureAwait(true);
                    linearLayout!.ScrollToRowIndex(list.DataSource.DisplayItems.Count - 1, ScrollToPosition.End, true);
                }
            }
        }

        private static void OnLoadMoreCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;

            // A null command is not forwarded, so the list keeps whatever command it had before.
            if (newValue != null)
            {
                chat!.ChatListView.LoadMoreCommand = (ICommand)newValue;
            }
        }

        private static void OnLoadMoreCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;

            if (newValue != null)
            {
                chat!.ChatListView.LoadMoreCommandParameter = newValue;
            }
        }

        private static void OnLoadMoreBehaviorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;

            if (newValue != null)
            {
                // Manual and AutoOnScroll load older messages at the top. The list's own bottom
                // load-more is therefore switched off, and the loader is shown as the header
                // instead.
                if ((LoadMoreOption)newValue == LoadMoreOption.Manual || (LoadMoreOption)newValue == LoadMoreOption.AutoOnScroll)
                {
                    // The list's own template is cleared first. A custom LoadMoreTemplate set on the
                    // chat fills the header, otherwise a freshly created top template is used.
                    chat!.ChatListView.LoadMoreTemplate = null;

                    // When time breaks are on, the header slot is left alone, so the top loader is
                    // not set here.
                    if (!chat.ShowTimeBreak)
                    {
                        chat.ChatListView.HeaderTemplate = chat.LoadMoreTemplate != null ? chat.LoadMoreTemplate : chat.ChatListView.CreateLoadMoreTemplate(true);
                    }

                    chat.ChatListView.LoadMoreOption = LoadMoreOption.None;
                    chat.ChatListView.IsLazyLoading = true;
                    chat.IsLazyLoading = true;
                    chat.ChatListView.InitLoadMoreTop();
                    chat.ChatListView.ItemsLayout.ResetListViewItems();
                }
                else if ((LoadMoreOption)newValue == LoadMoreOption.Auto)
                {
                    chat!.ChatListView.HeaderTemplate = null;
                    chat.ChatListView.IsLazyLoading = false;
                    chat.ChatListView.LoadMoreTemplate = chat.ChatListView.LoadMoreTemplate != null ? chat.ChatListView.LoadMoreTemplate : chat.ChatListView.CreateLoadMoreTemplate(false);
                    chat.ChatListView.LoadMorePosition = LoadMorePosition.End;
                    chat.ChatListView.LoadMoreOption = (LoadMoreOption)newValue;
                    chat.ChatListView.ItemsLayout.ResetListViewItems();
                }
                else
                {
                    // The extent is read before the load-more header and template are removed. The
                    // extent read afterwards is compared with it, and the scroll position is moved
                    // up by the height that disappeared, so the same messages stay in view.
                    var totalHeight = chat!.ChatListView.VisualContainer.TotalExtent;
                    chat!.ChatListView.LoadMoreTemplate = null;
                    chat.ChatListView.HeaderTemplate = null;
                    chat.ChatListView.LoadMoreOption = (LoadMoreOption)newValue;
                    chat.ChatListView.IsLazyLoading = false;

                    var totalHeight1 = chat.ChatListView.VisualContainer.TotalExtent;
                    // For example, with currentScrollY at 500 and a header of 40 removed (1040
                    // before, 1000 after), the list scrolls to 460.
                    chat.ChatListView.ScrollTo(chat.currentScrollY - (totalHeight - totalHeight1), true);
                }
            }
        }

        private static void OnIsLazyLoadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;

            if (newValue != null)
            {
                // Only the Auto behavior drives the list's own lazy-loading flag. Manual and
                // AutoOnScroll set it themselves when the behavior changes.
                if (chat!.LoadMoreBehavior == LoadMoreOption.Auto)
                {
                    chat.ChatListView.IsLazyLoading = (bool)newValue;
                }

                if ((bool)newValue)
                {
                    // The extent is stored when loading starts. When loading ends, the growth in
                    // extent equals the height of the messages inserted above.
                    chat.ChatListView.TotalExtent = chat.ChatListView.VisualContainer.TotalExtent;
                }
                else
                {
                    // The list scrolls down by exactly the height of the inserted messages, so the
                    // message that was on top before loading stays on top. For example, a stored
                    // extent of 2000 and a new extent of 2600 give a scroll position of 600.
                    var totalHeight = chat.ChatListView.VisualContainer.TotalExtent;
                    chat.currentScrollY = totalHeight - chat.ChatListView.TotalExtent;
                    chat.ChatListView.ScrollTo(chat.currentScrollY, true);
                }
            }
        }

        private static void OnLoadMoreTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;

            if (newValue != null)
            {
                // For behaviors that load at the top, the template fills the list header.
                // Otherwise it becomes the list's own load-more template.
                if (chat!.LoadMoreBehavior == LoadMoreOption.Manual || chat.LoadMoreBehavior == LoadMoreOption.AutoOnScroll)
                {
                    chat.ChatListView.HeaderTemplate = (DataTemplate)newValue;
                }
                else
                {
                    chat.ChatListView.LoadMoreTemplate = (DataTemplate)newValue;
                }
            }
        }

        private static void OnStickyTimeBreakChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.ChatListView.IsStickyGroupHeader = (bool)newValue;
        }

        private static void OnShowAttachmentButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.FooterView.ChangeAttachmentButtonVisibility((bool)newValue);
        }

        private static void OnAttachmentTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                var chat = bindable as SfChat;
                var dataTemplate = newValue as DataTemplate;
                // A template may produce either a ViewCell or a View. The ViewCell is unwrapped to
                // its View, and any other type throws at the cast.
                var content = dataTemplate!.CreateContent();
                if (content is ViewCell viewCell)
                {
                    chat!.FooterView.LoadAttachmentTemplate(viewCell.View);
                }
                else
                {
                    chat!.FooterView.LoadAttachmentTemplate((View)content);
                }
            }
        }

        private static void OnShowTimeBreakChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.ChatListView.GroupChatMessagesByDay((bool)newValue);
        }

        private static void OnShowMessageInputViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.FooterView.SetMessageInputViewVisibility((bool)newValue);
        }

        private static void OnAllowSwipingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.ChatListView.AllowSwiping = chat.AllowSwiping;
        }

        private static void OnMaxSwipeOffsetChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.ChatListView.SwipeOffset = chat.MaxSwipeOffset;
        }

        private static void OnStartSwipeTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.ChatListView.StartSwipeTemplate = chat.StartSwipeTemplate;
        }

        private static void OnEndSwipeTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            chat!.ChatListView.EndSwipeTemplate = chat.EndSwipeTemplate;
        }

        private static void OnSuggestionsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            var suggestions = newValue as ChatSuggestions;
            // The suggestion list is shown only when at least one item exists. A null value or an
            // empty list hides it.
            if (suggestions != null && suggestions.Items.Count > 0)
            {
                chat!.FooterView.ChangeSuggestionListVisibility(true);
            }
            else
            {
                chat!.FooterView.ChangeSuggestionListVisibility(false);
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = bindable as SfChat;
            if (newValue == null)
            {
                chat!.dataSource.Source = null;
                chat.Messages.Clear();
            }
            else
            {
                chat!.dataSource.Source = newValue as IEnumerable;
                // A null ItemsSource clears Messages whether or not a converter is set. A new
                // source is converted only when a converter exists.
                if (chat.ItemsSourceConverter != null)
                {
                    chat.ResetMessagesCollection(newValue as IEnumerable);
                }
            }
        }

        private static void OnItemsSourceConverterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Setting the converter after ItemsSource converts the existing items immediately.
            // Clearing the converter leaves the messages already converted.
            if (newValue != null)
            {
                var chat = (bindable as SfChat)!;
                if (chat.ItemsSource != null)
                {
                    chat.ResetMessagesCollection(chat.ItemsSource);
                }
            }
        }

        private void OnDataSourceDisplayItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // The flag marks changes coming from ItemsSource, so reactions to Messages
                        // changes elsewhere can tell them apart from user sends.
                        this.isItemsSourceChanging = true;
                        if (e.NewItems != null)
                        {
                            foreach (var item in e.NewItems)
                            {
                                // The converter is required here. These changes are only mirrored
                                // when a converter is set, so a null converter would throw.
                                this.Messages.Add(this.ItemsSourceConverter!.ConvertToChatMessage(item, this)!);
                            }
                        }

                        this.isItemsSourceChanging = false;
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        this.isItemsSourceChanging = true;
                        if (e.OldItems != null)
                        {
                            foreach (var item in e.OldItems)
                            {
                                // The message is matched by its Data and not by position, so the
                                // first message whose Data equals the removed item is the one
                                // deleted.
                                var chatMessage = this.Messages.FirstOrDefault(x => x is MessageBase m && m.Data != null && m.Data.Equals(item));
                                if (chatMessage != null)
                                {
                                    this.Messages.Remove(chatMessage);
                                }
                            }
                        }

                        this.isItemsSourceChanging = false;
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        this.isItemsSourceChanging = true;
                        var item = e.NewItems != null ? e.NewItems[0] : null;
                        // The replacement goes into the same index as the old item, which assumes
                        // Messages and the source stay aligned index for index.
                        this.Messages[e.OldStartingIndex] = this.ItemsSourceConverter!.ConvertToChatMessage(item, this)!;
                        this.isItemsSourceChanging = false;
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        // When the ItemsSource is cleared, the Messages collection should also be cleared.
                        var source = this.ItemsSource as IList;
                        // The source must be an IList, or the cast yields null and this line
                        // throws.
                        if (source!.Count == 0 && this.Messages.Count != 0)
                        {
                            this.Messages.Clear();
                        }
                        else if (source.Count != 0)
                        {
                            // Update the messages collection only if the count is not the same.
                            if (this.ItemsSourceConverter != null && !(this.Messages.Count == source.Count))
                            {
                                // BeginInit and EndInit batch the clear and re-add into a single
                                // list refresh instead of one refresh per item.
                                this.ChatListView.DataSource.BeginInit();
                                this.Messages.Clear();
                                foreach (var item in this.ItemsSource!)
                                {
                                    var chatMessage = this.ItemsSourceConverter!.ConvertToChatMessage(item, this);
                                    this.Messages.Add(chatMessage!);
                                }
                                this.ChatListView.DataSource.EndInit();
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Resets the chat message collection.
        /// </summary>
        /// <param name="messages">An enumerable collection that holds the chat data objects that are to be updated in the messages collection.</param>
        private void ResetMessagesCollection(IEnumerable? messages)
        {
            // Without a converter, Messages is left as is and the source is only assigned to the
            // data source.
            if (messages != null && this.ItemsSourceConverter != null)
            {
                this.ChatListView.DataSource.BeginInit();
                this.Messages.Clear();
                foreach (var item in messages)
                {
                    var chatMessage = this.ItemsSourceConverter!.ConvertToChatMessage(item, this);
                    this.Messages.Add(chatMessage!);
                }

                this.ChatListView.DataSource.EndInit();
            }
        }

        private void CardTappedHandler(CardButton? cardButton, Card? selectedCard, ICardMessage cardMessage, SfGrid actualMessageBorder)
        {
            var selectedText = string.Empty;

            if (cardButton != null)
            {
                selectedText = cardButton.Value;
            }
            else if (selectedCard != null)
            {
                selectedText = selectedCard.Title;
            }

            if (!string.IsNullOrEmpty(selectedText))
            {
                // Content is hidden or removed only when sending was not claimed by a handler.
                if (!this.RaiseSendButtonCommand(selectedText!))
                {
                    cardMessage.IsMessageContentHiddenAfterSelection = cardMessage.HideAfterSelection;

                    // A card with no text of its own would be left empty once hidden, so it is
                    // removed entirely.
                    if (cardMessage.HideAfterSelection && string.IsNullOrEmpty(cardMessage.Text))
                    {
                        this.Messages.Remove(cardMessage);
                    }
                    // IndexOf returns -1 after the removal above, so the refresh is given that
                    // index in that case.
                    int index = this.ChatListView.DataSource.DisplayItems.IndexOf(cardMessage);
                    this.ChatListView.RefreshItem(index, index, true);
                }
            }
        }
    }
}
