/*
 * Builds in code the visual tree for one subscription card: a rounded border around a stack
 * holding a header with the bound title and a white list whose rows come from the bound items.
 * Each row is built by a sub-item template that receives this template's root, and colors, fonts
 * and styles are read from the application resources while the tree is built.
 */
namespace Welrito.Mobile.Views.Subscription;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Welrito.Mobile.Model;

public partial class SeeAllSubscriptionPage : Welrito.Mobile.Views.Base.PrismPageBase {
    private sealed partial class SubscriptionCardTemplate {
        internal object LoadDataTemplate() {
            var cardBorder = new Border {
                Padding = new Thickness(0),
                BackgroundColor = (Color)FindResource("Neutral20Color"),
                Stroke = (Color)FindResource("Neutral20Color"),
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
            };

            var cardLayout = new StackLayout {
                Padding = new Thickness(0),
                Spacing = 0
            };

            var headerView = new ContentView {
                Padding = new Thickness(16),
                BackgroundColor = (Color)FindResource("Neutral03Color")
            };

            var titleLabel = new Label {
                FontFamily = (string)FindResource("Lato-Black"),
                Style = (Style)FindResource("FontStyleH2")
            };
            // OneTime bindings read Title and Items once, when the binding context is set, so
            // later changes to the model do not reach the card.
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(SubscriptionCardModel.Title), BindingMode.OneTime));
            headerView.Content = titleLabel;
            cardLayout.Children.Add(headerView);

            var itemsList = new StackLayout {
                Padding = new Thickness(16),
                BackgroundColor = Colors.White
            };
            itemsList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(SubscriptionCardModel.Items), BindingMode.OneTime));
            itemsList.Spacing = 16;

            var subItemTemplate = new SubscriptionSubItemTemplate();
            // Passes root on before the DataTemplate is created, so every row built by the nested
            // template sees the same value.
            subItemTemplate.root = root;
            // The DataTemplate calls LoadDataTemplate once per item, giving each row its own
            // controls.
            BindableLayout.SetItemTemplate(itemsList, new DataTemplate(subItemTemplate.LoadDataTemplate));
            cardLayout.Children.Add(itemsList);

            cardBorder.Content = cardLayout;
            return cardBorder;
        }

        private static object FindResource(string key) {
            object value = null;
            // When there is no current application or the key is missing, value stays null, and
            // the casts at the callers pass that null on to the property.
            Application.Current?.Resources.TryGetValue(key, out value);
            return value;
        }
    }
}
