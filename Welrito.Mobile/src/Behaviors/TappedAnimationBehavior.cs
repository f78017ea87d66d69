/*
 * Animates a view when it is tapped and then runs a bound command. On attach it hooks
 * Button.Clicked, Switch.Toggled or, for any other view, adds a gesture recognizer whose command
 * calls the same handler; it also copies the view's binding context so Command and
 * CommandParameter bindings resolve against the view's data. The tap handler sets a busy flag,
 * runs the chosen animation on the main thread, and in a finally block executes the command and
 * clears the flag, so taps during an animation are dropped and the command runs only after the
 * animation ends.
 */
namespace Behaviors
{
    using Welrito.Common;
    using MessageOnlyException = Welrito.Mobile.Logging.MessageOnlyException;
    using Welrito.Mobile.Common;
    using Welrito.Mobile.Effects;
    using System;
    using System.Linq;
    using System.Windows.Input;
    using Xamarin.Forms;

    /// <summary>
    /// Represents the tapped animation behavior.
    /// </summary>
    public class TappedAnimationBehavior : Behavior<View>
    {
        // NLog logger
        private readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Represents the AnimationType property.
        /// </summary>
        public static readonly BindableProperty AnimationTypeProperty =
            BindableProperty.Create(
                propertyName: "AnimationType",
                returnType: typeof(AnimationType),
                declaringType: typeof(TappedAnimationBehavior),
                defaultValue: AnimationType.Fade,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Represents the Command property.
        /// </summary>
        public static readonly BindableProperty CommandProperty = 
            BindableProperty.Create(
                propertyName: "Command",
                returnType: typeof(ICommand),
                declaringType: typeof(TappedAnimationBehavior),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Represents the CommandParameter property.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                propertyName: "CommandParameter",
                returnType: typeof(object),
                declaringType: typeof(TappedAnimationBehavior),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);


        /// <summary>
        /// Set on the first tap and cleared only after the animation and command finish; while set,
        /// further taps are ignored rather than queued.
        /// </summary>
        private bool _isAnimating = false;

        /// <summary>
        /// Gets or sets the animation type.
        /// </summary>
        /// <value>The animation type.</value>
        public AnimationType AnimationType
        {
            get { return (AnimationType)GetValue(AnimationTypeProperty); }
            set { SetValue(AnimationTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
        /// <value>The command parameter.</value>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets the associated object.
        /// </summary>
        /// <value>The associated object.</value>
        public View AssociatedObject { get; private set; }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Stored so OnBindingContextChanged can copy the view's binding context later.
            AssociatedObject = bindable;
            bindable.BindingContextChanged += OnBindingContextChanged;
            // Copied now as well as on later changes, so bindings on Command and CommandParameter
            // resolve against the same data as the view.
            BindingContext = bindable.BindingContext;
            if (bindable is Button btn)
            {
                btn.Clicked += View_Tapped;
            }
            else if (bindable is Switch switchView)
            {
                switchView.Toggled += View_Tapped;
            }
            else
            {
                // Views with no click or toggle event get a recognizer; its command passes the
                // view itself as sender, which View_Tapped casts back to View.
                var tapGestureRecognizer = new CustomGestureRecognizer
                {
                    Command = new Command(() => View_Tapped(bindable, null))
                };
                bindable.GestureRecognizers.Add(tapGestureRecognizer);
            }
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
            // Only the first recognizer in the collection is checked, so the one added on attach
            // is found only when it sits first.
            if (bindable.GestureRecognizers.FirstOrDefault() is CustomGestureRecognizer gesture)
            {
                gesture.Command = null;
            }
            base.OnDetachingFrom(bindable);
        }

        private void View_Tapped(object sender, EventArgs e)
        {
            // Guard against re-entry: a tap while an animation runs is dropped, and the command
            // does not run for it either.
            if (_isAnimating) { return; }
            _isAnimating = true;
            // The sender is the Button, the Switch or the view passed by the recognizer, each a
            // View, so the cast holds for every event hooked on attach.
            var view = (View)sender;
            // The handler returns at once; the animation runs later on the main thread, and the
            // flag stays set until the finally block below.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    switch (AnimationType)
                    {
                        case AnimationType.Fade:
                            // Each case pairs an outward step with a return step so the view ends
                            // at rest; Fade, for example, dims to 30% opacity and back over 600
                            // ms, while the scale cases take 150 ms.
                            await view.FadeTo(0.3, 300);
                            await view.FadeTo(1, 300);
                            break;
                        case AnimationType.ScaleUp:
                            await view.ScaleTo(1.2, 75, Easing.Linear);
                            await view.ScaleTo(1, 75, Easing.Linear);
                            break;
                        case AnimationType.ScaleDown:
                            await view.ScaleTo(0.8, 75, Easing.Linear);
                            await view.ScaleTo(1, 75, Easing.Linear);
                            break;
                        case AnimationType.Rotate:
                            // Rotation is reset to 0 after reaching 360 so the next tap turns a
                            // full circle again; a second RotateTo(360) from 360 would not move.
                            await view.RotateTo(360, 200, Easing.Linear);
                            view.Rotation = 0;
                            break;
                        case AnimationType.FlipHorizontal:
                            await view.RotateYTo(90, 200);
                            await view.RotateYTo(0, 200);
                            break;
                        case AnimationType.FlipVertical:
                            await view.RotateXTo(90, 200);
                            await view.RotateXTo(0, 200);
                            break;
                        case AnimationType.Shake:
                            // Six 50 ms moves of shrinking size, 15, 10, then 5 units to each
                            // side, 300 ms in all; TranslationX is then set to 0 explicitly.
                            await view.TranslateTo(-15, 0, 50);
                            await view.TranslateTo(15, 0, 50);
                            await view.TranslateTo(-10, 0, 50);
                            await view.TranslateTo(10, 0, 50);
                            await view.TranslateTo(-5, 0, 50);
                            await view.TranslateTo(5, 0, 50);
                            view.TranslationX = 0;
                            break;
                        case AnimationType.None:
                            break;
                        default:
                            // Reached only for an enum value with no case here; it is logged and
                            // the command still runs.
                            var errorMessage = $"Animation type not found ({AnimationType})";
                            Logger.Error(new MessageOnlyException(errorMessage), errorMessage);
                            break;
                    }
                }
                finally
                {
                    // Runs in finally so the command executes even if an animation throws, and
                    // only when it reports it can execute with the current parameter.
                    if (Command?.CanExecute(CommandParameter) == true)
                    {
                        Command.Execute(CommandParameter);
                    }
                    _isAnimating = false;
                }
            });
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            // Forwards the view's event to the override so the behavior's context is refreshed
            // from AssociatedObject.
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Keeps the behavior's context equal to the view's after each change; AssociatedObject
            // is set between attach and detach.
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
