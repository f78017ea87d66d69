/*
 * Immutable input for the bar's animation command: the target fill fraction, whether to animate
 * it, and whether to play audio.
 */
namespace Welrito.Mobile.CustomControls.GradientBarCharts;

public class GoalGradientBarCommandParameter
{
    public float Percentage { get; }
    public bool WithAnimation { get; }
    public bool WithAudio { get; }

    public GoalGradientBarCommandParameter(float percentage, bool withAnimation, bool withAudio)
    {
        Percentage = percentage;
        WithAnimation = withAnimation;
        WithAudio = withAudio;
    }
}
