/*
 * A tappable rounded card base: the constructor attaches one gesture recognizer and styles the
 * frame, and two hooks keep that recognizer in sync, the bindable ItemTappedCommand supplying its
 * Command and each binding-context change supplying its CommandParameter, so a tap hands the
 * card's current item to the command.
 */
using System;
using System.Windows.Input;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Resources;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Helper
{
    /// <summary>
    /// A rounded card that runs ItemTappedCommand with its own item (its binding context) when
    /// tapped. The Xamarin.Forms twin of BorderAnimatableViewBase.
    /// </summary>
    public abstract class FrameAnimatableViewBase : Frame
    {
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(
            nameof(ItemTappedCommand),
            typeof(ICommand),
            typeof(FrameAnimatableViewBase),
            null,
            BindingMode.OneWay,
            propertyChanged: ItemTappedCommandPropertyChanged);

        /// <summary>
        /// Created once per card and never replaced, so both change handlers always write into the
        /// same recognizer.
        /// </summary>
        private readonly CustomGestureRecognizer _itemTappedCommand;

        public ICommand ItemTappedCommand
        {
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        protected FrameAnimatableViewBase()
        {
            _itemTappedCommand = new CustomGestureRecognizer();
            GestureRecognizers.Add(_itemTappedCommand);

            HasShadow = false;
            BorderColor = ColorLoader.ColorLightGray.FormsColor;
            CornerRadius = 15;
            BackgroundColor = ColorLoader.ColorWhisper.FormsColor;

            // Keeps the parameter current when a recycled card is given a new item.
            BindingContextChanged += OnBindingContextChanged;
        }

        private void OnBindingContextChanged(object sender, EventArgs args)
        {
            _itemTappedCommand.CommandParameter = BindingContext;
        }

        /// <summary>
        /// A value that is not an ICommand clears the recognizer's command.
        /// </summary>
        private static void ItemTappedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((FrameAnimatableViewBase)bindable)._itemTappedCommand.Command = newValue as ICommand;
        }
    }
}
