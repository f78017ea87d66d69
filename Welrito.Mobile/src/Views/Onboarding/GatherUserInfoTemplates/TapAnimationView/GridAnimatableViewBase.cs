/*
 * Base grid for tappable views: the constructor attaches one gesture recognizer, ItemTappedCommand
 * is forwarded to it, and each binding-context change sets its parameter to a tuple of the bound
 * item and this view. A command handler can then read the item and await the subclass's
 * AnimateTapAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.Effects;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    public abstract class GridAnimatableViewBase : Grid, ITapAnimateAble
    {
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(
            nameof(ItemTappedCommand),
            typeof(ICommand),
            typeof(GridAnimatableViewBase),
            null,
            BindingMode.OneWay,
            propertyChanged: ItemTappedCommandPropertyChanged);

        private readonly CustomGestureRecognizer _itemTappedCommand;

        public abstract Task<bool> AnimateTapAsync();

        private static void ItemTappedCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var control = (GridAnimatableViewBase) bindable;
            // A value that is not an ICommand becomes null through the as cast.
            control._itemTappedCommand.Command = newvalue as ICommand;
        }

        public ICommand ItemTappedCommand
        {
            get => (ICommand) GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        protected GridAnimatableViewBase()
        {
            _itemTappedCommand = new CustomGestureRecognizer();
            GestureRecognizers.Add(_itemTappedCommand);
            // Refreshed on every context change so the tuple carries the current item, not the one
            // bound at construction.
            BindingContextChanged += (sender, args) => _itemTappedCommand.CommandParameter = new Tuple<object, ITapAnimateAble>(BindingContext, this);
        }
    }
}
