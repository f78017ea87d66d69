/*
 * Builds, in code, the item template for a row of score choices in a feedback popup, and unlocks
 * screen orientation when the back button is pressed. Each item is a 40x40 rounded border holding
 * a label, recolored by data triggers on the item's IsSelected. A tap runs the SelectItemCommand
 * of the nearest FeedbackPopupPageViewModel ancestor context. Colors and styles come from
 * FindResource.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Welrito.Mobile.Effects;
using Welrito.Mobile.ViewModels.Feedback;


namespace Welrito.Mobile.Views.Feedback;
  
public partial class FeedbackPopupPage : FeedbackPopupPageBase
{
    protected override bool OnBackButtonPressed()
    {
        // The unlock runs before the base handler, whatever that handler returns.
        _deviceOrientationService.UnlockOrientation();

        return base.OnBackButtonPressed();
    }

    /// <summary>
    /// Each read of this property creates a new template, and its factory runs once per item, so no
    /// views are shared between items.
    /// </summary>
    private DataTemplate ScoreItemTemplate => new DataTemplate(() =>
    {
        var scoreLabel = new Label
        {
            FontSize = 16,
            HorizontalTextAlignment = TextAlignment.Center,
            Style = FindResource("FontStyleH2") as Style,
            VerticalTextAlignment = TextAlignment.Center
        };
        // OneTime bindings read Value and Column once; later changes to them on the same item are
        // not shown.
        scoreLabel.SetBinding(Label.TextProperty, new Binding("Value", BindingMode.OneTime));
        // The true and false triggers each apply their color while IsSelected equals the trigger's
        // value.
        scoreLabel.Triggers.Add(CreateSelectionTrigger(typeof(Label), true, Label.TextColorProperty, FindResource("ColorPurple")));
        scoreLabel.Triggers.Add(CreateSelectionTrigger(typeof(Label), false, Label.TextColorProperty, FindResource("ColorMartinique")));

        var scoreBorder = new Border
        {
            BackgroundColor = Colors.White,
            HeightRequest = 40,
            Stroke = FindResource("ColorGrayishPurple") as Brush,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) },
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 40,
            Content = scoreLabel
        };
        // The item places itself in a Grid column, which only takes effect when its parent is a
        // Grid.
        scoreBorder.SetBinding(Grid.ColumnProperty, new Binding("Column", BindingMode.OneTime));
        scoreBorder.Triggers.Add(CreateSelectionTrigger(typeof(Border), true, VisualElement.BackgroundColorProperty, FindResource("ColorLightGrayBackground")));
        scoreBorder.Triggers.Add(CreateSelectionTrigger(typeof(Border), false, VisualElement.BackgroundColorProperty, Colors.White));

        var selectGesture = new CustomGestureRecognizer();
        // The item's own binding context is the score item, so the command is looked up on the
        // ancestor view model.
        selectGesture.SetBinding(CustomGestureRecognizer.CommandProperty, new Binding(
            "SelectItemCommand",
            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FeedbackPopupPageViewModel))));
        // The path "." passes the whole score item as the command parameter.
        selectGesture.SetBinding(CustomGestureRecognizer.CommandParameterProperty, new Binding("."));
        scoreBorder.GestureRecognizers.Add(selectGesture);

        return scoreBorder;
    });

    private static DataTrigger CreateSelectionTrigger(Type targetType, bool isSelected, BindableProperty property, object value)
    {
        var trigger = new DataTrigger(targetType)
        {
            Binding = new Binding("IsSelected"),
            Value = isSelected
        };
        trigger.Setters.Add(new Setter { Property = property, Value = value });
        return trigger;
    }

    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
        {
            return value;
        }

        object appValue = null;
        // Page resources win over application resources for the same key. A missing key or no
        // current Application gives null, and the `as Style` and `as Brush` casts then yield null
        // too.
        return Application.Current?.Resources.TryGetValue(key, out appValue) == true ? appValue : null;
    }
}
