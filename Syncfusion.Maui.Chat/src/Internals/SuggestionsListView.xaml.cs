/*
 * Builds the tappable view for each suggestion item in a chat and handles taps on it. Each item is
 * a rounded border around a two-column grid with an avatar image and a text label, styled through
 * bindings to the chat's style object. A tap raises the chat's suggestion-selected event. It
 * counts as an outline suggestion when the chat-level Suggestions has items, and otherwise as an
 * inline suggestion of the message this view is bound to. After an accepted inline selection, an
 * empty message marked HideAfterSelection is removed and its list row is refreshed.
 */
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Chat.Helpers;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Represents a ScrollView for suggestion items with a customizable item view.
    /// </summary>
    public partial class SuggestionsListView : ScrollView
    {
        /// <summary>
        /// Wired to every item border in CreateSuggestionItemView, so the sender's BindingContext
        /// is the tapped suggestion item.
        /// </summary>
        private void OnSuggestionViewItemTapped(object sender, TappedEventArgs e)
        {
            var sfChat = this.BindingContext as SfChat;

            // Chat-level suggestions are checked first; the inline path runs only when this view
            // is not bound to an SfChat with at least one suggestion item.
            if (sfChat is not null && sfChat.Suggestions is not null && sfChat.Suggestions.Items.Count > 0)
            {
                // The event's return value decides the outcome: only when it returns true is the
                // chat's Suggestions cleared.
                if (sfChat.RaiseSuggestionItemSelected(SuggestionType.Outline, (sender as SfBorder)?.BindingContext, null))
                {
                    sfChat.Suggestions = null;
                }
            }
            else if (chat.RaiseSuggestionItemSelected(SuggestionType.Inline, (sender as SfBorder)?.BindingContext, this.BindingContext as MessageBase))
            {
                var message = this.BindingContext as ITextMessage;
                // A message is removed only when it both asks to hide after selection and would
                // show no other content, as judged by IsMessageEmpty.
                if (message != null && message.HideAfterSelection && IsMessageEmpty(this.BindingContext))
                {
                    chat.Messages.Remove(message);
                }

                // The row index is looked up after any removal, and RefreshItem with the same
                // start and end index re-renders just that one row.
                int index = chat.ChatListView.DataSource.DisplayItems.IndexOf(message as object);
                chat.ChatListView.RefreshItem(index, index, true);

                message = null;
            }
        }

        private object CreateSuggestionItemView()
        {
            this.suggestionItemBorder = new SfBorder() { StrokeShape = new RoundRectangle() { CornerRadius = 49 } };
            // Column 0 is sized to the avatar and column 1 takes the remaining width for the
            // label.
            this.suggestionItemView = new SfGrid() { HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(16, 6, 16, 6) };
            this.suggestionItemView.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition() { Width = GridLength.Auto },
                new ColumnDefinition() { Width = GridLength.Star },
            };

            this.image = new SfAvatarView() { Margin = new Thickness(0, 0, 8, 0) };
            // Image and Text bind to the suggestion item itself, while the style bindings below
            // use chat.ChatStyle as their source.
            this.image.SetBinding(SfAvatarView.ImageSourceProperty, new Binding("Image"));
            this.image.ContentType = ContentType.Custom;
            this.image.WidthRequest = 24;
            this.image.HeightRequest = 24;
            this.image.StrokeThickness = 0;
            this.image.Stroke = Colors.Transparent;
            this.image.Background = Colors.Transparent;

            var label = new SfLabel();
            label.CharacterSpacing = 0.1;
            label.SetBinding(Label.TextProperty, new Binding("Text"));
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.Center;

            this.suggestionItemBorder.SetBinding(Border.StrokeProperty, new Binding("SuggestionListItemStroke", source: chat.ChatStyle));
            // The path "." passes the whole suggestion item to the converter, which decides
            // whether the avatar is shown.
            this.image.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new SuggestionItemImageVisibilityConverter()));
            label.SetBinding(Label.TextColorProperty, new Binding("SuggestionListItemTextColor", source: chat.ChatStyle));
            label.SetBinding(Label.FontAttributesProperty, new Binding("SuggestionListItemFontAttributes", source: chat.ChatStyle));
            label.SetBinding(Label.FontSizeProperty, new Binding("SuggestionListItemFontSize", source: chat.ChatStyle));
            label.SetBinding(Label.FontFamilyProperty, new Binding("SuggestionListItemFontFamily", source: chat.ChatStyle));
            this.suggestionItemBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("SuggestionListItemBackground", source: chat.ChatStyle));

            this.suggestionItemView.Children.Add(this.image);
            this.suggestionItemView.Children.Add(label);
            Grid.SetColumn(this.image, 0);
            Grid.SetColumn(label, 1);
            this.suggestionItemBorder.Content = this.suggestionItemView;

            // The recognizer sits on the border, so a tap anywhere on the rounded item counts, not
            // only on the label.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += this.OnSuggestionViewItemTapped;
            this.suggestionItemBorder.GestureRecognizers.Add(tapGestureRecognizer);
            return this.suggestionItemBorder;
        }

        /// <summary>
        /// Returns true only for message types whose text and main content are both absent; for
        /// example, an ImageMessage with a null Source and empty Text is empty.
        /// </summary>
        private bool IsMessageEmpty(object message)
        {
            switch (message)
            {
                case CardMessage cardMessage:
                    return string.IsNullOrEmpty(cardMessage.Text) && (cardMessage.Cards == null || cardMessage.Cards.Count == 0);
                case ImageMessage imageMessage:
                    return imageMessage.Source == null && string.IsNullOrEmpty(imageMessage.Text);
                case HyperlinkMessage hyperlinkMessage:
                    return hyperlinkMessage.Url == null && string.IsNullOrEmpty(hyperlinkMessage.Text);
                // Picker and calendar messages are never treated as empty, whatever their content.
                case DatePickerMessage:
                case TimePickerMessage:
                case CalendarMessage:
                    return false;
                // Cases match in order, so the more specific message types above are tested before
                // this TextMessage case.
                case TextMessage textMessage:
                    return string.IsNullOrEmpty(textMessage.Text);
                default:
                    return false;
            }
        }
    }
}
