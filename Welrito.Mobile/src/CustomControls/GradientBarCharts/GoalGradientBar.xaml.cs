/*
 * Shows a titled gradient progress bar that fills to a clamped fraction, either animated from zero
 * or set directly, and shows a badge with an optional sound once the bar is full. The control
 * builds its own async command and pushes it out through the binding, so a view model starts a
 * fill by executing that command with a parameter. Each run first stops any earlier fill, and its
 * task completes only after the fill, badge and sound steps end. Title changes are copied to the
 * label through the property callback.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Common;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CustomControls.GradientBarCharts;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GoalGradientBar : Grid, IHasSkia
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
        typeof(GoalGradientBar), string.Empty, BindingMode.OneWay, null, OnTitleChanged);

    /// <summary>
    /// OneWayToSource sends the command built in the constructor out to the bound property, so the
    /// bound object receives this command rather than supplying one.
    /// </summary>
    public static readonly BindableProperty DoAnimationCommandProperty = BindableProperty.Create(
        nameof(DoAnimationCommand), typeof(AsyncCommand<GoalGradientBarCommandParameter>), typeof(GoalGradientBar),
        null, BindingMode.OneWayToSource);
    private const string AnimationName = "GoalGradientBarAnimation";
    /// <summary>
    /// Fill duration in milliseconds.
    /// </summary>
    private const int AnimationLength = 1250;
    
    private readonly IAppSoundPlayer _appSoundPlayer;

    public string Title
    {
        get => (string) GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public AsyncCommand<GoalGradientBarCommandParameter> DoAnimationCommand
    {
        get => (AsyncCommand<GoalGradientBarCommandParameter>) GetValue(DoAnimationCommandProperty);
        set => SetValue(DoAnimationCommandProperty, value);
    }

    public GoalGradientBar()
    {
        InitializeComponent();
        _appSoundPlayer = App.ResolvePrismService<IAppSoundPlayer>();
        DoAnimationCommand = new AsyncCommand<GoalGradientBarCommandParameter>(async (parameter) =>
        {
            // Completed only at the end of either branch, so awaiting it keeps the command's task
            // running until the fill and its follow-up steps finish.
            var tcs = new TaskCompletionSource<bool>();
            
            var percentage = parameter.Percentage;
            
            // Compares the raw value before clamping, so 1.5 against a bar already at 1 does not
            // return here and the fill runs again.
            if (percentage == GradientBar.Percentage)
            {
                return;
            }

            if (percentage > 1)
            {
                Logger.Error(new PercentageAboveOneException("Percentage can't more than 1"),
                    "Percentage can't more than 1");
                percentage = 1;
            }

            if (percentage < 0)
            {
                Logger.Error(new PercentageBelowZeroException("Percentage can't less than 0"),
                    "Percentage can't less than 0");
                percentage = 0;
            }
            
            var withAnimation = parameter.WithAnimation;
            
            // Stops a fill still running under the same name before another one starts.
            this.AbortAnimation(AnimationName);

            if (parameter.WithAudio)
            {
                await _appSoundPlayer.ActivateAudioSessionAsync();
            }

            if (withAnimation)
            {
                // The animated fill always starts from 0, not from the bar's current value.
                new Animation(v =>
                {
                    GradientBar.Percentage = (float) v;
                }, 0, percentage).Commit(this, AnimationName, length: AnimationLength,
                    finished: async (d, b) =>
                    {
                        if (percentage >= 1)
                        {
                            await BadgeImage.FadeTo(1, 250).ConfigureAwait(true);

                            if (parameter.WithAudio)
                            {
                                await _appSoundPlayer.PlayAsync("checkmark_badge", true).ConfigureAwait(true);
                                // Keeps the command pending for two seconds after the sound
                                // starts.
                                await Task.Delay(2000).ConfigureAwait(true);
                            }
                        }
                        
                        tcs.SetResult(true);
                    });
            }
            else
            {
                GradientBar.Percentage = percentage;
                if (percentage >= 1)
                {
                    // Without animation the badge appears at once instead of fading in.
                    BadgeImage.Opacity = 1;
                    
                    if (parameter.WithAudio)
                    {
                        await _appSoundPlayer.PlayAsync("checkmark_badge", true).ConfigureAwait(true);
                    }
                }
                
                tcs.SetResult(true);
            }

            await tcs.Task.ConfigureAwait(true);
        });
    }

    public void InvalidateSurface()
    {
        GradientBar.InvalidateSurface();
    }

    private static void OnTitleChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is GoalGradientBar chart && newvalue is string title)
        {
            chart.TitleLabel.Text = title;
        }
    }

    public void SkiaComponentRegistered()
    {
        GradientBar.SkiaComponentRegistered();
    }

    /// <summary>
    /// Stops the fill and the badge sound but leaves the bar and badge as they are.
    /// </summary>
    public void StopAnimation()
    {
        this.AbortAnimation(AnimationName);
        _appSoundPlayer.Stop("checkmark_badge");
    }
}
