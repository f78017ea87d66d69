/*
 * Gives a rounded bordered view a bindable tap command by handing the command and the current
 * binding context to a gesture recognizer added in the constructor. Setting ItemTappedCommand
 * reaches the recognizer through the property-changed callback, and every binding-context change
 * refreshes its parameter.
 */
using Welrito.Mobile.Effects;
using Welrito.Mobile.Resources;

using System.Windows.Input;

using Microsoft.Maui.Controls.Shapes;

namespace Welrito.Mobile.Views.Helper;

public abstract partial class BorderAnimatableViewBase : Border
{
    public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(
        nameof(ItemTappedCommand),
        typeof(ICommand),
        typeof(BorderAnimatableViewBase),
        null,
        BindingMode.OneWay,
        propertyChanged: ItemTappedCommandPropertyChanged);

    public ICommand ItemTappedCommand
    {
        get => (ICommand)GetValue(ItemTappedCommandProperty);
        set => SetValue(ItemTappedCommandProperty, value);
    }

    protected BorderAnimatableViewBase()
    {
        // The recognizer is created before either callback can fire, since both write to it
        // without a null check.
        _itemTappedCommand = new CustomGestureRecognizer();
        GestureRecognizers.Add(_itemTappedCommand);



        Stroke = ColorLoader.ColorLightGray.FormsColor;
        StrokeShape = new RoundRectangle() { CornerRadius = 15 };
        BackgroundColor = ColorLoader.ColorWhisper.FormsColor;

        BindingContextChanged += OnBindingContextChanged;

    }

    private void OnBindingContextChanged(
        object? sender,
        EventArgs args)
    {
        _itemTappedCommand.CommandParameter = BindingContext;
    }

    private static void ItemTappedCommandPropertyChanged(
        BindableObject bindable,
        object oldvalue,
        object newvalue)
    {
        var border = (BorderAnimatableViewBase)bindable;
        // A new value that is not an ICommand, including null, leaves the recognizer with no
        // command.
        border._itemTappedCommand.Command = newvalue as ICommand;
    }
}
