#if NET6_0_OR_GREATER
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
#else
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
#endif
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Chat
{
    internal partial class ChatStyle : Element, IThemeElement
    {
        #region Bindable properties

        public static readonly BindableProperty ChatBackgroundProperty =
            BindableProperty.Create(nameof(ChatBackground), typeof(Brush), typeof(ChatStyle), null);

        public static readonly BindableProperty IncomingMessageTextColorProperty =
            BindableProperty.Create(nameof(IncomingMessageTextColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty IncomingMessageAuthorTextColorProperty =
           BindableProperty.Create(nameof(IncomingMessageAuthorTextColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty IncomingMessageTimestampTextColorProperty =
           BindableProperty.Create(nameof(IncomingMessageTimestampTextColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty IncomingMessageBackgroundProperty =
            BindableProperty.Create(nameof(IncomingMessageBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty IncomingMessageFontFamilyProperty =
            BindableProperty.Create(nameof(IncomingMessageFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty IncomingMessageFontAttributesProperty =
            BindableProperty.Create(nameof(IncomingMessageFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty IncomingMessageFontSizeProperty =
            BindableProperty.Create(nameof(IncomingMessageFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty IncomingMessageAuthorFontFamilyProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty IncomingMessageAuthorFontAttributesProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty IncomingMessageAuthorFontSizeProperty =
            BindableProperty.Create(nameof(IncomingMessageAuthorFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty IncomingMessageTimestampFontFamilyProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty IncomingMessageTimestampFontAttributesProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty IncomingMessageTimestampFontSizeProperty =
            BindableProperty.Create(nameof(IncomingMessageTimestampFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty IncomingImageStrokeProperty =
            BindableProperty.Create(nameof(IncomingImageStroke), typeof(Color), typeof(ChatStyle), null);

        public static readonly BindableProperty OutgoingMessageTextColorProperty =
            BindableProperty.Create(nameof(OutgoingMessageTextColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty OutgoingMessageTimestampTextColorProperty =
          BindableProperty.Create(nameof(OutgoingMessageTimestampTextColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty OutgoingMessageBackgroundProperty =
            BindableProperty.Create(nameof(OutgoingMessageBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty OutgoingMessageFontFamilyProperty =
            BindableProperty.Create(nameof(OutgoingMessageFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty OutgoingMessageFontAttributesProperty =
            BindableProperty.Create(nameof(OutgoingMessageFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty OutgoingMessageFontSizeProperty =
            BindableProperty.Create(nameof(OutgoingMessageFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty OutgoingMessageAuthorFontFamilyProperty =
            BindableProperty.Create(nameof(OutgoingMessageAuthorFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty OutgoingMessageAuthorFontAttributesProperty =
            BindableProperty.Create(nameof(OutgoingMessageAuthorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty OutgoingMessageAuthorFontSizeProperty =
           BindableProperty.Create(nameof(OutgoingMessageAuthorFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty OutgoingMessageAuthorTextColorProperty =
           BindableProperty.Create(nameof(OutgoingMessageAuthorTextColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty OutgoingMessageTimestampFontFamilyProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty OutgoingMessageTimestampFontAttributesProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty OutgoingMessageTimestampFontSizeProperty =
            BindableProperty.Create(nameof(OutgoingMessageTimestampFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty OutgoingImageStrokeProperty =
            BindableProperty.Create(nameof(OutgoingImageStroke), typeof(Color), typeof(ChatStyle), null);

        public static readonly BindableProperty EditorTextColorProperty =
            BindableProperty.Create(nameof(EditorTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty EditorBackgroundProperty =
            BindableProperty.Create(nameof(EditorBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty EditorFontFamilyProperty =
            BindableProperty.Create(nameof(EditorFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty EditorFontAttributesProperty =
            BindableProperty.Create(nameof(EditorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty EditorFontSizeProperty =
            BindableProperty.Create(nameof(EditorFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty SendButtonColorProperty =
            BindableProperty.Create(nameof(SendButtonColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnSendButtonColorChanged);

        public static readonly BindableProperty SendButtonBackgroundProperty =
            BindableProperty.Create(nameof(SendButtonBackground), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnSendButtonBackgroundChanged);

        public static readonly BindableProperty DisabledSendButtonBackgroundProperty =
            BindableProperty.Create(nameof(DisabledSendButtonBackground), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnDisabledSendButtonBackgroundChanged);

        public static readonly BindableProperty HoveredSendButtonBackgroundProperty =
            BindableProperty.Create(nameof(HoveredSendButtonBackground), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty PressedSendButtonBackgroundProperty =
            BindableProperty.Create(nameof(PressedSendButtonBackground), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty DisabledSendButtonColorProperty =
           BindableProperty.Create(nameof(DisabledSendButtonColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnDisabledSendButtonColorChanged);

        public static readonly BindableProperty TypingIndicatorTextColorProperty =
            BindableProperty.Create(nameof(TypingIndicatorTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty TypingIndicatorBackgroundProperty =
            BindableProperty.Create(nameof(TypingIndicatorBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty TypingIndicatorFontFamilyProperty =
            BindableProperty.Create(nameof(TypingIndicatorFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty TypingIndicatorFontAttributesProperty =
           BindableProperty.Create(nameof(TypingIndicatorFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty TypingIndicatorFontSizeProperty =
            BindableProperty.Create(nameof(TypingIndicatorFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty TimeBreakViewTextColorProperty =
            BindableProperty.Create(nameof(TimeBreakViewTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty TimeBreakViewBackgroundProperty =
             BindableProperty.Create(nameof(TimeBreakViewBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty TimeBreakViewFontFamilyProperty =
            BindableProperty.Create(nameof(TimeBreakViewFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty TimeBreakViewFontAttributesProperty =
            BindableProperty.Create(nameof(TimeBreakViewFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty TimeBreakViewFontSizeProperty =
            BindableProperty.Create(nameof(TimeBreakViewFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty SuggestionListItemTextColorProperty =
           BindableProperty.Create(nameof(SuggestionListItemTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty SuggestionListItemBackgroundProperty =
            BindableProperty.Create(nameof(SuggestionListItemBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty SuggestionListBackgroundProperty =
            BindableProperty.Create(nameof(SuggestionListBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty SuggestionListItemFontFamilyProperty =
            BindableProperty.Create(nameof(SuggestionListItemFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty SuggestionListItemFontAttributesProperty =
            BindableProperty.Create(nameof(SuggestionListItemFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty SuggestionListItemFontSizeProperty =
            BindableProperty.Create(nameof(SuggestionListItemFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty SuggestionListItemStrokeProperty =
           BindableProperty.Create(nameof(SuggestionListItemStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty DatePickerIconColorProperty =
            BindableProperty.Create(nameof(DatePickerIconColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty TimePickerIconColorProperty =
           BindableProperty.Create(nameof(TimePickerIconColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty DatePickerTextColorProperty =
            BindableProperty.Create(nameof(DatePickerTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty TimePickerTextColorProperty =
            BindableProperty.Create(nameof(TimePickerTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty DatePickerBackgroundProperty =
            BindableProperty.Create(nameof(DatePickerBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty TimePickerBackgroundProperty =
            BindableProperty.Create(nameof(TimePickerBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty DatePickerStrokeProperty =
           BindableProperty.Create(nameof(DatePickerStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty TimePickerStrokeProperty =
            BindableProperty.Create(nameof(TimePickerStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty EditorPlaceholderTextColorProperty =
            BindableProperty.Create(nameof(EditorPlaceholderTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty EditorStrokeProperty =
           BindableProperty.Create(nameof(EditorStroke), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnEditorStrokeChanged);

        public static readonly BindableProperty FocusedEditorStrokeProperty =
            BindableProperty.Create(nameof(FocusedEditorStroke), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnFocusedEditorStrokeChanged);

        public static readonly BindableProperty MessageInputViewBackgroundProperty =
            BindableProperty.Create(nameof(MessageInputViewBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty TimeBreakViewStrokeProperty =
            BindableProperty.Create(nameof(TimeBreakViewStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty IncomingHyperlinkColorProperty =
            BindableProperty.Create(nameof(IncomingHyperlinkColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty OutgoingHyperlinkColorProperty =
            BindableProperty.Create(nameof(OutgoingHyperlinkColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: null);

        public static readonly BindableProperty HyperlinkDescriptionTextColorProperty =
            BindableProperty.Create(nameof(HyperlinkDescriptionTextColor), typeof(Color), typeof(ChatStyle), default(Color), BindingMode.OneWay);

        public static readonly BindableProperty HyperlinkDescriptionBackgroundProperty =
            BindableProperty.Create(nameof(HyperlinkDescriptionBackground), typeof(Brush), typeof(ChatStyle), default(Brush), BindingMode.OneWay);

        public static readonly BindableProperty HyperlinkMetaTitleTextColorProperty =
            BindableProperty.Create(nameof(HyperlinkMetaTitleTextColor), typeof(Color), typeof(ChatStyle), default(Color), BindingMode.OneWay);

        public static readonly BindableProperty CalendarBackgroundProperty =
            BindableProperty.Create(nameof(CalendarBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty CalendarStrokeProperty =
           BindableProperty.Create(nameof(CalendarStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardButtonBackgroundProperty =
            BindableProperty.Create(nameof(CardButtonBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty CardBackgroundProperty =
            BindableProperty.Create(nameof(CardBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty CardTitleTextColorProperty =
            BindableProperty.Create(nameof(CardTitleTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardSubtitleTextColorProperty =
            BindableProperty.Create(nameof(CardSubtitleTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardDescriptionTextColorProperty =
            BindableProperty.Create(nameof(CardDescriptionTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardButtonTextColorProperty =
            BindableProperty.Create(nameof(CardButtonTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardStrokeProperty =
            BindableProperty.Create(nameof(CardStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardButtonStrokeProperty =
            BindableProperty.Create(nameof(CardButtonStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty CardTitleFontFamilyProperty =
            BindableProperty.Create(nameof(CardTitleFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty CardSubtitleFontFamilyProperty =
            BindableProperty.Create(nameof(CardSubtitleFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty CardDescriptionFontFamilyProperty =
            BindableProperty.Create(nameof(CardDescriptionFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty CardButtonFontFamilyProperty =
            BindableProperty.Create(nameof(CardButtonFontFamily), typeof(string), typeof(ChatStyle), "Default");

        public static readonly BindableProperty CardTitleFontAttributesProperty =
            BindableProperty.Create(nameof(CardTitleFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty CardSubtitleFontAttributesProperty =
            BindableProperty.Create(nameof(CardSubtitleFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty CardDescriptionFontAttributesProperty =
            BindableProperty.Create(nameof(CardDescriptionFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty CardButtonFontAttributesProperty =
            BindableProperty.Create(nameof(CardButtonFontAttributes), typeof(FontAttributes), typeof(ChatStyle), FontAttributes.None);

        public static readonly BindableProperty CardTitleFontSizeProperty =
            BindableProperty.Create(nameof(CardTitleFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty CardSubtitleFontSizeProperty =
            BindableProperty.Create(nameof(CardSubtitleFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty CardDescriptionFontSizeProperty =
            BindableProperty.Create(nameof(CardDescriptionFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty CardButtonFontSizeProperty =
            BindableProperty.Create(nameof(CardButtonFontSize), typeof(double), typeof(ChatStyle), 14d);

        public static readonly BindableProperty AttachmentButtonColorProperty =
            BindableProperty.Create(nameof(AttachmentButtonColor), typeof(Color), typeof(ChatStyle), default(Color), propertyChanged: OnAttachmentButtonColorChanged);

        public static readonly BindableProperty AttachmentBackgroundProperty =
            BindableProperty.Create(nameof(AttachmentBackground), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty HoveredAttachmentBackgroundProperty =
            BindableProperty.Create(nameof(HoveredAttachmentBackground), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty PressedAttachmentBackgroundProperty =
            BindableProperty.Create(nameof(PressedAttachmentBackground), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty HoveredAttachmentButtonColorProperty =
            BindableProperty.Create(nameof(HoveredAttachmentButtonColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty LoadMoreTextColorProperty =
            BindableProperty.Create(nameof(LoadMoreTextColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty LoadMoreBackgroundProperty =
            BindableProperty.Create(nameof(LoadMoreBackground), typeof(Brush), typeof(ChatStyle), default(Brush));

        public static readonly BindableProperty LoadMoreStrokeProperty =
            BindableProperty.Create(nameof(LoadMoreStroke), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty LoadMoreIndicatorColorProperty =
            BindableProperty.Create(nameof(LoadMoreIndicatorColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty DateTimeInputMessageIconColorProperty =
            BindableProperty.Create(nameof(DateTimeInputMessageIconColor), typeof(Color), typeof(ChatStyle), default(Color));

        public static readonly BindableProperty DateTimeInputMessageIconBackgroundProperty =
            BindableProperty.Create(nameof(DateTimeInputMessageIconBackground), typeof(Brush), typeof(ChatStyle), default(Brush));
        #endregion

        #region Properties
        public Brush ChatBackground
        {
            set { SetValue(ChatBackgroundProperty, value); }
        }

        public Color IncomingMessageTextColor
        {
            get { return (Color)GetValue(IncomingMessageTextColorProperty); }
            set { SetValue(IncomingMessageTextColorProperty, value); }
        }

        public Brush IncomingMessageBackground
        {
            get { return (Brush)GetValue(IncomingMessageBackgroundProperty); }
            set
            {
                SetValue(IncomingMessageBackgroundProperty, value);
            }
        }
        public string IncomingMessageFontFamily
        {
            get { return (string)GetValue(IncomingMessageFontFamilyProperty); }
            set
            {
                SetValue(IncomingMessageFontFamilyProperty, value);
            }
        }
        public double IncomingMessageFontSize
        {
            get { return (double)GetValue(IncomingMessageFontSizeProperty); }
            set { SetValue(IncomingMessageFontSizeProperty, value); }
        }
        public FontAttributes IncomingMessageFontAttributes
        {
            get { return (FontAttributes)GetValue(IncomingMessageFontAttributesProperty); }
            set { SetValue(IncomingMessageFontAttributesProperty, value); }
        }

        public Color OutgoingMessageTextColor
        {
            get { return (Color)GetValue(OutgoingMessageTextColorProperty); }
            set { SetValue(OutgoingMessageTextColorProperty, value); }
        }

        public Brush OutgoingMessageBackground
        {
            get { return (Brush)GetValue(OutgoingMessageBackgroundProperty); }
            set
            {
                SetValue(OutgoingMessageBackgroundProperty, value);
            }
        }
        public string OutgoingMessageFontFamily
        {
            get { return (string)GetValue(OutgoingMessageFontFamilyProperty); }
            set
            {
                SetValue(OutgoingMessageFontFamilyProperty, value);
            }
        }
        public double OutgoingMessageFontSize
        {
            get { return (double)GetValue(OutgoingMessageFontSizeProperty); }
            set { SetValue(OutgoingMessageFontSizeProperty, value); }
        }
        public FontAttributes OutgoingMessageFontAttributes
        {
            get { return (FontAttributes)GetValue(OutgoingMessageFontAttributesProperty); }
            set { SetValue(OutgoingMessageFontAttributesProperty, value); }
        }

        public Color EditorTextColor
        {
            set { SetValue(EditorTextColorProperty, value); }
        }

        public Brush EditorBackground
        {
            set
            {
                SetValue(EditorBackgroundProperty, value);
            }
        }

        public string EditorFontFamily
        {
            set
            {
                SetValue(EditorFontFamilyProperty, value);
            }
        }

        public double EditorFontSize
        {
            set { SetValue(EditorFontSizeProperty, value); }
        }

        public FontAttributes EditorFontAttributes
        {
            set { SetValue(EditorFontAttributesProperty, value); }
        }

        public Color SendButtonColor
        {
            get => (Color)GetValue(SendButtonColorProperty);
            set => SetValue(SendButtonColorProperty, value);
        }

        public Color SendButtonBackground
        {
            get => (Color)GetValue(SendButtonBackgroundProperty);
            set => SetValue(SendButtonBackgroundProperty, value);
        }

        public Color DisabledSendButtonBackground
        {
            set => SetValue(DisabledSendButtonBackgroundProperty, value);
        }

        public Color HoveredSendButtonBackground
        {
            get => (Color)GetValue(HoveredSendButtonBackgroundProperty);
            set => SetValue(HoveredSendButtonBackgroundProperty, value);
        }

        public Color PressedSendButtonBackground
        {
            get => (Color)GetValue(PressedSendButtonBackgroundProperty);
            set => SetValue(PressedSendButtonBackgroundProperty, value);
        }

        public Color TypingIndicatorTextColor
        {
            set { SetValue(TypingIndicatorTextColorProperty, value); }
        }

        public Brush TypingIndicatorBackground
        {
            set
            {
                SetValue(TypingIndicatorBackgroundProperty, value);
            }
        }
        public string TypingIndicatorFontFamily
        {
            set
            {
                SetValue(TypingIndicatorFontFamilyProperty, value);
            }
        }
        public double TypingIndicatorFontSize
        {
            set { SetValue(TypingIndicatorFontSizeProperty, value); }
        }
        public FontAttributes TypingIndicatorFontAttributes
        {
            set { SetValue(TypingIndicatorFontAttributesProperty, value); }
        }

        public Color TimeBreakViewTextColor
        {
            get { return (Color)GetValue(TimeBreakViewTextColorProperty); }
            set { SetValue(TimeBreakViewTextColorProperty, value); }
        }
        public Brush TimeBreakViewBackground
        {
            get { return (Brush)GetValue(TimeBreakViewBackgroundProperty); }
            set
            {
                SetValue(TimeBreakViewBackgroundProperty, value);
            }
        }
        public string TimeBreakViewFontFamily
        {
            get { return (string)GetValue(TimeBreakViewFontFamilyProperty); }
            set { SetValue(TimeBreakViewFontFamilyProperty, value); }
        }
        public double TimeBreakViewFontSize
        {
            get { return (double)GetValue(TimeBreakViewFontSizeProperty); }
            set { SetValue(TimeBreakViewFontSizeProperty, value); }
        }
        public FontAttributes TimeBreakViewFontAttributes
        {
            get { return (FontAttributes)GetValue(TimeBreakViewFontAttributesProperty); }
            set { SetValue(TimeBreakViewFontAttributesProperty, value); }
        }

        public Color IncomingMessageAuthorTextColor
        {
            get { return (Color)GetValue(IncomingMessageAuthorTextColorProperty); }
            set { SetValue(IncomingMessageAuthorTextColorProperty, value); }
        }

        public string IncomingMessageAuthorFontFamily
        {
            get { return (string)GetValue(IncomingMessageAuthorFontFamilyProperty); }
            set
            {
                SetValue(IncomingMessageAuthorFontFamilyProperty, value);
            }
        }

        public double IncomingMessageAuthorFontSize
        {
            get { return (double)GetValue(IncomingMessageAuthorFontSizeProperty); }
            set { SetValue(IncomingMessageAuthorFontSizeProperty, value); }
        }

        public FontAttributes IncomingMessageAuthorFontAttributes
        {
            get { return (FontAttributes)GetValue(IncomingMessageAuthorFontAttributesProperty); }
            set { SetValue(IncomingMessageAuthorFontAttributesProperty, value); }
        }

        public Color IncomingMessageTimestampTextColor
        {
            get { return (Color)GetValue(IncomingMessageTimestampTextColorProperty); }
            set { SetValue(IncomingMessageTimestampTextColorProperty, value); }
        }

        public Color IncomingImageStroke
        {
            get { return (Color)GetValue(IncomingImageStrokeProperty); }
            set { SetValue(IncomingImageStrokeProperty, value); }
        }
        public string IncomingMessageTimestampFontFamily
        {
            get { return (string)GetValue(IncomingMessageTimestampFontFamilyProperty); }
            set
            {
                SetValue(IncomingMessageTimestampFontFamilyProperty, value);
            }
        }

        public double IncomingMessageTimestampFontSize
        {
            get { return (double)GetValue(IncomingMessageTimestampFontSizeProperty); }
            set { SetValue(IncomingMessageTimestampFontSizeProperty, value); }
        }

        public FontAttributes IncomingMessageTimestampFontAttributes
        {
            get { return (FontAttributes)GetValue(IncomingMessageTimestampFontAttributesProperty); }
            set { SetValue(IncomingMessageTimestampFontAttributesProperty, value); }
        }

        public Color OutgoingMessageTimestampTextColor
        {
            get { return (Color)GetValue(OutgoingMessageTimestampTextColorProperty); }
            set { SetValue(OutgoingMessageTimestampTextColorProperty, value); }
        }

        public Color OutgoingImageStroke
        {
            get { return (Color)GetValue(OutgoingImageStrokeProperty); }
            set { SetValue(OutgoingImageStrokeProperty, value); }
        }
        public string OutgoingMessageTimestampFontFamily
        {
            get { return (string)GetValue(OutgoingMessageTimestampFontFamilyProperty); }
            set
            {
                SetValue(OutgoingMessageTimestampFontFamilyProperty, value);
            }
        }

        public double OutgoingMessageTimestampFontSize
        {
            get { return (double)GetValue(OutgoingMessageTimestampFontSizeProperty); }
            set { SetValue(OutgoingMessageTimestampFontSizeProperty, value); }
        }

        public FontAttributes OutgoingMessageTimestampFontAttributes
        {
            get { return (FontAttributes)GetValue(OutgoingMessageTimestampFontAttributesProperty); }
            set { SetValue(OutgoingMessageTimestampFontAttributesProperty, value); }
        }

        public Color DisabledSendButtonColor
        {
            set => SetValue(DisabledSendButtonColorProperty, value);
        }

        public Color SuggestionListItemTextColor
        {
            get { return (Color)GetValue(SuggestionListItemTextColorProperty); }
            set { SetValue(SuggestionListItemTextColorProperty, value); }
        }
        public Brush SuggestionListItemBackground
        {
            get { return (Brush)GetValue(SuggestionListItemBackgroundProperty); }
            set
            {
                SetValue(SuggestionListItemBackgroundProperty, value);
            }
        }
        public string SuggestionListItemFontFamily
        {
            get { return (string)GetValue(SuggestionListItemFontFamilyProperty); }
            set
            {
                SetValue(SuggestionListItemFontFamilyProperty, value);
            }
        }
        public double SuggestionListItemFontSize
        {
            get { return (double)GetValue(SuggestionListItemFontSizeProperty); }
            set { SetValue(SuggestionListItemFontSizeProperty, value); }
        }
        public FontAttributes SuggestionListItemFontAttributes
        {
            get { return (FontAttributes)GetValue(SuggestionListItemFontAttributesProperty); }
            set { SetValue(SuggestionListItemFontAttributesProperty, value); }
        }

        public Brush SuggestionListBackground
        {
            set
            {
                SetValue(SuggestionListBackgroundProperty, value);
            }
        }

        public Color DatePickerIconColor
        {
            get => (Color)GetValue(DatePickerIconColorProperty);
            set => SetValue(DatePickerIconColorProperty, value);
        }

        public Color TimePickerIconColor
        {
            get => (Color)GetValue(TimePickerIconColorProperty);
            set => SetValue(TimePickerIconColorProperty, value);
        }

        public Color DatePickerTextColor
        {
            get => (Color)GetValue(DatePickerTextColorProperty);
            set => SetValue(DatePickerTextColorProperty, value);
        }

        public Color TimePickerTextColor
        {
            get => (Color)GetValue(TimePickerTextColorProperty);
            set => SetValue(TimePickerTextColorProperty, value);
        }

        public Color DatePickerStroke
        {
            get => (Color)GetValue(DatePickerStrokeProperty);
            set => SetValue(DatePickerStrokeProperty, value);
        }

        public Color TimePickerStroke
        {
            get => (Color)GetValue(TimePickerStrokeProperty);
            set => SetValue(TimePickerStrokeProperty, value);
        }

        public Brush DatePickerBackground
        {
            get => (Brush)GetValue(DatePickerBackgroundProperty);
            set => SetValue(DatePickerBackgroundProperty, value);
        }

        public Brush TimePickerBackground
        {
            get => (Brush)GetValue(TimePickerBackgroundProperty);
            set => SetValue(TimePickerBackgroundProperty, value);
        }

        public Color EditorPlaceholderTextColor
        {
            set => SetValue(EditorPlaceholderTextColorProperty, value);
        }

        public Color EditorStroke
        {
            set => SetValue(EditorStrokeProperty, value);
        }

        public Color FocusedEditorStroke
        {
            get => (Color)GetValue(FocusedEditorStrokeProperty);
            set => SetValue(FocusedEditorStrokeProperty, value);
        }

        public Color SuggestionListItemStroke
        {
            get => (Color)GetValue(SuggestionListItemStrokeProperty);
            set => SetValue(SuggestionListItemStrokeProperty, value);
        }

        public Brush MessageInputViewBackground
        {
            set => SetValue(MessageInputViewBackgroundProperty, value);
        }

        public Color TimeBreakViewStroke
        {
            get => (Color)GetValue(TimeBreakViewStrokeProperty);
            set => SetValue(TimeBreakViewStrokeProperty, value);
        }

        public Color IncomingHyperlinkColor
        {
            get => (Color)GetValue(IncomingHyperlinkColorProperty);
            set => SetValue(IncomingHyperlinkColorProperty, value);
        }

        public Color OutgoingHyperlinkColor
        {
            get => (Color)GetValue(OutgoingHyperlinkColorProperty);
            set => SetValue(OutgoingHyperlinkColorProperty, value);
        }

        public Color HyperlinkDescriptionTextColor
        {
            get => (Color)GetValue(HyperlinkDescriptionTextColorProperty);
            set => SetValue(HyperlinkDescriptionTextColorProperty, value);
        }

        public Brush HyperlinkDescriptionBackground
        {
            get => (Brush)GetValue(HyperlinkDescriptionBackgroundProperty);
            set => SetValue(HyperlinkDescriptionBackgroundProperty, value);
        }

        public Color HyperlinkMetaTitleTextColor
        {
            get => (Color)GetValue(HyperlinkMetaTitleTextColorProperty);
            set => SetValue(HyperlinkMetaTitleTextColorProperty, value);
        }

        public Brush CalendarBackground
        {
            get => (Brush)GetValue(CalendarBackgroundProperty);
            set => SetValue(CalendarBackgroundProperty, value);
        }
        public Color CalendarStroke
        {
            get => (Color)GetValue(CalendarStrokeProperty);
            set => SetValue(CalendarStrokeProperty, value);
        }

        public Color CardTitleTextColor
        {
            get => (Color)GetValue(CardTitleTextColorProperty);
            set => SetValue(CardTitleTextColorProperty, value);
        }

        public Color CardSubtitleTextColor
        {
            get => (Color)GetValue(CardSubtitleTextColorProperty);
            set => SetValue(CardSubtitleTextColorProperty, value);
        }

        public Color CardDescriptionTextColor
        {
            get => (Color)GetValue(CardDescriptionTextColorProperty);
            set => SetValue(CardDescriptionTextColorProperty, value);
        }

        public Color CardButtonTextColor
        {
            get => (Color)GetValue(CardButtonTextColorProperty);
            set => SetValue(CardButtonTextColorProperty, value);
        }

        public Color CardStroke
        {
            get => (Color)GetValue(CardStrokeProperty);
            set => SetValue(CardStrokeProperty, value);
        }

        public Color CardButtonStroke
        {
            get => (Color)GetValue(CardButtonStrokeProperty);
            set => SetValue(CardButtonStrokeProperty, value);
        }

        public Brush CardButtonBackground
        {
            get => (Brush)GetValue(CardButtonBackgroundProperty);
            set => SetValue(CardButtonBackgroundProperty, value);
        }

        public Brush CardBackground
        {
            get => (Brush)GetValue(CardBackgroundProperty);
            set => SetValue(CardBackgroundProperty, value);
        }

        public string CardTitleFontFamily
        {
            get => (string)GetValue(CardTitleFontFamilyProperty);
            set => SetValue(CardTitleFontFamilyProperty, value);
        }

        public string CardSubtitleFontFamily
        {
            get => (string)GetValue(CardSubtitleFontFamilyProperty);
            set => SetValue(CardSubtitleFontFamilyProperty, value);
        }

        public string CardDescriptionFontFamily
        {
            get => (string)GetValue(CardDescriptionFontFamilyProperty);
            set => SetValue(CardDescriptionFontFamilyProperty, value);
        }

        public string CardButtonFontFamily
        {
            get => (string)GetValue(CardButtonFontFamilyProperty);
            set => SetValue(CardButtonFontFamilyProperty, value);
        }

        public double CardTitleFontSize
        {
            get => (double)GetValue(CardTitleFontSizeProperty);
            set => SetValue(CardTitleFontSizeProperty, value);
        }

        public double CardSubtitleFontSize
        {
            get => (double)GetValue(CardSubtitleFontSizeProperty);
            set => SetValue(CardSubtitleFontSizeProperty, value);
        }

        public double CardDescriptionFontSize
        {
            get => (double)GetValue(CardDescriptionFontSizeProperty);
            set => SetValue(CardDescriptionFontSizeProperty, value);
        }

        public double CardButtonFontSize
        {
            get => (double)GetValue(CardButtonFontSizeProperty);
            set => SetValue(CardButtonFontSizeProperty, value);
        }

        public FontAttributes CardTitleFontAttributes
        {
            get => (FontAttributes)GetValue(CardTitleFontAttributesProperty);
            set => SetValue(CardTitleFontAttributesProperty, value);
        }

        public FontAttributes CardSubtitleFontAttributes
        {
            get => (FontAttributes)GetValue(CardSubtitleFontAttributesProperty);
            set => SetValue(CardSubtitleFontAttributesProperty, value);
        }

        public FontAttributes CardDescriptionFontAttributes
        {
            get => (FontAttributes)GetValue(CardDescriptionFontAttributesProperty);
            set => SetValue(CardDescriptionFontAttributesProperty, value);
        }

        public FontAttributes CardButtonFontAttributes
        {
            get => (FontAttributes)GetValue(CardButtonFontAttributesProperty);
            set => SetValue(CardButtonFontAttributesProperty, value);
        }

        public Color HoveredAttachmentButtonColor
        {
            get => (Color)GetValue(HoveredAttachmentButtonColorProperty);
            set => SetValue(HoveredAttachmentButtonColorProperty, value);
        }

        public Color AttachmentButtonColor
        {
            get => (Color)GetValue(AttachmentButtonColorProperty);
            set => SetValue(AttachmentButtonColorProperty, value);
        }

        public Color AttachmentBackground
        {
            get => (Color)GetValue(AttachmentBackgroundProperty);
            set => SetValue(AttachmentBackgroundProperty, value);
        }

        public Color HoveredAttachmentBackground
        {
            get => (Color)GetValue(HoveredAttachmentBackgroundProperty);
            set => SetValue(HoveredAttachmentBackgroundProperty, value);
        }

        public Color PressedAttachmentBackground
        {
            get => (Color)GetValue(PressedAttachmentBackgroundProperty);
            set => SetValue(PressedAttachmentBackgroundProperty, value);
        }

        public Color LoadMoreTextColor
        {
            get => (Color)GetValue(LoadMoreTextColorProperty);
            set => SetValue(LoadMoreTextColorProperty, value);
        }

        public Color LoadMoreStroke
        {
            get => (Color)GetValue(LoadMoreStrokeProperty);
            set => SetValue(LoadMoreStrokeProperty, value);
        }

        public Color LoadMoreIndicatorColor
        {
            get => (Color)GetValue(LoadMoreIndicatorColorProperty);
            set => SetValue(LoadMoreIndicatorColorProperty, value);
        }

        public Brush LoadMoreBackground
        {
            get => (Brush)GetValue(LoadMoreBackgroundProperty);
            set => SetValue(LoadMoreBackgroundProperty, value);
        }

        public Color OutgoingMessageAuthorTextColor
        {
            get => (Color)GetValue(OutgoingMessageAuthorTextColorProperty);
            set => SetValue(OutgoingMessageAuthorTextColorProperty, value);
        }

        public string OutgoingMessageAuthorFontFamily
        {
            get => (string)GetValue(OutgoingMessageAuthorFontFamilyProperty);
            set => SetValue(OutgoingMessageAuthorFontFamilyProperty, value);
        }

        public double OutgoingMessageAuthorFontSize
        {
            get => (double)GetValue(OutgoingMessageAuthorFontSizeProperty);
            set => SetValue(OutgoingMessageAuthorFontSizeProperty, value);
        }

        public FontAttributes OutgoingMessageAuthorFontAttributes
        {
            get => (FontAttributes)GetValue(OutgoingMessageAuthorFontAttributesProperty);
            set => SetValue(OutgoingMessageAuthorFontAttributesProperty, value);
        }

        public Color DateTimeInputMessageIconColor
        {
            get => (Color)GetValue(DateTimeInputMessageIconColorProperty);
            set => SetValue(DateTimeInputMessageIconColorProperty, value);
        }

        public Brush DateTimeInputMessageIconBackground
        {
            get => (Brush)GetValue(DateTimeInputMessageIconBackgroundProperty);
            set => SetValue(DateTimeInputMessageIconBackgroundProperty, value);
        }
        #endregion

        #region Methods
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
            SetStyle();
        }

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            SetStyle();
        }
        private static void OnSendButtonBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetSendButtonBackground();
        }

        private static void OnDisabledSendButtonBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetSendButtonBackground();
        }

        private static void OnSendButtonColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetSendButtonColor();
        }

        private static void OnDisabledSendButtonColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetSendButtonColor();
        }

        private static void OnAttachmentButtonColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetAttachmentIconColor();
        }

        private static void OnEditorStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetEditorStroke();
        }

        private static void OnFocusedEditorStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chat = (bindable as ChatStyle)?.chat;
            chat?.FooterView?.SetEditorStroke();
        }

        private void SetStyle()
        {
            SetDynamicResource(ChatBackgroundProperty, "SfChatBackground");
            SetDynamicResource(IncomingMessageBackgroundProperty, "SfChatIncomingMessageBackground");
            SetDynamicResource(IncomingMessageTextColorProperty, "SfChatIncomingMessageTextColor");
            SetDynamicResource(IncomingMessageFontFamilyProperty, "SfChatIncomingMessageFontFamily");
            SetDynamicResource(IncomingMessageFontSizeProperty, "SfChatIncomingMessageFontSize");
            SetDynamicResource(IncomingMessageFontAttributesProperty, "SfChatIncomingMessageFontAttributes");
            SetDynamicResource(IncomingMessageAuthorTextColorProperty, "SfChatIncomingMessageAuthorTextColor");
            SetDynamicResource(IncomingMessageAuthorFontFamilyProperty, "SfChatIncomingMessageAuthorFontFamily");
            SetDynamicResource(IncomingMessageAuthorFontSizeProperty, "SfChatIncomingMessageAuthorFontSize");
            SetDynamicResource(IncomingMessageAuthorFontAttributesProperty, "SfChatIncomingMessageAuthorFontAttributes");
            SetDynamicResource(IncomingMessageTimestampTextColorProperty, "SfChatIncomingMessageTimestampTextColor");
            SetDynamicResource(IncomingMessageTimestampFontFamilyProperty, "SfChatIncomingMessageTimestampFontFamily");
            SetDynamicResource(IncomingMessageTimestampFontSizeProperty, "SfChatIncomingMessageTimestampFontSize");
            SetDynamicResource(IncomingMessageTimestampFontAttributesProperty, "SfChatIncomingMessageTimestampFontAttributes");

            SetDynamicResource(OutgoingMessageBackgroundProperty, "SfChatOutgoingMessageBackground");
            SetDynamicResource(OutgoingMessageTextColorProperty, "SfChatOutgoingMessageTextColor");
            SetDynamicResource(OutgoingMessageFontFamilyProperty, "SfChatOutgoingMessageFontFamily");
            SetDynamicResource(OutgoingMessageFontSizeProperty, "SfChatOutgoingMessageFontSize");
            SetDynamicResource(OutgoingMessageFontAttributesProperty, "SfChatOutgoingMessageFontAttributes");
            SetDynamicResource(OutgoingMessageAuthorTextColorProperty, "SfChatOutgoingMessageAuthorTextColor");
            SetDynamicResource(OutgoingMessageAuthorFontFamilyProperty, "SfChatOutgoingMessageAuthorFontFamily");
            SetDynamicResource(OutgoingMessageAuthorFontSizeProperty, "SfChatOutgoingMessageAuthorFontSize");
            SetDynamicResource(OutgoingMessageAuthorFontAttributesProperty, "SfChatOutgoingMessageAuthorFontAttributes");
            SetDynamicResource(OutgoingMessageTimestampTextColorProperty, "SfChatOutgoingMessageTimestampTextColor");
            SetDynamicResource(OutgoingMessageTimestampFontFamilyProperty, "SfChatOutgoingMessageTimestampFontFamily");
            SetDynamicResource(OutgoingMessageTimestampFontSizeProperty, "SfChatOutgoingMessageTimestampFontSize");
            SetDynamicResource(OutgoingMessageTimestampFontAttributesProperty, "SfChatOutgoingMessageTimestampFontAttributes");

            SetDynamicResource(DatePickerIconColorProperty, "SfChatDatePickerIconColor");
            SetDynamicResource(DatePickerTextColorProperty, "SfChatDatePickerTextColor");
            SetDynamicResource(DatePickerStrokeProperty, "SfChatDatePickerStroke");
            SetDynamicResource(DatePickerBackgroundProperty, "SfChatDatePickerBackground");
            SetDynamicResource(TimePickerIconColorProperty, "SfChatTimePickerIconColor");
            SetDynamicResource(TimePickerTextColorProperty, "SfChatTimePickerTextColor");
            SetDynamicResource(TimePickerStrokeProperty, "SfChatTimePickerStroke");
            SetDynamicResource(TimePickerBackgroundProperty, "SfChatTimePickerBackground");

            SetDynamicResource(IncomingHyperlinkColorProperty, "SfChatIncomingHyperlinkColor");
            SetDynamicResource(HyperlinkMetaTitleTextColorProperty, "SfChatHyperlinkMetaTitleTextColor");
            SetDynamicResource(HyperlinkDescriptionTextColorProperty, "SfChatHyperlinkDescriptionTextColor");
            SetDynamicResource(HyperlinkDescriptionBackgroundProperty, "SfChatHyperlinkDescriptionBackground");

            SetDynamicResource(OutgoingHyperlinkColorProperty, "SfChatOutgoingHyperlinkColor");

            SetDynamicResource(IncomingImageStrokeProperty, "SfChatIncomingImageStroke");
            SetDynamicResource(OutgoingImageStrokeProperty, "SfChatOutgoingImageStroke");

            SetDynamicResource(CalendarBackgroundProperty, "SfChatCalendarBackground");
            SetDynamicResource(CalendarStrokeProperty, "SfChatCalendarStroke");

            SetDynamicResource(CardBackgroundProperty, "SfChatCardBackground");
            SetDynamicResource(CardStrokeProperty, "SfChatCardStroke");
            SetDynamicResource(CardTitleTextColorProperty, "SfChatCardTitleTextColor");
            SetDynamicResource(CardTitleFontFamilyProperty, "SfChatCardTitleFontFamily");
            SetDynamicResource(CardTitleFontSizeProperty, "SfChatCardTitleFontSize");
            SetDynamicResource(CardTitleFontAttributesProperty, "SfChatCardTitleFontAttributes");
            SetDynamicResource(CardSubtitleTextColorProperty, "SfChatCardSubtitleTextColor");
            SetDynamicResource(CardSubtitleFontFamilyProperty, "SfChatCardSubtitleFontFamily");
            SetDynamicResource(CardSubtitleFontSizeProperty, "SfChatCardSubtitleFontSize");
            SetDynamicResource(CardSubtitleFontAttributesProperty, "SfChatCardSubtitleFontAttributes");
            SetDynamicResource(CardDescriptionTextColorProperty, "SfChatCardDescriptionTextColor");
            SetDynamicResource(CardDescriptionFontFamilyProperty, "SfChatCardDescriptionFontFamily");
            SetDynamicResource(CardDescriptionFontSizeProperty, "SfChatCardDescriptionFontSize");
            SetDynamicResource(CardDescriptionFontAttributesProperty, "SfChatCardDescriptionFontAttributes");
            SetDynamicResource(CardButtonBackgroundProperty, "SfChatCardButtonBackground");
            SetDynamicResource(CardButtonStrokeProperty, "SfChatCardButtonStroke");
            SetDynamicResource(CardButtonTextColorProperty, "SfChatCardButtonTextColor");
            SetDynamicResource(CardButtonFontFamilyProperty, "SfChatCardButtonFontFamily");
            SetDynamicResource(CardButtonFontSizeProperty, "SfChatCardButtonFontSize");
            SetDynamicResource(CardButtonFontAttributesProperty, "SfChatCardButtonFontAttributes");

            SetDynamicResource(MessageInputViewBackgroundProperty, "SfChatMessageInputViewBackground");
            SetDynamicResource(EditorPlaceholderTextColorProperty, "SfChatEditorPlaceholderTextColor");
            SetDynamicResource(EditorTextColorProperty, "SfChatEditorTextColor");
            SetDynamicResource(EditorBackgroundProperty, "SfChatEditorBackground");
            SetDynamicResource(FocusedEditorStrokeProperty, "SfChatFocusedEditorStroke");
            SetDynamicResource(EditorStrokeProperty, "SfChatEditorStroke");
            SetDynamicResource(EditorFontFamilyProperty, "SfChatEditorFontFamily");
            SetDynamicResource(EditorFontSizeProperty, "SfChatEditorFontSize");
            SetDynamicResource(EditorFontAttributesProperty, "SfChatEditorFontAttributes");
            SetDynamicResource(SendButtonColorProperty, "SfChatSendButtonColor");
            SetDynamicResource(DisabledSendButtonColorProperty, "SfChatSendButtonDisabledColor");
            SetDynamicResource(SendButtonBackgroundProperty, "SfChatSendButtonBackground");
            SetDynamicResource(DisabledSendButtonBackgroundProperty, "SfChatDisabledSendButtonBackground");
            SetDynamicResource(HoveredSendButtonBackgroundProperty, "SfChatHoveredSendButtonBackground");
            SetDynamicResource(PressedSendButtonBackgroundProperty, "SfChatPressedSendButtonBackground");
            SetDynamicResource(AttachmentButtonColorProperty, "SfChatAttachmentButtonColor");
            SetDynamicResource(HoveredAttachmentButtonColorProperty, "SfChatHoveredAttachmentButtonColor");
            SetDynamicResource(AttachmentBackgroundProperty, "SfChatAttachmentBackground");
            SetDynamicResource(HoveredAttachmentBackgroundProperty, "SfChatHoveredAttachmentBackground");
            SetDynamicResource(PressedAttachmentBackgroundProperty, "SfChatPressedAttachmentBackground");
            SetDynamicResource(TimeBreakViewTextColorProperty, "SfChatTimeBreakViewTextColor");
            SetDynamicResource(TimeBreakViewBackgroundProperty, "SfChatTimeBreakViewBackground");
            SetDynamicResource(TimeBreakViewStrokeProperty, "SfChatTimeBreakViewStroke");
            SetDynamicResource(TimeBreakViewFontFamilyProperty, "SfChatTimeBreakViewFontFamily");
            SetDynamicResource(TimeBreakViewFontSizeProperty, "SfChatTimeBreakViewFontSize");
            SetDynamicResource(TimeBreakViewFontAttributesProperty, "SfChatTimeBreakViewFontAttributes");
            SetDynamicResource(TypingIndicatorTextColorProperty, "SfChatTypingIndicatorTextColor");
            SetDynamicResource(TypingIndicatorBackgroundProperty, "SfChatTypingIndicatorBackground");
            SetDynamicResource(TypingIndicatorFontFamilyProperty, "SfChatTypingIndicatorFontFamily");
            SetDynamicResource(TypingIndicatorFontSizeProperty, "SfChatTypingIndicatorFontSize");
            SetDynamicResource(TypingIndicatorFontAttributesProperty, "SfChatTypingIndicatorFontAttributes");

            SetDynamicResource(SuggestionListItemTextColorProperty, "SfChatSuggestionListItemTextColor");
            SetDynamicResource(SuggestionListItemBackgroundProperty, "SfChatSuggestionListItemBackground");
            SetDynamicResource(SuggestionListItemStrokeProperty, "SfChatSuggestionListItemStroke");
            SetDynamicResource(SuggestionListItemFontFamilyProperty, "SfChatSuggestionListItemFontFamily");
            SetDynamicResource(SuggestionListItemFontSizeProperty, "SfChatSuggestionListItemFontSize");
            SetDynamicResource(SuggestionListItemFontAttributesProperty, "SfChatSuggestionListItemFontAttributes");
            SetDynamicResource(SuggestionListBackgroundProperty, "SfChatSuggestionListBackground");

            SetDynamicResource(LoadMoreIndicatorColorProperty, "SfChatLoadMoreIndicatorColor");
            SetDynamicResource(LoadMoreTextColorProperty, "SfChatLoadMoreTextColor");
            SetDynamicResource(LoadMoreBackgroundProperty, "SfChatLoadMoreBackground");
            SetDynamicResource(LoadMoreStrokeProperty, "SfChatLoadMoreStroke");

            SetDynamicResource(DateTimeInputMessageIconColorProperty, "SfChatDateTimeInputMessageIconColor");
            SetDynamicResource(DateTimeInputMessageIconBackgroundProperty, "SfChatDateTimeInputMessageIconBackground");
        }
        #endregion
    }
}
