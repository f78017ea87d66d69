using Microsoft.Maui.Controls;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// BaseMessageTemplate class for displaying the incoming messages.
    /// </summary>
    public partial class BaseMessageTemplate : SfGrid
    {
        #region BindableProperty

        #region Chat
        /// <summary>
        /// Two-way binding; defaults to null until a chat is attached.
        /// </summary>
        internal static readonly BindableProperty ChatProperty =
            BindableProperty.Create("Chat",
            typeof(SfChat),
            typeof(BaseMessageTemplate),
            default(SfChat),
            BindingMode.TwoWay, propertyChanged: OnChatPropertyChanged);

        #endregion
        #endregion

        #region Variables Declaration
        private ContentView? actualMessageView;
        #endregion

        public BaseMessageTemplate()
        {
            // Must run first; the named child views used by SetStyle and ActualMessageView exist
            // only after this.
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the view of the actual message.
        /// </summary>
        public ContentView? ActualMessageView
        {
            get
            {
                return actualMessageView;
            }
            set
            {
                actualMessageView = value;
                // Also replaces what actualMessageBorder hosts, so the property and the shown
                // message stay in step.
                actualMessageBorder.Content = ActualMessageView!;
                OnPropertyChanged(nameof(ActualMessageView));
            }
        }

        #region Chat

        /// <summary>
        /// Gets or sets the chat.
        /// </summary>
        internal SfChat Chat
        {
            get { return (SfChat)GetValue(ChatProperty); }
            set { SetValue(ChatProperty, value); }
        }
        #endregion
        #endregion

        /// <summary>
        /// This method is used to set style options of the incoming template
        /// </summary>
        protected virtual void SetStyle()
        {
            suggestionView.DefineTemplateAndSetStyle(this.Chat);
            this.IncomingMessageAuthorView.SetStyle(this.Chat);
            this.IncomingMessageTimestampView.SetStyle(this.Chat);
        }

        /// <summary>
        /// Runs on every change of Chat, including a reset to null, so each part is restyled from
        /// whatever Chat now holds.
        /// </summary>
        private static void OnChatPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as BaseMessageTemplate)?.SetStyle();
        }
    }
}
