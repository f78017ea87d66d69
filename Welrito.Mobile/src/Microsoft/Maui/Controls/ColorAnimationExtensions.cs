using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Graphics;
using static CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions;

namespace Microsoft.Maui.Controls;

/// <summary>
/// Extensions to <see cref="Color"/> to allow for color animations in controls.
/// </summary>
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
internal static class ColorAnimationExtensions_Button
{
    /// <summary>
    /// Aimate a change to the text color of the current button instance.
    /// </summary>
    /// <param name="element">The current <see cref="Button"/> instance.</param>
    /// <param name="color">The target <see cref="Color"/> value.</param>
    /// <param name="rate">The frame rate for the animation.</param>
    /// <param name="length">The length of the animation.</param>
    /// <param name="easing">An <see cref="Easing"/> value used to alter the interpolation of the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> for the animation.</param>
    /// <returns>A <see cref="Task{TResult}"/> that completes when the animation stops.</returns>
    public static Task<bool> TextColorTo(this Microsoft.Maui.Controls.Button element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element);
        ArgumentNullException.ThrowIfNull(color);

        if (element is not Microsoft.Maui.Controls.Button textStyleElement)
        {
            throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
        }

        textStyleElement.TextColor ??= Colors.Transparent;

        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
            var animation = new Animation();
            animation.Add(0, 1, Animation_TextColorTo_WithRed_Button(element, targetRed: color.Red));
            animation.Add(0, 1, Animation_TextColorTo_WithGreen_Button(element, targetGreen: color.Green));
            animation.Add(0, 1, Animation_TextColorTo_WithBlue_Button(element, targetBlue: color.Blue));
            animation.Add(0, 1, Animation_TextColorTo_WithAlpha_Button(element, targetAlpha: color.Alpha));
            animation.Commit(element, nameof(TextColorTo), rate, length, easing, (_, _) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException exception)
        {
            Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_Button).FullName}: {exception.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation Animation_TextColorTo_WithRed_Button(Microsoft.Maui.Controls.Button element, float targetRed)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    }

    internal static Animation Animation_TextColorTo_WithGreen_Button(Microsoft.Maui.Controls.Button element, float targetGreen)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    }

    internal static Animation Animation_TextColorTo_WithBlue_Button(Microsoft.Maui.Controls.Button element, float targetBlue)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    }

    internal static Animation Animation_TextColorTo_WithAlpha_Button(Microsoft.Maui.Controls.Button element, float targetAlpha)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
    }
}
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
internal static class ColorAnimationExtensions_DatePicker
{
    /// <summary>
    /// Aimate a change to the text color of the current datePicker instance.
    /// </summary>
    /// <param name="element">The current <see cref="DatePicker"/> instance.</param>
    /// <param name="color">The target <see cref="Color"/> value.</param>
    /// <param name="rate">The frame rate for the animation.</param>
    /// <param name="length">The length of the animation.</param>
    /// <param name="easing">An <see cref="Easing"/> value used to alter the interpolation of the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> for the animation.</param>
    /// <returns>A <see cref="Task{TResult}"/> that completes when the animation stops.</returns>
    public static Task<bool> TextColorTo(this Microsoft.Maui.Controls.DatePicker element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element);
        ArgumentNullException.ThrowIfNull(color);

        if (element is not Microsoft.Maui.Controls.DatePicker textStyleElement)
        {
            throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
        }

        textStyleElement.TextColor ??= Colors.Transparent;

        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
            var animation = new Animation();
            animation.Add(0, 1, Animation_TextColorTo_WithRed_DatePicker(element, targetRed: color.Red));
            animation.Add(0, 1, Animation_TextColorTo_WithGreen_DatePicker(element, targetGreen: color.Green));
            animation.Add(0, 1, Animation_TextColorTo_WithBlue_DatePicker(element, targetBlue: color.Blue));
            animation.Add(0, 1, Animation_TextColorTo_WithAlpha_DatePicker(element, targetAlpha: color.Alpha));
            animation.Commit(element, nameof(TextColorTo), rate, length, easing, (_, _) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException exception)
        {
            Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_DatePicker).FullName}: {exception.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation Animation_TextColorTo_WithRed_DatePicker(Microsoft.Maui.Controls.DatePicker element, float targetRed)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    }

    internal static Animation Animation_TextColorTo_WithGreen_DatePicker(Microsoft.Maui.Controls.DatePicker element, float targetGreen)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    }

    internal static Animation Animation_TextColorTo_WithBlue_DatePicker(Microsoft.Maui.Controls.DatePicker element, float targetBlue)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    }

    internal static Animation Animation_TextColorTo_WithAlpha_DatePicker(Microsoft.Maui.Controls.DatePicker element, float targetAlpha)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
    }
}
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
internal static class ColorAnimationExtensions_Editor
{
    /// <summary>
    /// Aimate a change to the text color of the current editor instance.
    /// </summary>
    /// <param name="element">The current <see cref="Microsoft.Maui.Controls.Editor"/> instance.</param>
    /// <param name="color">The target <see cref="Color"/> value.</param>
    /// <param name="rate">The frame rate for the animation.</param>
    /// <param name="length">The length of the animation.</param>
    /// <param name="easing">An <see cref="Easing"/> value used to alter the interpolation of the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> for the animation.</param>
    /// <returns>A <see cref="Task{TResult}"/> that completes when the animation stops.</returns>
    public static Task<bool> TextColorTo(this Microsoft.Maui.Controls.Editor element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element);
        ArgumentNullException.ThrowIfNull(color);

