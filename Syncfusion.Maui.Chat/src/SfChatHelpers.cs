using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Popup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.Maui.Chat
{
    static class SfChatHelpers
    {
        /// <summary>
        /// Picks the bubble corner radius for a message. The corners are given as top-left,
        /// top-right, bottom-right, bottom-left, so with size 8 a teardrop outgoing bubble in
        /// left-to-right layout becomes (8, 8, 8, 0).
        /// </summary>
        internal static CornerRadius GetBorderShape(this SfChat chat, string messageSender, double size = 8)
        {
            // TearDrop leaves one sharp corner on the side of the sender, so the corner depends on
            // both the sender and the flow direction.
            if (chat.MessageShape == MessageShape.TearDrop)
            {
                // Only the exact, case-sensitive string "Outgoing" counts as outgoing; any other
                // value, including a different casing, takes the incoming branch. A null sender
                // throws here.
                if (messageSender.Equals("Outgoing"))
                {
                    // In right-to-left layout the bubble is mirrored, so the sharp corner moves
                    // from bottom-left to top-left. The cast assumes ChatListView is a
                    // VisualElement; if it is not, the cast yields null and this line throws.
                    return (chat.ChatListView as VisualElement).FlowDirection == FlowDirection.RightToLeft ? new CornerRadius(0, size, size, size) : new CornerRadius(size, size, size, 0);
                }
                else
                {
                    // Incoming bubbles mirror the outgoing rule: the sharp corner is top-left in
                    // left-to-right layout and bottom-left in right-to-left layout.
                    return (chat.ChatListView as VisualElement).FlowDirection == FlowDirection.RightToLeft ? new CornerRadius(size, size, size, 0) : new CornerRadius(0, size, size, size);
                }
            }
            else if (chat.MessageShape == MessageShape.RoundedRectangle)
            {
                // With size 8 every corner gets a radius of 8, whatever the sender or flow
                // direction.
                return new CornerRadius(size);
            }
            else if (chat.MessageShape == MessageShape.DualTearDrop)
            {
                // DualTearDrop rounds only the top-right and bottom-right corners and does not
                // look at the sender or flow direction.
                return new CornerRadius(0,size,size,0);
            }
            
            // Any other shape value gets square corners.
            return new CornerRadius(0);
        }

        /// <summary>
        /// Walks up the parent chain from the child's parent and returns the first ancestor whose
        /// exact type is typeOfParent. The search starts at the parent, so the child itself is
        /// never returned.
        /// </summary>
        internal static View GetDesiredParent(this View childView, Type typeOfParent)
        {
            Element element = childView.Parent;
            // Exact type comparison is used, so an ancestor deriving from the requested type is
            // not matched by this condition.
            while (element != null && element.GetType() != typeOfParent)
            {
                element = element.Parent;
                // As a partial exception, an ancestor whose direct base type is typeOfParent also
                // stops the walk. Deeper subclasses are not matched, and the first element checked
                // (the immediate parent) is only tested by the exact-type condition above.
                if (element != null && element.GetType().BaseType == typeOfParent)
                {
                    break;
                }

            }

            // Returns null when no matching ancestor exists or when the match is not a View.
            return element as View;
        }

        /// <summary>
        /// Reports whether an app-level style keyed by the message type name sets BackgroundColor.
        /// Only the first resource dictionary that holds the key is checked: MainPage first, then
        /// the current page of a NavigationPage, then the application.
        /// </summary>
        internal static bool ShouldApplyBackgroundFromResources(string typeOfMessage)
        {
            // With no current application or no MainPage nothing can be looked up, so the method
            // returns false.
            if (Application.Current is Application application && application.MainPage is not null)
            {
                Style style;
                // A key on MainPage takes precedence; once it is found, the other dictionaries are
                // not consulted even if that style has no background setter.
                if (application.MainPage.Resources.ContainsKey(typeOfMessage))
                {
                    // The direct cast throws if the resource under this key is not a Style.
                    style = (Style)application.MainPage.Resources[typeOfMessage];
                    // Setters are matched by property name only, so any style with a
                    // BackgroundColor setter counts whatever its target type.
                    if (style != null && style.Setters.Any(x => x.Property.PropertyName == "BackgroundColor"))
                    {
                        style = null;
                        return true;
                    }
                    else
                    {
                        style = null;
                    }
                }
                else if (application.MainPage.GetType() == typeof(NavigationPage))
                {
                    NavigationPage navigationPage = application.MainPage as NavigationPage;
                    // If CurrentPage is null when the navigation stack is empty, this access
                    // throws before any fallback is tried.
                    if (navigationPage != null && navigationPage.CurrentPage.Resources.ContainsKey(typeOfMessage))
                    {
                        style = (Style)navigationPage.CurrentPage.Resources[typeOfMessage];
                        if (style != null && style.Setters.Any(x => x.Property.PropertyName == "BackgroundColor"))
                        {
                            style = null;
                            return true;
                        }
                        else
                        {
                            style = null;
                        }
                    }
                    else if (application.Resources.ContainsKey(typeOfMessage))
                    {
                        style = (Style)application.Resources[typeOfMessage];
                        if (style != null && style.Setters.Any(x => x.Property.PropertyName == "BackgroundColor"))
                        {
                            style = null;
                            return true;
                        }
                        else
                        {
                            style = null;
                        }
                    }
                }
                else if (application.Resources.ContainsKey(typeOfMessage))
                {
                    style = (Style)application.Resources[typeOfMessage];
                    if (style != null && style.Setters.Any(x => x.Property.PropertyName == "BackgroundColor"))
                    {
                        style = null;
                        return true;
                    }
                    else
                    {
                        style = null;
                    }
                }
            }

            // Reached when no dictionary has the key or the matched style has no BackgroundColor
            // setter.
            return false;

        }

        /// <summary>
        /// Builds a headerless popup that sizes to its content and is anchored below relativeView.
        /// Callers add the content and show it.
        /// </summary>
        internal static SfPopup GetPickerPopup(View? relativeView = null)
        {
            var popup = new SfPopup();
            popup.ShowHeader = false;
            // Sizing on both axes lets the picker content decide the popup's width and height.
            popup.AutoSizeMode = PopupAutoSizeMode.Both;
            // When relativeView is null the popup has no anchor, so the bottom alignment set next
            // has no view to align to.
            popup.RelativeView = (relativeView != null) ? relativeView : null;
            popup.RelativePosition = PopupRelativePosition.AlignBottom;
            // The overlay is not forced to always show, so the popup is shown without an overlay
            // whenever the library decides one is optional.
            popup.ShowOverlayAlways = false;
            popup.PopupStyle.CornerRadius = 16;
            popup.PopupStyle.HasShadow = true;
            return popup;
        }

       
    }

    /// <summary>
    /// A text message that carries a calendar; DisplayMode and SelectedDate are bindable so a view
    /// can react when they change.
    /// </summary>
    public class CalendarMessage : TextMessage, ICalendarMessage, ITextMessage, IMessage
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="DisplayMode">DisplayMode</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="DisplayMode"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c><see cref="Syncfusion.Maui.Calendar.CalendarView.Month"/></c>.</value>
        public static readonly BindableProperty DisplayModeProperty =
            BindableProperty.Create(nameof(DisplayMode), typeof(Syncfusion.Maui.Calendar.CalendarView), typeof(CalendarMessage), Syncfusion.Maui.Calendar.CalendarView.Month);

        /// <summary>
        /// Identifies the <see cref="SelectedDate">SelectedDate</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="SelectedDate"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c><see cref=" System.DateTime.Now"/></c>.</value>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(CalendarMessage), DateTime.Now);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarMessage"/> class.
        /// </summary>
        public CalendarMessage()
        {
        }

        /// <summary>
        /// Gets or sets the display mode of the calendar.
        /// </summary>
        public Syncfusion.Maui.Calendar.CalendarView DisplayMode
        {
            get { return (Syncfusion.Maui.Calendar.CalendarView)this.GetValue(DisplayModeProperty); }
            set { this.SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return (DateTime)this.GetValue(SelectedDateProperty); }
            set { this.SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the message is a calendar input.
        /// </summary>
        internal bool IsCalendarInput { get; set; }
    }

    /// <summary>
    /// A single card in a card message; Buttons starts as an empty collection, not null.
    /// </summary>
    public class Card : BindableObject, ICard
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="Title"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(Card), default(string));

        /// <summary>
        /// Identifies the <see cref="Description"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty DescriptionProperty =
            BindableProperty.Create(nameof(Description), typeof(string), typeof(Card), default(string));

        /// <summary>
        /// Identifies the <see cref="Subtitle"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty SubtitleProperty =
            BindableProperty.Create(nameof(Subtitle), typeof(string), typeof(Card), default(string));

        /// <summary>
        /// Identifies the <see cref="Image"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(Card), null);

        /// <summary>
        /// Identifies the <see cref="Buttons"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty ButtonsProperty =
            BindableProperty.Create(nameof(Buttons), typeof(IList<CardButton>), typeof(Card), null);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Card"/> class.
        /// </summary>
        public Card()
        {
            // An observable collection lets bound views see buttons added later. Replacing the
            // list through the setter drops that behaviour if the new list is not observable.
            this.Buttons = new ObservableCollection<CardButton>();
        }

        /// <summary>
        /// Gets or sets the title of the card.
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the description of the card.
        /// </summary>
        public string Description
        {
            get { return (string)this.GetValue(DescriptionProperty); }
            set { this.SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the subtitle of the card.
        /// </summary>
        public string Subtitle
        {
            get { return (string)this.GetValue(SubtitleProperty); }
            set { this.SetValue(SubtitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the image of the card.
        /// </summary>
        public ImageSource Image
        {
            get { return (ImageSource)this.GetValue(ImageProperty); }
            set { this.SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the buttons of the card.
        /// </summary>
        public IList<CardButton> Buttons
        {
            get { return (IList<CardButton>)this.GetValue(ButtonsProperty); }
            set { this.SetValue(ButtonsProperty, value); }
        }
    }

    /// <summary>
    /// A card action: Title is what is shown and Value is the string carried when the button is
    /// picked.
    /// </summary>
    public class CardButton : BindableObject, ICardButton
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="Title"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(CardButton), default(string));

        /// <summary>
        /// Identifies the <see cref="Value"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(string), typeof(CardButton), default(string));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CardButton"/> class.
        /// </summary>
        public CardButton()
        {
        }

        /// <summary>
        /// Gets or sets the title of the button.
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the button.
        /// </summary>
        public string Value
        {
            get { return (string)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
    }

    /// <summary>
    /// A text message holding a carousel of cards; Cards starts empty, not null.
    /// </summary>
    public class CardMessage : TextMessage, ICardMessage, ITextMessage, IMessage
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="Cards">Cards</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Cards"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty CardsProperty =
            BindableProperty.Create(nameof(Cards), typeof(IList<Card>), typeof(CardMessage), null);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CardMessage"/> class.
        /// </summary>
        public CardMessage()
        {
            this.Cards = new ObservableCollection<Card>();
        }

        /// <summary>
        /// Gets or sets the cards of the message.
        /// </summary>
        public IList<Card> Cards
        {
            get { return (IList<Card>)this.GetValue(CardsProperty); }
            set { this.SetValue(CardsProperty, value); }
        }
    }

    /// <summary>
    /// Items has no public setter and defaults to null, so suggestions must be assigned through
    /// SetValue on ItemsProperty.
    /// </summary>
    public class ChatSuggestions : BindableObject
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="ItemsProperty"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IList<ISuggestion>), typeof(ChatSuggestions), default(IList<ISuggestion>));

        /// <summary>
        /// Identifies the <see cref="OrientationProperty"/> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="OrientationProperty"/> property.
        /// </remarks>
        /// <value>The default value is <c><see cref="SuggestionsOrientation.Horizontal"/></c>.</value>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(SuggestionsOrientation), typeof(ChatSuggestions),
                SuggestionsOrientation.Horizontal);

        /// <summary>
        /// Identifies the <see cref="ItemSpacingProperty"/> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="ItemSpacingProperty"/> property.
        /// </remarks>
        /// <value>The default value is <c>8</c>.</value>
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(ChatSuggestions), 8.0);

        #endregion

        /// <summary>
        /// Gets the suggestion items.
        /// </summary>
        public IList<ISuggestion> Items
        {
            get { return (IList<ISuggestion>)this.GetValue(ItemsProperty); }
        }

        /// <summary>
        /// Gets or sets the orientation of the suggestions.
        /// </summary>
        public SuggestionsOrientation Orientation
        {
            get { return (SuggestionsOrientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the spacing between the suggestion items.
        /// </summary>
        public double ItemSpacing
        {
            get { return (double)this.GetValue(ItemSpacingProperty); }
            set { this.SetValue(ItemSpacingProperty, value); }
        }
    }

    /// <summary>
    /// Describes who is typing; Authors defaults to null, so readers must handle a missing list.
    /// </summary>
    public class ChatTypingIndicator : BindableObject
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="Text">Text</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Text"/> bindable property.
        /// </remarks>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ChatTypingIndicator), default(string));

        /// <summary>
        /// Identifies the <see cref="Authors">Authors</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Authors"/> bindable property.
        /// </remarks>
        public static readonly BindableProperty AuthorsProperty =
            BindableProperty.Create(nameof(Authors), typeof(IList<Author>), typeof(ChatTypingIndicator), default(IList<Author>));

        /// <summary>
        /// Identifies the <see cref="AvatarViewTypeProperty">AvatarViewType</see> bindable property.
        /// </summary>
        public static readonly BindableProperty AvatarViewTypeProperty =
            BindableProperty.Create(nameof(AvatarViewType), typeof(AvatarViewType), typeof(ChatTypingIndicator));

        #endregion

        /// <summary>
        /// Gets or sets the text of the typing indicator.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the authors who are typing.
        /// </summary>
        public IList<Author> Authors
        {
            get { return (IList<Author>)this.GetValue(AuthorsProperty); }
            set { this.SetValue(AuthorsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the avatar view type of the typing indicator.
        /// </summary>
        public AvatarViewType AvatarViewType
        {
            get { return (AvatarViewType)this.GetValue(AvatarViewTypeProperty); }
            set { this.SetValue(AvatarViewTypeProperty, value); }
        }
    }

    /// <summary>
    /// SelectedDateProperty is registered with CalendarMessage as its declaring type, not
    /// DatePickerMessage.
    /// </summary>
    public class DatePickerMessage : TextMessage, IDatePickerMessage, ITextMessage, IMessage
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="SelectedDate">SelectedDate</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="SelectedDate"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c><see cref=" System.DateTime.Now"/></c>.</value>
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime), typeof(CalendarMessage), DateTime.Now);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DatePickerMessage"/> class.
        /// </summary>
        public DatePickerMessage()
        {
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return (DateTime)this.GetValue(SelectedDateProperty); }
            set { this.SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the message is a date picker input.
        /// </summary>
        internal bool IsDatePickerInput { get; set; }
    }

    /// <summary>
    /// Url is stored as an unvalidated string; it can be null or not a well-formed address.
    /// </summary>
    public class HyperlinkMessage : TextMessage, IHyperlinkMessage, ITextMessage, IMessage
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Url">Url</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Url"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty UrlProperty =
            BindableProperty.Create(nameof(Url), typeof(string), typeof(HyperlinkMessage), default(string));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkMessage"/> class.
        /// </summary>
        public HyperlinkMessage()
        {
        }

        /// <summary>
        /// Gets or sets the url of the message.
        /// </summary>
        public string Url
        {
            get { return (string)this.GetValue(UrlProperty); }
            set { this.SetValue(UrlProperty, value); }
        }
    }

    /// <summary>
    /// A text message with an image. A Size of (0, 0) is set explicitly because the registered
    /// default for this value type is null.
    /// </summary>
    public class ImageMessage : TextMessage, IImageMessage, ITextMessage, IMessage
    {
        #region Bindable Property

        /// <summary>
        /// Identifies the <see cref="Size">Size</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Size"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c><see cref="Size"/>(0, 0)</c>.</value>
        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(ImageMessage), null);

        /// <summary>
        /// Identifies the <see cref="Aspect">Aspect</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Aspect"/> bindable property.
        /// </remarks>
        /// <value>The default value is null.</value>
        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(ImageMessage), null);

        /// <summary>
        /// Identifies the <see cref="Source">Source</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Source"/> bindable property.
        /// </remarks>
        /// <value>The default value is null.</value>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageMessage), null);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageMessage"/> class.
        /// </summary>
        public ImageMessage()
        {
            // This explicit assignment ensures Size always reads back a value rather than failing
            // the unboxing cast in the getter.
            this.Size = new Size(0, 0);
        }

        /// <summary>
        /// Gets or sets the size of the image.
        /// </summary>
        public Size Size
        {
            get { return (Size)this.GetValue(SizeProperty); }
            set { this.SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the aspect of the image.
        /// </summary>
        public Aspect Aspect
        {
            get { return (Aspect)this.GetValue(AspectProperty); }
            set { this.SetValue(AspectProperty, value); }
        }

        /// <summary>
        /// Gets or sets the source of the image.
        /// </summary>
        public ImageSource Source
        {
            get { return (ImageSource)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }
    }

    /// <summary>
    /// Base for all message kinds. DateTime and Suggestions have no public setter, so they can only
    /// be set through SetValue on their properties.
    /// </summary>
    public abstract class MessageBase : BindableObject, IMessage
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Author">Author</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Author"/> bindable property.
        /// </remarks>
        /// <value>The default value is null.</value>
        public static readonly BindableProperty AuthorProperty =
            BindableProperty.Create(nameof(Author), typeof(Author), typeof(MessageBase), null);

        /// <summary>
        /// Identifies the <see cref="DateTime">DateTime</see> bindable property
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="DateTime"/> bindable property.
        /// </remarks>
        public static readonly BindableProperty DateTimeProperty =
            BindableProperty.Create(nameof(DateTime), typeof(DateTime), typeof(MessageBase), default);

        /// <summary>
        /// Identifies the <see cref="Data">Data</see> bindable property
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Data"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty DataProperty =
            BindableProperty.Create(nameof(Data), typeof(object), typeof(MessageBase), default(object));

        /// <summary>
        /// Identifies the <see cref="Suggestions">Suggestions</see> bindable property
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Suggestions"/> bindable property.
        /// </remarks>
        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.Create(nameof(Suggestions), typeof(ChatSuggestions), typeof(MessageBase), default(ChatSuggestions));

        /// <summary>
        /// Identifies the <see cref="HideAfterSelectionProperty">HideAfterSelection</see> bindable property.
        /// </summary>
        public static readonly BindableProperty HideAfterSelectionProperty =
            BindableProperty.Create(nameof(HideAfterSelection), typeof(bool), typeof(MessageBase));

        #endregion

        /// <summary>
        /// Gets or sets the author of the message.
        /// </summary>
        public Author Author
        {
            get { return (Author)this.GetValue(AuthorProperty); }
            set { this.SetValue(AuthorProperty, value); }
        }

        /// <summary>
        /// Gets the date and time of the message.
        /// </summary>
        public System.DateTime DateTime
        {
            // Defaults to DateTime.MinValue unless set through DateTimeProperty.
            get { return (System.DateTime)this.GetValue(DateTimeProperty); }
        }

        /// <summary>
        /// Gets or sets the data of the message.
        /// </summary>
        public object Data
        {
            get { return this.GetValue(DataProperty); }
            set { this.SetValue(DataProperty, value); }
        }

        /// <summary>
        /// Gets the suggestions of the message.
        /// </summary>
        public ChatSuggestions Suggestions
        {
            // Defaults to null; a message has no suggestions unless the property is set.
            get { return (ChatSuggestions)this.GetValue(SuggestionsProperty); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the suggestion view is hidden after selection.
        /// </summary>
        public bool IsSuggestionViewHiddenAfterSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the message content is hidden after selection.
        /// </summary>
        public bool IsMessageContentHiddenAfterSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to hide the suggestions after selection.
        /// </summary>
        public bool HideAfterSelection
        {
            get { return (bool)this.GetValue(HideAfterSelectionProperty); }
            set { this.SetValue(HideAfterSelectionProperty, value); }
        }
    }

    /// <summary>
    /// A suggestion chip; either Text or Image may be null.
    /// </summary>
    public class Suggestion : BindableObject, ISuggestion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Suggestion"/> class.
        /// </summary>
        public Suggestion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Suggestion"/> class with specified text and image.
        /// </summary>
        /// <param name="text">The text content of the suggestion.</param>
        /// <param name="image">The image associated with the suggestion.</param>
        public Suggestion(string text, ImageSource image)
        {
            this.Text = text;
            this.Image = image;
        }

        /// <summary>
        /// Identifies the <see cref="Image"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(Suggestion), default(ImageSource));

        /// <summary>
        /// Identifies the <see cref="Text"/> bindable property.
        /// </summary>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Suggestion), default(string));

        /// <summary>
        /// Gets or sets the text of the suggestion.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the image of the suggestion.
        /// </summary>
        public ImageSource Image
        {
            get { return (ImageSource)this.GetValue(ImageProperty); }
            set { this.SetValue(ImageProperty, value); }
        }
    }

    /// <summary>
    /// The base for the richer message types above; Text defaults to null.
    /// </summary>
    public class TextMessage : MessageBase, ITextMessage, IMessage
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Text">Text</see> bindable property.
        /// </summary>
        /// <remarks>
        /// The backing store for the <see cref="Text"/> bindable property.
        /// </remarks>
        /// <value>The default value is <c>null</c>.</value>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextMessage), default(string));

        #endregion

        /// <summary>
        /// Gets or sets the text of the message.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }
    }
}
