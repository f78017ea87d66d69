/*
 * Builds in code a two-column grid with a 20-unit radio-style indicator on the left and a
 * ContentPresenter on the right, and attaches a "CheckedStates" visual state group to it. The
 * group's Checked and Unchecked states switch the indicator between an empty ring and a purple
 * ring with a dot by setting the opacity of three overlapping ellipses. The setters reach those
 * ellipses through a name scope registered on the root grid. Colors are looked up by key in the
 * page's resources first and then in the application's.
 */
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;

namespace Welrito.Mobile.Views.Contacts
{
    public partial class ContactFormPage : PrismPageBase
    {
        private Grid LoadDataTemplate()
        {
            // Plain ring for the unchecked look; only the Unchecked state gives it opacity 1.
            var uncheck = new Ellipse
            {
                StyleId = "Uncheck",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Fill = new SolidColorBrush(GetResourceColor("ColorWhisper")),
                Stroke = new SolidColorBrush(GetResourceColor("ColorLightGray"))
            };

            // Same size and position as the plain ring, so switching state swaps one ring for the
            // other in place instead of drawing both side by side.
            var checkBorder = new Ellipse
            {
                StyleId = "CheckBorder",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Fill = new SolidColorBrush(GetResourceColor("ColorWhisper")),
                Stroke = new SolidColorBrush(GetResourceColor("ColorPurple"))
            };

            // A 12-unit dot centered in the 20-unit ring leaves a 4-unit gap on each side.
            var check = new Ellipse
            {
                StyleId = "Check",
                WidthRequest = 12,
                HeightRequest = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Fill = new SolidColorBrush(GetResourceColor("ColorPurple"))
            };

            // All three ellipses share this grid's single cell and overlap. No opacity is set on
            // them here, so until a state is applied all three show at full opacity.
            var indicator = new Grid
            {
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            // Later children draw on top, so this order puts the dot above both rings.
            indicator.Children.Add(uncheck);
            indicator.Children.Add(checkBorder);
            indicator.Children.Add(check);

            var contentPresenter = new ContentPresenter();
            // The star-width column takes the space left after the fixed 20-unit indicator column
            // and the 10-unit spacing. The indicator itself stays in the default column 0.
            Grid.SetColumn(contentPresenter, 1);

            var root = new Grid
            {
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 20 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Padding = new Thickness(0, 5)
            };

            // The setters below find their targets by TargetName through this scope. An
            // unregistered name would leave its setter without a target.
            var nameScope = new NameScope();
            NameScope.SetNameScope(root, nameScope);
            ((INameScope)nameScope).RegisterName("Uncheck", uncheck);
            ((INameScope)nameScope).RegisterName("CheckBorder", checkBorder);
            ((INameScope)nameScope).RegisterName("Check", check);

            var checkedState = new VisualState { Name = "Checked" };
            checkedState.Setters.Add(new Setter { TargetName = "CheckBorder", Property = VisualElement.OpacityProperty, Value = 1d });
            checkedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 1d });
            checkedState.Setters.Add(new Setter { TargetName = "Uncheck", Property = VisualElement.OpacityProperty, Value = 0d });

            var uncheckedState = new VisualState { Name = "Unchecked" };
            uncheckedState.Setters.Add(new Setter { TargetName = "CheckBorder", Property = VisualElement.OpacityProperty, Value = 0d });
            uncheckedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 0d });
            uncheckedState.Setters.Add(new Setter { TargetName = "Uncheck", Property = VisualElement.OpacityProperty, Value = 1d });

            var checkedStates = new VisualStateGroup { Name = "CheckedStates" };
            checkedStates.States.Add(checkedState);
            checkedStates.States.Add(uncheckedState);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(checkedStates);
            // Applying "Checked" or "Unchecked" to root runs the matching setters on the named
            // ellipses.
            root.SetValue(VisualStateManager.VisualStateGroupsProperty, visualStateGroups);

            root.Children.Add(indicator);
            root.Children.Add(contentPresenter);
            return root;
        }

        /// <summary>
        /// Returns the page's own resource when the key exists there, otherwise the
        /// application-level value. The casts throw if the stored value is not a Color.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color)value;
            }

            return (Color)Application.Current.Resources[key];
        }
    }
}