        if (element is not Microsoft.Maui.Controls.Editor textStyleElement)
        {
            throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
        }

        textStyleElement.TextColor ??= Colors.Transparent;

        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
            var animation = new Animation();
            animation.Add(0, 1, Animation_TextColorTo_WithRed_Editor(element, targetRed: color.Red));
            animation.Add(0, 1, Animation_TextColorTo_WithGreen_Editor(element, targetGreen: color.Green));
            animation.Add(0, 1, Animation_TextColorTo_WithBlue_Editor(element, targetBlue: color.Blue));
            animation.Add(0, 1, Animation_TextColorTo_WithAlpha_Editor(element, targetAlpha: color.Alpha));
            animation.Commit(element, nameof(TextColorTo), rate, length, easing, (_, _) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException exception)
        {
            Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_Editor).FullName}: {exception.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation Animation_TextColorTo_WithRed_Editor(Microsoft.Maui.Controls.Editor element, float targetRed)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    }

    internal static Animation Animation_TextColorTo_WithGreen_Editor(Microsoft.Maui.Controls.Editor element, float targetGreen)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    }

    internal static Animation Animation_TextColorTo_WithBlue_Editor(Microsoft.Maui.Controls.Editor element, float targetBlue)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    }

    internal static Animation Animation_TextColorTo_WithAlpha_Editor(Microsoft.Maui.Controls.Editor element, float targetAlpha)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
    }
}
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
internal static class ColorAnimationExtensions_Entry
{
    /// <summary>
    /// Aimate a change to the text color of the current entry instance.
    /// </summary>
    /// <param name="element">The current <see cref="Microsoft.Maui.Controls.Entry"/> instance.</param>
    /// <param name="color">The target <see cref="Color"/> value.</param>
    /// <param name="rate">The frame rate for the animation.</param>
    /// <param name="length">The length of the animation.</param>
    /// <param name="easing">An <see cref="Easing"/> value used to alter the interpolation of the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> for the animation.</param>
    /// <returns>A <see cref="Task{TResult}"/> that completes when the animation stops.</returns>
    public static Task<bool> TextColorTo(this Microsoft.Maui.Controls.Entry element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element);
        ArgumentNullException.ThrowIfNull(color);

        if (element is not Microsoft.Maui.Controls.Entry textStyleElement)
        {
            throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
        }

        textStyleElement.TextColor ??= Colors.Transparent;

        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
            var animation = new Animation();
            animation.Add(0, 1, Animation_TextColorTo_WithRed_Entry(element, targetRed: color.Red));
            animation.Add(0, 1, Animation_TextColorTo_WithGreen_Entry(element, targetGreen: color.Green));
            animation.Add(0, 1, Animation_TextColorTo_WithBlue_Entry(element, targetBlue: color.Blue));
            animation.Add(0, 1, Animation_TextColorTo_WithAlpha_Entry(element, targetAlpha: color.Alpha));
            animation.Commit(element, nameof(TextColorTo), rate, length, easing, (_, _) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException exception)
        {
            Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_Entry).FullName}: {exception.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation Animation_TextColorTo_WithRed_Entry(Microsoft.Maui.Controls.Entry element, float targetRed)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    }

    internal static Animation Animation_TextColorTo_WithGreen_Entry(Microsoft.Maui.Controls.Entry element, float targetGreen)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    }

    internal static Animation Animation_TextColorTo_WithBlue_Entry(Microsoft.Maui.Controls.Entry element, float targetBlue)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    }

    internal static Animation Animation_TextColorTo_WithAlpha_Entry(Microsoft.Maui.Controls.Entry element, float targetAlpha)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
    }
}
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
internal static class ColorAnimationExtensions_InputView
{
    /// <summary>
    /// Aimate a change to the text color of the current inputView instance.
    /// </summary>
    /// <param name="element">The current <see cref="InputView"/> instance.</param>
    /// <param name="color">The target <see cref="Color"/> value.</param>
    /// <param name="rate">The frame rate for the animation.</param>
    /// <param name="length">The length of the animation.</param>
    /// <param name="easing">An <see cref="Easing"/> value used to alter the interpolation of the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> for the animation.</param>
    /// <returns>A <see cref="Task{TResult}"/> that completes when the animation stops.</returns>
    public static Task<bool> TextColorTo(this Microsoft.Maui.Controls.InputView element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element);
        ArgumentNullException.ThrowIfNull(color);

