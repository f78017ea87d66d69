// Stand-in for Syncfusion's SfChat control (Syncfusion.XForms.Chat, assembly
// Syncfusion.SfChat.XForms): the properties our TeacherAiPage binds, the message template selector
// and the footer views the page reaches by reflection (FooterView > MessageInputView > ContentView >
// Grid of [editor grid, attachment button, SendMessageView]). Messages are shown through their
// templates; Send raises SendMessageCommand with a new text message from CurrentUser.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Chat
{
    public class ChatEditorView : Editor
    {
    }

    public class SendMessageView : ContentView
    {
    }

    public class MessageInputView : ContentView
    {
    }

    /// <summary>
    /// Picks a message's template. The default draws the author's name (when the chat shows it for
    /// that side) above the text.
    /// </summary>
    public class ChatMessageTemplateSelector : DataTemplateSelector
    {
        private readonly SfChat _chat;
        private readonly DataTemplate _incoming;
        private readonly DataTemplate _outgoing;

        public ChatMessageTemplateSelector(SfChat chat)
        {
            _chat = chat;
            _incoming = CreateTemplate(false);
            _outgoing = CreateTemplate(true);
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
            item is ITextMessage message && message.Author != null && message.Author == _chat.CurrentUser ? _outgoing : _incoming;

        /// <summary>
        /// Each message, whatever its type, gets only an author label and a text label here, and
        /// anything that is not an ITextMessage uses the incoming template. Syncfusion's SfChat has
        /// its own views for image, card, hyperlink and other message types.
        /// </summary>
        private DataTemplate CreateTemplate(bool outgoing) => new DataTemplate(() =>
        {
            var author = new Label { FontAttributes = FontAttributes.Bold };
            author.SetBinding(Label.TextProperty, "Author.Name");
            // The flag is read once, when a message's view is built. Views that already exist are
            // not rebuilt when the flag changes later.
            author.IsVisible = outgoing ? _chat.ShowOutgoingMessageAuthorName : _chat.ShowIncomingMessageAuthorName;
            var text = new Label();
            text.SetBinding(Label.TextProperty, nameof(ITextMessage.Text));
            return new StackLayout
            {
                HorizontalOptions = outgoing ? LayoutOptions.End : LayoutOptions.Start,
                Children = { author, text }
            };
        });
    }

    public class SfChat : ContentView
    {
        public static readonly BindableProperty CurrentUserProperty = Create(nameof(CurrentUser), typeof(Author), null);
        public static readonly BindableProperty MessagesProperty = Create(nameof(Messages), typeof(IEnumerable), null);
        public static readonly BindableProperty SendMessageCommandProperty = Create(nameof(SendMessageCommand), typeof(ICommand), null);
        public static readonly BindableProperty MessageTemplateProperty = Create(nameof(MessageTemplate), typeof(DataTemplate), null);
        public static readonly BindableProperty ShowAttachmentButtonProperty = Create(nameof(ShowAttachmentButton), typeof(bool), false);
        public static readonly BindableProperty ShowIncomingMessageAuthorNameProperty = Create(nameof(ShowIncomingMessageAuthorName), typeof(bool), false);
        /// <summary>
        /// The avatar, timestamp and time-break flags are only stored here; changing one just
        /// re-runs Update. This stub draws no avatars, timestamps or time breaks, unlike
        /// Syncfusion's SfChat, which shows them on messages as these flags ask.
        /// </summary>
        public static readonly BindableProperty ShowIncomingMessageAvatarProperty = Create(nameof(ShowIncomingMessageAvatar), typeof(bool), true);
        public static readonly BindableProperty ShowIncomingMessageTimestampProperty = Create(nameof(ShowIncomingMessageTimestamp), typeof(bool), true);
        public static readonly BindableProperty ShowOutgoingMessageAuthorNameProperty = Create(nameof(ShowOutgoingMessageAuthorName), typeof(bool), false);
        public static readonly BindableProperty ShowOutgoingMessageAvatarProperty = Create(nameof(ShowOutgoingMessageAvatar), typeof(bool), false);
        public static readonly BindableProperty ShowOutgoingMessageTimestampProperty = Create(nameof(ShowOutgoingMessageTimestamp), typeof(bool), true);
        public static readonly BindableProperty ShowTimeBreakProperty = Create(nameof(ShowTimeBreak), typeof(bool), true);
        public static readonly BindableProperty ShowTypingIndicatorProperty = Create(nameof(ShowTypingIndicator), typeof(bool), false);
        public static readonly BindableProperty TypingIndicatorProperty = Create(nameof(TypingIndicator), typeof(ChatTypingIndicator), null);

        private readonly StackLayout _messageList = new StackLayout { Spacing = 8 };
        private readonly Label _typingIndicator = new Label { IsVisible = false };
        private readonly ChatEditorView _editor = new ChatEditorView { AutoSize = EditorAutoSizeOption.TextChanges };
        private readonly ContentView _attachmentButton = new ContentView { Content = new Button { Text = "+" } };
        private readonly ChatMessageTemplateSelector _defaultTemplate;

        public SfChat()
        {
            _defaultTemplate = new ChatMessageTemplateSelector(this);
            var sendButton = new Button { Text = "Send", Command = new Command(Send) };
            var sendMessageView = new SendMessageView { Content = sendButton };
            Grid.SetColumn(_attachmentButton, 1);
            Grid.SetColumn(sendMessageView, 2);

            var editorGrid = new Grid { Children = { _editor } };
            var inputGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children = { editorGrid, _attachmentButton, sendMessageView }
            };
            FooterView = new Grid
            {
                Children = { new MessageInputView { Content = new ContentView { Content = inputGrid } } }
            };

            var layout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { new ScrollView { Content = _messageList } }
            };
            layout.Children.Add(_typingIndicator, 0, 1);
            layout.Children.Add(FooterView, 0, 2);
            Content = layout;
            Update();
        }

        public Author CurrentUser { get => (Author)GetValue(CurrentUserProperty); set => SetValue(CurrentUserProperty, value); }
        public IEnumerable Messages { get => (IEnumerable)GetValue(MessagesProperty); set => SetValue(MessagesProperty, value); }
        public ICommand SendMessageCommand { get => (ICommand)GetValue(SendMessageCommandProperty); set => SetValue(SendMessageCommandProperty, value); }
        public DataTemplate MessageTemplate { get => (DataTemplate)GetValue(MessageTemplateProperty); set => SetValue(MessageTemplateProperty, value); }
        public bool ShowAttachmentButton { get => (bool)GetValue(ShowAttachmentButtonProperty); set => SetValue(ShowAttachmentButtonProperty, value); }
        public bool ShowIncomingMessageAuthorName { get => (bool)GetValue(ShowIncomingMessageAuthorNameProperty); set => SetValue(ShowIncomingMessageAuthorNameProperty, value); }
        public bool ShowIncomingMessageAvatar { get => (bool)GetValue(ShowIncomingMessageAvatarProperty); set => SetValue(ShowIncomingMessageAvatarProperty, value); }
        public bool ShowIncomingMessageTimestamp { get => (bool)GetValue(ShowIncomingMessageTimestampProperty); set => SetValue(ShowIncomingMessageTimestampProperty, value); }
        public bool ShowOutgoingMessageAuthorName { get => (bool)GetValue(ShowOutgoingMessageAuthorNameProperty); set => SetValue(ShowOutgoingMessageAuthorNameProperty, value); }
        public bool ShowOutgoingMessageAvatar { get => (bool)GetValue(ShowOutgoingMessageAvatarProperty); set => SetValue(ShowOutgoingMessageAvatarProperty, value); }
        public bool ShowOutgoingMessageTimestamp { get => (bool)GetValue(ShowOutgoingMessageTimestampProperty); set => SetValue(ShowOutgoingMessageTimestampProperty, value); }
        public bool ShowTimeBreak { get => (bool)GetValue(ShowTimeBreakProperty); set => SetValue(ShowTimeBreakProperty, value); }
        public bool ShowTypingIndicator { get => (bool)GetValue(ShowTypingIndicatorProperty); set => SetValue(ShowTypingIndicatorProperty, value); }
        public ChatTypingIndicator TypingIndicator { get => (ChatTypingIndicator)GetValue(TypingIndicatorProperty); set => SetValue(TypingIndicatorProperty, value); }

        /// <summary>
        /// The footer with the message input; our page reaches it by reflection.
        /// </summary>
        internal Grid FooterView { get; }

        private static BindableProperty Create(string name, System.Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(SfChat), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((SfChat)bindable).Update());

        private void Update()
        {
            var template = MessageTemplate ?? _defaultTemplate;
            if (template is DataTemplateSelector selector)
            {
                BindableLayout.SetItemTemplate(_messageList, null);
                BindableLayout.SetItemTemplateSelector(_messageList, selector);
            }
            else
            {
                BindableLayout.SetItemTemplateSelector(_messageList, null);
                BindableLayout.SetItemTemplate(_messageList, template);
            }

            BindableLayout.SetItemsSource(_messageList, Messages);

            _attachmentButton.IsVisible = ShowAttachmentButton;
            var typing = TypingIndicator;
            _typingIndicator.Text = typing?.Text;
            _typingIndicator.IsVisible = ShowTypingIndicator && typing != null;
        }

        private void Send()
        {
            var text = _editor.Text;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // The new message always takes CurrentUser as author and carries only the editor's
            // text. If the command sets Handled, the message is not added to Messages and the
            // editor is not cleared. If Messages is not an IList, the message is not added to it,
            // but the editor is still cleared.
            var args = new SendMessageEventArgs { Message = new TextMessage { Author = CurrentUser, Text = text } };
            var command = SendMessageCommand;
            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }

            if (args.Handled)
            {
                return;
            }

            if (Messages is IList list)
            {
                list.Add(args.Message);
            }

            _editor.Text = string.Empty;
        }
    }
}
