/*
 * Plays a one-time reveal animation on the schedule-practice onboarding page, either after a short
 * delay on that carousel position or when the user moves the slider. Setting the grid's binding
 * context starts a one-second timer, and slider changes can trigger the same animation. The
 * _isOkToAnimate flag lets only the first trigger run.
 */
using System;
using Welrito.Mobile.ViewModels.Onboarding.GatherUserInfo;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoViews
{
    public partial class UserInfoSchedulePractice : GatherUserInfoCarousleBaseWithHeaderImage
    {
        public static readonly BindableProperty CurrentPositionProperty = BindableProperty.Create(
            nameof(CurrentPositionProperty),
            typeof(int),
            typeof(UserInfoSchedulePractice),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Number of ticks counted on this position before the timer animates.
        /// </summary>
        private const int DelayInSec = 2;
        private int _counter;
        private bool _sliderValueAlreadySet;

        public int CurrentPosition
        {
            get => (int) GetValue(CurrentPositionProperty);
            set => SetValue(CurrentPositionProperty, value);
        }

        /// <summary>
        /// Cleared on the first animation and never set back, so later triggers return early.
        /// </summary>
        private bool _isOkToAnimate = true;

        public UserInfoSchedulePractice()
        {
            InitializeComponent();
        }

        private void Grid_BindingContextChanged(object sender, EventArgs e)
        {
            // Starts the timer only once a binding context is present.
            if ((sender as View)?.BindingContext is null)
            {
                // exit if Binding Context not set
                return;
            }

            StartTimer();
        }

        private void Slider_OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The first ValueChanged only sets the flag; each later one hides the hint text and
            // requests the animation.
            if (_sliderValueAlreadySet)
            {
                MoveSliderText.Opacity = 0;
                StartAnimation();
            }
            else
            {
                _sliderValueAlreadySet = true;
            }
        }

        private void StartTimer()
        {
            Device.StartTimer(TimeSpan.FromSeconds(1),
                () =>
                {
                    // While another carousel page is shown, the timer keeps running without
                    // counting.
                    if (!CurrentPosition.Equals(GatherUserInfoTemplatesPosition.GatherInfoSchedulePractice))
                    {
                        return true;
                    }

                    // Ticks on this page take _counter from 0 to 1, then to 2, and the third tick
                    // animates and stops the timer.
                    if (_counter >= DelayInSec)
                    {
                        StartAnimation();
                        return false;
                    }

                    _counter++;
                    return true;
                });
        }

        private void StartAnimation()
        {
            if (!_isOkToAnimate)
            {
                return;
            }

            _isOkToAnimate = false;
            var animation = new Animation();
            var moveTextUpAnimation = new Animation(
                v => MoveSliderText.TranslationY = v,
                MoveSliderText.TranslationY,
                0);
            var showRememberViewAnimation = new Animation(
                v => RememberView.Opacity = v,
                0,
                1
            );

            // Over 1500 ms, the text moves during the first 600 ms and RememberView fades in from
            // 900 ms to 1500 ms.
            animation.Add(0,0.4, moveTextUpAnimation);
            animation.Add(0.6, 1, showRememberViewAnimation);
            animation.Commit(this, "Animation", 16, 1500);
        }
    }
}