        if (element is not Microsoft.Maui.Controls.InputView textStyleElement)
        {
            throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
        }

        textStyleElement.TextColor ??= Colors.Transparent;

        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
            var animation = new Animation();
            animation.Add(0, 1, Animation_TextColorTo_WithRed_InputView(element, targetRed: color.Red));
            animation.Add(0, 1, Animation_TextColorTo_WithGreen_InputView(element, targetGreen: color.Green));
            animation.Add(0, 1, Animation_TextColorTo_WithBlue_InputView(element, targetBlue: color.Blue));
            animation.Add(0, 1, Animation_TextColorTo_WithAlpha_InputView(element, targetAlpha: color.Alpha));
            animation.Commit(element, nameof(TextColorTo), rate, length, easing, (_, _) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException exception)
        {
            Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_InputView).FullName}: {exception.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation Animation_TextColorTo_WithRed_InputView(Microsoft.Maui.Controls.InputView element, float targetRed)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    }

    internal static Animation Animation_TextColorTo_WithGreen_InputView(Microsoft.Maui.Controls.InputView element, float targetGreen)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    }

    internal static Animation Animation_TextColorTo_WithBlue_InputView(Microsoft.Maui.Controls.InputView element, float targetBlue)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    }

    internal static Animation Animation_TextColorTo_WithAlpha_InputView(Microsoft.Maui.Controls.InputView element, float targetAlpha)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
    }
}
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
internal static class ColorAnimationExtensions_Label
{
    /// <summary>
    /// Aimate a change to the text color of the current label instance.
    /// </summary>
    /// <param name="element">The current <see cref="Label"/> instance.</param>
    /// <param name="color">The target <see cref="Color"/> value.</param>
    /// <param name="rate">The frame rate for the animation.</param>
    /// <param name="length">The length of the animation.</param>
    /// <param name="easing">An <see cref="Easing"/> value used to alter the interpolation of the animation.</param>
    /// <param name="token">The <see cref="CancellationToken"/> for the animation.</param>
    /// <returns>A <see cref="Task{TResult}"/> that completes when the animation stops.</returns>
    public static Task<bool> TextColorTo(this Microsoft.Maui.Controls.Label element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element);
        ArgumentNullException.ThrowIfNull(color);

        if (element is not Microsoft.Maui.Controls.Label textStyleElement)
        {
            throw new ArgumentException($"Element must implement {nameof(ITextStyle)}", nameof(element));
        }

        textStyleElement.TextColor ??= Colors.Transparent;

        var animationCompletionSource = new TaskCompletionSource<bool>();

        try
        {
            var animation = new Animation();
            animation.Add(0, 1, Animation_TextColorTo_WithRed_Label(element, targetRed: color.Red));
            animation.Add(0, 1, Animation_TextColorTo_WithGreen_Label(element, targetGreen: color.Green));
            animation.Add(0, 1, Animation_TextColorTo_WithBlue_Label(element, targetBlue: color.Blue));
            animation.Add(0, 1, Animation_TextColorTo_WithAlpha_Label(element, targetAlpha: color.Alpha));
            animation.Commit(element, nameof(TextColorTo), rate, length, easing, (_, _) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException exception)
        {
            Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_Label).FullName}: {exception.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation Animation_TextColorTo_WithRed_Label(Microsoft.Maui.Controls.Label element, float targetRed)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    }

    internal static Animation Animation_TextColorTo_WithGreen_Label(Microsoft.Maui.Controls.Label element, float targetGreen)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    }

    internal static Animation Animation_TextColorTo_WithBlue_Label(Microsoft.Maui.Controls.Label element, float targetBlue)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    }

    internal static Animation Animation_TextColorTo_WithAlpha_Label(Microsoft.Maui.Controls.Label element, float targetAlpha)
    {
        return new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
    }
}
