/*
 * Splash page that locks the device to portrait and hands two commands to its binding context: one
 * plays the headline and description entrance, the other reveals a spinner. Both commands are
 * created in the constructor and pushed out through OneWayToSource bindings, so the view model
 * gets objects the page owns. The splash animation's completion event feeds a task source that the
 * entrance command waits on. SafeDestroy sets a flag that the spinner callback checks, and it
 * detaches that event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.ObjectModel;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using Welrito.Common.TaskDelayer;
using Prism.Commands;
using SkiaSharp.Extended.UI.Controls;

namespace Welrito.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : PrismPageBase
    {
        /// <summary>
        /// Completed by the splash animation's completion handler, so the entrance command can
        /// await the animation's end as a task.
        /// </summary>
        private readonly TaskCompletionSource<bool> _animationFinished = new TaskCompletionSource<bool>();

        /// <summary>
        /// Volatile because SafeDestroy writes it, while a spinner callback queued on the main
        /// thread reads it, possibly later.
        /// </summary>
        private volatile bool _isDestroyed;

        /// <summary>
        /// With OneWayToSource the page is the source: the value set in the constructor is written
        /// into the binding context's property of the same name.
        /// </summary>
        public static readonly BindableProperty AnimateViewCommandProperty = BindableProperty.Create(nameof(AnimateViewCommand),
                                                                                                              typeof(AsyncCommand),
                                                                                                              typeof(LoadingPage),
                                                                                                              defaultBindingMode: BindingMode.OneWayToSource);
        public AsyncCommand AnimateViewCommand
        {
            get
            {
                return (AsyncCommand)GetValue(AnimateViewCommandProperty);
            }
            set
            {
                SetValue(AnimateViewCommandProperty, value);
            }
        }

        public static readonly BindableProperty StartSpinnerCommandProperty = BindableProperty.Create(nameof(StartSpinnerCommand),
                                                                                                              typeof(ICommand),
                                                                                                              typeof(LoadingPage),
                                                                                                              defaultBindingMode: BindingMode.OneWayToSource);
        public ICommand StartSpinnerCommand
        {
            get
            {
                return (ICommand)GetValue(StartSpinnerCommandProperty);
            }
            set
            {
                SetValue(StartSpinnerCommandProperty, value);
            }
        }

        public LoadingPage(IDeviceOrientationService deviceOrientationService, ITaskDelayer taskDelayer) : base(NLog.LogManager.GetCurrentClassLogger())
        {
            ControlTemplate = null;
            InitializeComponent();

            deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);

            SplashAnimation.AnimationCompleted += SplashAnimation_AnimationCompleted;

            // Timing after the initial wait: the headline starts at 0 ms and finishes sliding at
            // 500 ms. The description starts at 200 ms and finishes at 700 ms. A 2500 ms hold
            // follows, so the command ends about 3200 ms after the wait.
            AnimateViewCommand = new AsyncCommand(async () =>
            {
                // Continues after the animation completes or after 2000 ms, whichever comes first.
                // ConfigureAwait(true) keeps the following view animations on the captured
                // context.
                await Task.WhenAny(_animationFinished.Task, taskDelayer.DelayAsync(2000, CancellationToken.None)).ConfigureAwait(true);

                var headlineAnimationTask = Task.WhenAll(HeadlineLabel.FadeTo(1, 200),
                                                         HeadlineLabel.TranslateTo(0, 0, 500, Easing.CubicOut));

                await taskDelayer.DelayAsync(200, CancellationToken.None).ConfigureAwait(true);

                var descriptionAnimationTask = Task.WhenAll(DescriptionLabel.FadeTo(1, 200),
                                                            DescriptionLabel.TranslateTo(0, 0, 500, Easing.CubicOut));

                // Context capture is no longer needed here, because the remaining delay touches no
                // view.
                await Task.WhenAll(headlineAnimationTask, descriptionAnimationTask).ConfigureAwait(false);

                await taskDelayer.DelayAsync(2500, CancellationToken.None).ConfigureAwait(false);
            });
            // Binds to the property of the same name on the BindingContext, which receives this
            // command.
            this.SetBinding(AnimateViewCommandProperty, nameof(AnimateViewCommand));

            StartSpinnerCommand = new DelegateCommand(() =>
            {
                // Marshals to the main thread, because the command may be invoked from any thread
                // and it changes view state.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The page may have been destroyed between queueing and running.
                    if (_isDestroyed)
                    {
                        return;
                    }

                    SpinnerIndicator.IsVisible = true;
                    SpinnerIndicator.IsAnimationEnabled = true;
                });
            });
            this.SetBinding(StartSpinnerCommandProperty, nameof(StartSpinnerCommand));
        }

        /// <summary>
        /// Adds the bottom inset to each container's current bottom margin instead of replacing it.
        /// For example, a 16 margin with a 34 inset becomes 50.
        /// </summary>
        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            BottomContainer.Margin = new Thickness(BottomContainer.Margin.Left,
                                                   BottomContainer.Margin.Top,
                                                   BottomContainer.Margin.Right,
                                                   BottomContainer.Margin.Bottom + safeAreaInsets.Bottom);

            BottomSpinnerContainer.Margin = new Thickness(BottomSpinnerContainer.Margin.Left,
                                                          BottomSpinnerContainer.Margin.Top,
                                                          BottomSpinnerContainer.Margin.Right,
                                                          BottomSpinnerContainer.Margin.Bottom + safeAreaInsets.Bottom);
        }

        protected override void SafeDestroy()
        {
            // Set first so spinner callbacks already queued on the main thread return without
            // touching the view.
            _isDestroyed = true;

            SplashAnimation.AnimationCompleted -= SplashAnimation_AnimationCompleted;

            base.SafeDestroy();
        }

        private void SplashAnimation_AnimationCompleted(object sender, EventArgs e)
        {
            // Completes the task awaited at the start of AnimateViewCommand. If the 2000 ms delay
            // already won, nothing further waits on it.
            _animationFinished.SetResult(true);
        }
    }
}
