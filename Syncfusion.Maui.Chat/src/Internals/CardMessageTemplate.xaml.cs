/*
 * Builds the view for an incoming card message. SetStyle styles the message bubble and then calls
 * DefineCardTemplate, which gives cardStackView an item template that builds one bordered card per
 * item: an image, a title, a subtitle, a description and a stack of buttons. Colors, fonts and
 * strokes are bound to Chat.ChatStyle, while the content is bound to each card item. A tap on a
 * card, or on one of its buttons, walks up the visual tree to find the message, the card, the
 * button and the enclosing grid, then passes them to Chat.RaiseCardTapped. The tap handlers depend
 * on the nesting that DefineCardTemplate builds.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Chat.Helpers;

namespace Syncfusion.Maui.Chat.Internals
{
    /// <summary>
    /// Specifies a class to Represents a card message template for incoming messages in a chat interface.
    /// </summary>
    public partial class CardMessageTemplate : BaseMessageTemplate
    {
        ///<inheritdoc/>
        public CardMessageTemplate() 
        {
            InitializeComponent();
            // Screen readers announce the whole card container as a single "Cards" element.
            SemanticProperties.SetDescription(cardMessageContainer, "Cards");
        }       

        /// <inheritdoc/>
        protected override void SetStyle()
        {
            // The base styling runs first, so the card-specific settings below override anything
            // it set on the same elements.
            base.SetStyle();
            actualMessageBorder.IsVisible = true;
            // The corner radius comes from the chat helper for the "Incoming" direction, with 8
            // passed as the value to use.
            textMessageBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = SfChatHelpers.GetBorderShape(this.Chat, "Incoming", 8) };

            // The bubble background is bound to ChatStyle.IncomingMessageBackground only when the
            // helper reports that this template type should not take its background from
            // resources.
            if (!SfChatHelpers.ShouldApplyBackgroundFromResources(this.GetType().ToString()))
                textMessageBorder.SetBinding(VisualElement.BackgroundProperty, new Microsoft.Maui.Controls.Binding("IncomingMessageBackground", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));

            this.IncomingMessageTextView.SetStyle(this.Chat);
            // The right margin scales with the list width, which keeps a gap on the bubble's
            // trailing side. For example, a list 400 wide gives (400 + 48) * 0.2 = 89.6.
            textMessageBorder.Margin = new Microsoft.Maui.Thickness(0, 0, ((this.Chat.ChatListView.Width + 48) * 0.2), 0);
            // The existing column definitions are replaced with an Auto column followed by a Star
            // column, so the first column sizes to its content and the second takes the rest.
            mainGrid.ColumnDefinitions.Clear();
            mainGrid.ColumnDefinitions = new Microsoft.Maui.Controls.ColumnDefinitionCollection()
            {
                new Microsoft.Maui.Controls.ColumnDefinition() { Width = Microsoft.Maui.GridLength.Auto },
                new Microsoft.Maui.Controls.ColumnDefinition() { Width = Microsoft.Maui.GridLength.Star }
            };
            // The card template is built here, not in the constructor, because its bindings read
            // this.Chat.ChatStyle.
            DefineCardTemplate();
            // The binding source is the BindingContext at the moment SetStyle runs, not later
            // contexts. The inverse converter hides the cards when
            // IsMessageContentHiddenAfterSelection is true.
            cardMessageContainer.SetBinding(VisualElement.IsVisibleProperty, new Microsoft.Maui.Controls.Binding("IsMessageContentHiddenAfterSelection", Microsoft.Maui.Controls.BindingMode.Default, new InverseBoolConverter(), null, null, BindingContext));
        }

        void DefineCardTemplate()
        {
            // The factory runs once for each item in cardStackView. Bindings without an explicit
            // source (Image, Title, Subtitle, Description) resolve against that card item, and
            // style bindings point at Chat.ChatStyle.
            var carTemplate = new Microsoft.Maui.Controls.DataTemplate(() =>
            {
                // The 24-unit bottom padding leaves space below the button stack inside the card's
                // stroke.
                SfBorder border = new SfBorder
                {
                    StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 12 },
                    StrokeThickness = 1,
                    Padding = new Microsoft.Maui.Thickness(8, 8, 8, 24),
                };
                border.SetBinding(Microsoft.Maui.Controls.Border.StrokeProperty, new Microsoft.Maui.Controls.Binding("CardStroke", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                border.SetBinding(VisualElement.BackgroundProperty, new Microsoft.Maui.Controls.Binding("CardBackground", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                SfBorder imageContainer = new SfBorder
                {
                    StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 8 },
                    Stroke = Microsoft.Maui.Graphics.Colors.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                };
                // The image is 284 wide, matching the card grid's WidthRequest, so the image fills
                // the card width. AspectFill crops it to the 148 height instead of letterboxing
                // it.
                SfImage imageView = new SfImage { 
                    HeightRequest = 148, 
                    WidthRequest = 284,
                    Aspect = Microsoft.Maui.Aspect.AspectFill,
                };
                imageContainer.Content = imageView;
                imageView.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, new Microsoft.Maui.Controls.Binding("Image"));
                // Visibility is driven by the converter's result for the Image value, so the image
                // row can collapse for some values.
                imageView.SetBinding(VisualElement.IsVisibleProperty, new Microsoft.Maui.Controls.Binding("Image", Microsoft.Maui.Controls.BindingMode.Default, new CardImageVisibilityConverter()));
                SfLabel titleLabel = new SfLabel
                {
                    CharacterSpacing = 0.1,
                    LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap,
                    Margin = new Microsoft.Maui.Thickness(4, 16, 0, 0),   
                    LineHeight = (DeviceInfo.Platform == DevicePlatform.WinUI) ? 1.6 : 1.2,
                };
                titleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardTitleTextColor", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardTitleFontSize", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardTitleFontFamily", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardTitleFontAttributes", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                titleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Title"));
                SfLabel subTitleLabel = new SfLabel
                {
                    CharacterSpacing = 0.25,
                    LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap,
                    Margin =new Microsoft.Maui.Thickness(4, 6, 0, 0),
                    LineHeight = (DeviceInfo.Platform == DevicePlatform.WinUI) ? 1.6 : 1.2,
                };
                subTitleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty,new Microsoft.Maui.Controls.Binding("CardSubtitleTextColor", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                subTitleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleFontSize", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                subTitleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleFontFamily", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                subTitleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardSubtitleFontAttributes", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                subTitleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Subtitle"));
                // The subtitle's visibility comes from the converter applied to the Subtitle
                // value, so the row can disappear while the title and description stay.
                subTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Microsoft.Maui.Controls.Binding("Subtitle", Microsoft.Maui.Controls.BindingMode.Default, new CardSubTitleVisibilityConverter()));
                SfLabel descriptionLabel = new SfLabel 
                {
                    CharacterSpacing = 0.25,
                    LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap,
                    Margin =new Microsoft.Maui.Thickness(4, 8, 0, 0),
                    LineHeight = (DeviceInfo.Platform == DevicePlatform.WinUI) ? 1.6 : 1.2,
                };
                descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionTextColor", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionFontSize", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionFontFamily", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardDescriptionFontAttributes", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                descriptionLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Description"));
                // A nested template builds each button for the CardButtonStack, with the button
                // item as its binding context. That is why "Title" below binds to the button's
                // title, not the card's.
                var cardButtonTemplate = new Microsoft.Maui.Controls.DataTemplate(() =>
                {
                    // CardButtonView is the root of each button, so it is the sender that
                    // OnCardbuttonClicked receives and uses as the start of its parent walk.
                    CardButtonView buttonLayout = new CardButtonView { Padding = 0 };
                    SfBorder borderView = new SfBorder
                    {
                        StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 20 },
                        WidthRequest = 240,
                        HeightRequest = 40,
                        StrokeThickness = 1,
                    };
                    borderView.SetBinding(VisualElement.BackgroundProperty, new Microsoft.Maui.Controls.Binding("CardButtonBackground", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                    borderView.SetBinding(Microsoft.Maui.Controls.Border.StrokeProperty, new Microsoft.Maui.Controls.Binding("CardButtonStroke", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));

                    SfLabel titleLabel = new SfLabel
                    {
                        VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                        HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                        CharacterSpacing = 0.1,
                        LineHeight = (DeviceInfo.Platform == DevicePlatform.WinUI) ? 1.6 : 1.2,
                    };
                    titleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, new Microsoft.Maui.Controls.Binding("CardButtonTextColor", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                    titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontSizeProperty, new Microsoft.Maui.Controls.Binding("CardButtonFontSize", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                    titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontFamilyProperty, new Microsoft.Maui.Controls.Binding("CardButtonFontFamily", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                    titleLabel.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, new Microsoft.Maui.Controls.Binding("CardButtonFontAttributes", Microsoft.Maui.Controls.BindingMode.Default, null, null, null, this.Chat.ChatStyle));
                    titleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Microsoft.Maui.Controls.Binding("Title"));
                    borderView.Content = titleLabel;
                    buttonLayout.Content = borderView;

                    Microsoft.Maui.Controls.TapGestureRecognizer cardButtonTapGesture = new Microsoft.Maui.Controls.TapGestureRecognizer();
                    // Every generated button gets its own tap recognizer that routes to
                    // OnCardbuttonClicked.
                    cardButtonTapGesture.Tapped += OnCardbuttonClicked;
                    buttonLayout.GestureRecognizers.Add(cardButtonTapGesture);
                    return buttonLayout;
                });

                // Margin keeps 16 units between the description and the first button.
                CardButtonStack cardButtonStackLayout = new CardButtonStack { Margin = new Microsoft.Maui.Thickness(0, 16, 0, 0) };
                Microsoft.Maui.Controls.BindableLayout.SetItemTemplate(cardButtonStackLayout, cardButtonTemplate);

                // There are five rows, one for each child, in order. Only the description row is
                // Star, so it takes any extra height, and the other rows size to their content.
                SfGrid cardLayout = new SfGrid {WidthRequest = 284,
                    RowDefinitions = new Microsoft.Maui.Controls.RowDefinitionCollection
                    {
                        new Microsoft.Maui.Controls.RowDefinition { Height = Microsoft.Maui.GridLength.Auto },
                        new Microsoft.Maui.Controls.RowDefinition { Height = Microsoft.Maui.GridLength.Auto },
                        new Microsoft.Maui.Controls.RowDefinition { Height = Microsoft.Maui.GridLength.Auto },
                        new Microsoft.Maui.Controls.RowDefinition { Height = Microsoft.Maui.GridLength.Star },
                        new Microsoft.Maui.Controls.RowDefinition { Height = Microsoft.Maui.GridLength.Auto },
                    }};
                cardLayout.Children.Add(imageContainer);
                cardLayout.Children.Add(titleLabel);
                cardLayout.Children.Add(subTitleLabel);
                cardLayout.Children.Add(descriptionLabel);
                cardLayout.Children.Add(cardButtonStackLayout);
                // The rows are assigned after the children are added. Each child's index matches
                // the row order declared above.
                cardLayout.SetRow(imageContainer, 0);
                cardLayout.SetRow(titleLabel, 1);
                cardLayout.SetRow(subTitleLabel, 2);
                cardLayout.SetRow(descriptionLabel, 3);
                cardLayout.SetRow(cardButtonStackLayout, 4);
                border.Content = cardLayout;
                Microsoft.Maui.Controls.TapGestureRecognizer cardTapGesture = new Microsoft.Maui.Controls.TapGestureRecognizer();
                // A tap anywhere on the card border raises CardTapped. That handler reports the
                // card with no button.
                cardTapGesture.Tapped += CardTapped;
                border.GestureRecognizers.Add(cardTapGesture);
                return border;

            });
            // This template is applied to each item of cardStackView, one card view per item.
            Microsoft.Maui.Controls.BindableLayout.SetItemTemplate(cardStackView, carTemplate);
        }

        /// <summary>
        /// Given the nesting built in DefineCardTemplate, the parents above the button view are the
        /// CardButtonStack, then the card grid, then the card border, then cardStackView. The next
        /// levels come from the surrounding layout, so changing any of this nesting means changing
        /// the Parent counts here.
        /// </summary>
        void OnCardbuttonClicked(object sender, EventArgs e)
        {
            // The message is read from the BindingContext five levels above the button view.
            ICardMessage message = ((sender as CardButtonView)?.Parent.Parent.Parent.Parent.Parent.BindingContext as ICardMessage);
            // The enclosing grid is six levels up.
            SfGrid container = (SfGrid)((sender as CardButtonView)?.Parent.Parent.Parent.Parent.Parent?.Parent as SfGrid);
            // Parent.Parent is the card grid, which inherits its card item as BindingContext from
            // the border. The button view's own BindingContext is the CardButton that was tapped.
            this.Chat.RaiseCardTapped(message, (((sender as CardButtonView)?.Parent.Parent)?.BindingContext) as Card, (sender as CardButtonView)?.BindingContext as CardButton, container);
            message = null;
            container = null;
        }

        void CardTapped(object sender, Microsoft.Maui.Controls.TappedEventArgs e)
        {
            // The sender is the card border that the recognizer was attached to in
            // DefineCardTemplate.
            var card = sender as SfBorder;
            // The border's parent is the layout hosting the cards. The message is read from its
            // BindingContext.
            ICardMessage message = card.Parent.BindingContext as ICardMessage;
            // The container is the SfGrid three levels above the card border, following the same
            // tree walk as in the button handler.
            SfGrid container = (SfGrid)(card.Parent.Parent.Parent as SfGrid);
            // Null is passed for the button, which is how card taps are told apart from button
            // taps in RaiseCardTapped's arguments.
            this.Chat.RaiseCardTapped(message, card.BindingContext as Card, null, container);
            message = null;
            container = null;

        }
    }    
}
