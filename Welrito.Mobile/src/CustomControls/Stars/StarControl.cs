/*
 * Draws a horizontal row of font-glyph star images and can animate stars into the filled state
 * with a sound. The first NumberOfFilledStars stars use the solid font and the rest use the
 * regular one. Changing NumberOfStars rebuilds every image through DrawStars. Size, color and
 * filled-count changes edit the FontImageSource of images already built, and DrawStars reads the
 * current size, color and filled count, so values set earlier still apply to new images.
 * AnimateStarAsync gives each star an equal slice of one animation, which scales the star up and
 * back and switches it to the filled font at the midpoint.
 */
using Welrito.Mobile.Audio.SoundPlayer;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls.Stars;

public class StarControl : StackLayout
{
    public static readonly BindableProperty StarSizeProperty = BindableProperty.Create(nameof(StarSize), typeof(double), typeof(StarControl), defaultValue: 14.0, propertyChanged: OnStarSizeChanged);

    private static void OnStarSizeChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not StarControl sc || newvalue is not double value)
        {
            return;
        }

        // Only images whose source is a FontImageSource are resized. With no images drawn yet
        // nothing happens here, and the next DrawStars picks up the new size.
        if (sc._starImages is not null && sc._starImages.Any())
        {
            foreach (var starImage in sc._starImages.Where(starImage => starImage.Source is FontImageSource))
            {
                ((FontImageSource)starImage.Source).Size = value;
            }
        }
    }

    public double StarSize
    {
        get => (double)GetValue(StarSizeProperty);
        set => SetValue(StarSizeProperty, value);
    }

    public static readonly BindableProperty NumberOfStarsProperty = BindableProperty.Create(nameof(NumberOfStars), typeof(int), typeof(StarControl), defaultValue: 0, propertyChanged: OnNumberOfStarsChanged);

    private static void OnNumberOfStarsChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not StarControl sc || newvalue is not int value)
        {
            return;
        }

        // Each new count clears and rebuilds all images, which also discards any scale or fill
        // state left by an animation.
        sc.DrawStars(value);
    }

    public int NumberOfStars
    {
        get => (int)GetValue(NumberOfStarsProperty);
        set => SetValue(NumberOfStarsProperty, value);
    }

    /// <summary>
    /// Both font names are read once, when the type is first used, so Application.Current and its
    /// resources must exist by then.
    /// </summary>
    private static readonly string EmptyStarFontFamily = Application.Current.Resources.GetPlatformFontName("FontAwesomeRegular");

    private static readonly string FilledStarFontFamily = Application.Current.Resources.GetPlatformFontName("FontAwesomeSolid");

    public static readonly BindableProperty NumberOfFilledStarsProperty = BindableProperty.Create(nameof(NumberOfFilledStars), typeof(int), typeof(StarControl), defaultValue: 0, propertyChanged: OnNumberOfFilledStarsChanged);

    /// <summary>
    /// Indexes _starImages up to NumberOfStars, but never past the images that are already drawn.
    /// </summary>
    private static void OnNumberOfFilledStarsChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not StarControl sc || newvalue is not int value)
        {
            return;
        }
        else
        {
            // Only the local value is clamped, and the property keeps what was set. For example,
            // with NumberOfStars 0, setting 3 fills nothing here, but a later NumberOfStars of 5
            // makes DrawStars fill the first three.
            if (value > sc.NumberOfStars)
            {
                value = sc.NumberOfStars;
            }
        }

        // first empty all stars
        if (value < sc.NumberOfStars)
        {
            // With 5 stars and a value of 2, indexes 0–4 are emptied here and 0 and 1 are filled
            // below. When value equals NumberOfStars the reset is skipped, since every star gets
            // filled anyway.
            for (int index = 0; index < sc.NumberOfStars && index < sc._starImages.Count; index++)
            {
                ((FontImageSource)sc._starImages[index].Source).FontFamily = EmptyStarFontFamily;
            }
        }

        for (int index = 0; index < value && index < sc._starImages.Count; index++)
        {
            ((FontImageSource)sc._starImages[index].Source).FontFamily = FilledStarFontFamily;
        }
    }

    public int NumberOfFilledStars
    {
        get => (int)GetValue(NumberOfFilledStarsProperty);
        set => SetValue(NumberOfFilledStarsProperty, value);
    }

    /// <summary>
    /// Mirrors Children in the same order, so index i is the i-th star from the left. DrawStars
    /// clears and refills both together.
    /// </summary>
    private readonly List<Image> _starImages = new();

    public static readonly BindableProperty StarColorProperty = BindableProperty.Create(nameof(StarColor), typeof(Color), typeof(StarControl), defaultValue: ColorLoader.ColorMartinique.FormsColor, propertyChanged: OnStarColorChanged);

    private static void OnStarColorChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is not StarControl sc || newvalue is not Color value)
        {
            return;
        }

        if (sc._starImages is not null && sc._starImages.Any())
        {
            foreach (var starImage in sc._starImages.Where(starImage => starImage.Source is FontImageSource))
            {
                ((FontImageSource)starImage.Source).Color = value;
            }
        }
    }

    public Color StarColor
    {
        get => (Color)GetValue(StarColorProperty);
        set => SetValue(StarColorProperty, value);
    }

    public StarControl()
    {
        Orientation = StackOrientation.Horizontal;
        Spacing = 3;
        // The sound player is resolved once per control and used both before an animation starts
        // and at each star's midpoint.
        _appSoundPlayer = App.ResolvePrismService<IAppSoundPlayer>();
    }

    private readonly IAppSoundPlayer _appSoundPlayer;

    public async Task AnimateStarAsync(int value)
    {
        // Counts above NumberOfStars are capped, so no more stars are animated than NumberOfStars.
        if (value > NumberOfStars)
        {
            value = NumberOfStars;
        }

        var animation = new Animation();

        var tcs = new TaskCompletionSource<bool>();

        // Each star gets an equal slice of the 0..1 timeline. For value 3 the slices are 0–1/3,
        // 1/3–2/3 and 2/3–1, and the total length of 500 × 3 = 1500 ms gives each star 500 ms, one
        // after another.
        var animationAmount = 1d / value;

        for (int index = 0; index < value; index++)
        {
            var image = _starImages[index];

            var animationStep1 = animationAmount * index;
            var animationStep2 = animationAmount * (index + 1);

            animation.Add(animationStep1, animationStep2, CreateStarAnimation(image));
        }
        // The audio session is activated before Commit, so this step is done before any star
        // reaches its midpoint and plays its sound. ConfigureAwait(true) resumes on the captured
        // context, where Commit and the image updates run.
        await _appSoundPlayer.ActivateAudioSessionAsync().ConfigureAwait(true);

        // The finished callback completes tcs, so the returned task ends only after the whole
        // sequence has run at a 16 ms frame rate.
        animation.Commit(this, "StarAnimations", 16, (uint)(500 * value), null, (d, b) =>
        {
            tcs.SetResult(true);
        });

        await tcs.Task.ConfigureAwait(true);
    }

    private Animation CreateStarAnimation(Image starImage)
    {
        var animation = new Animation();

        // In the first half of a star's slice it scales from 1 to 1.5. When that half ends, the
        // star switches to the filled font and the sound starts without being awaited. The second
        // half then scales it back to 1.
        animation.Add(0, 0.5, new Animation(v => starImage.Scale = v, 1, 1.5, finished: () =>
        {
            if (starImage.Source is FontImageSource fontImageSource)
            {
                fontImageSource.FontFamily = FilledStarFontFamily;
            }
            _appSoundPlayer.PlayAsync("star_short", true);
        }));
        animation.Add(0.5, 1, new Animation(v => starImage.Scale = v, 1.5, 1));

        return animation;
    }

    private void DrawStars(int numberOfStars)
    {
        // A hidden control keeps its current images, so a count set while hidden is not drawn by
        // this call.
        if (!IsVisible)
        {
            return;
        }

        Children.Clear();
        _starImages.Clear();

        // Zero or a negative count leaves the row empty.
        if (numberOfStars <= 0)
        {
            return;
        }

        for (int index = 0; index < numberOfStars; index++)
        {
            // Stars with an index below NumberOfFilledStars start filled, so 2 filled of 5 makes
            // indexes 0 and 1 solid.
            var isFilled = index < NumberOfFilledStars;

            var starImage = new Image
            {
                Source = new FontImageSource
                {
                    Glyph = Application.Current.Resources.GetResource<string>("fa-star"),
                    Color = StarColor,
                    FontFamily = isFilled ? FilledStarFontFamily : EmptyStarFontFamily,
                    Size = StarSize,
                },
            };

            _starImages.Add(starImage);
            Children.Add(starImage);
        }
    }
}
