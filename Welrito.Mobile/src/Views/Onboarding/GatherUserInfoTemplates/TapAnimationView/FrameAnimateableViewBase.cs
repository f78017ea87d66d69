/*
 * Abstract Frame that hooks a custom gesture recognizer into itself when constructed and keeps
 * that recognizer in step with the view's state. Whenever the bindable ItemTappedCommand changes,
 * the callback copies the new command onto the recognizer. Whenever the binding context changes,
 * the recognizer's command parameter is rebuilt as a pair of the current context and this view.
 * Subclasses supply the tap animation through AnimateTapAsync.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Welrito.Mobile.Effects;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    /// <inheritdoc cref="Frame"/>
    /// <seealso cref="ITapAnimateAble" />
    public abstract class FrameAnimateableViewBase : Frame, ITapAnimateAble
    {
        /// <summary>
        /// The item tapped command property
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "Reviewed.")]

        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(FrameAnimateableViewBase), null, BindingMode.OneWay, null, ItemTappedCommandPropertyChanged);

        /// <summary>
        /// The item tapped command recognizer
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed.")]

        private readonly CustomGestureRecognizer _itemTappedCommand;

        /// <summary>
        /// Animates the tap asynchronous.
        /// If this returns true, to preventDefault.
        /// </summary>
        public abstract Task<bool> AnimateTapAsync();

        /// <summary>
        /// Runs when the bindable value changes and copies it onto the recognizer; a null or
        /// non-ICommand value leaves the recognizer's Command null.
        /// </summary>
        private static void ItemTappedCommandPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((FrameAnimateableViewBase)bindable)._itemTappedCommand.Command = newvalue as ICommand;
        }

        /// <inheritdoc/>
        public ICommand ItemTappedCommand
        {
            // Both getter and setter go through the bindable property, so XAML bindings and direct
            // assignment reach the callback above.
            get => (ICommand)GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameAnimateableViewBase"/> class.
        /// </summary>
        protected FrameAnimateableViewBase()
        {
            // The recognizer is created here, before any binding can set the command, because the
            // property-changed callback dereferences this field.
            _itemTappedCommand = new CustomGestureRecognizer();
            GestureRecognizers.Add((IGestureRecognizer)_itemTappedCommand);
            // On each binding context change the parameter becomes (BindingContext, this), so the
            // command receives both the bound item and the view to animate.
            BindingContextChanged += new EventHandler((sender, args) => _itemTappedCommand.CommandParameter = new Tuple<object, ITapAnimateAble>(BindingContext, this));
        }
    }
}
