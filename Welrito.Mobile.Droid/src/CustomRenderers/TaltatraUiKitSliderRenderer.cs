/*
 * Restyles the native SeekBar of a TaltatraUiKitSlider each time the element changes. The slider's
 * track height, converted to pixels, sets the height of both track drawables and a corner radius
 * of half that height. These drawables replace the background and progress layers of the SeekBar's
 * existing layer drawable, and then a thumb drawable from the app resources is set.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using Graphics = Android.Graphics;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

using Welrito.Mobile.CustomControls;
using Welrito.Mobile.CustomControls.Slider;

using Slider = Xamarin.Forms.Slider;
using SliderRenderer = Xamarin.Forms.Platform.Android.SliderRenderer;

namespace Welrito.Mobile.Droid.CustomRenderers
{
    public class TaltatraUiKitSliderRenderer : SliderRenderer
    {
        public TaltatraUiKitSliderRenderer(Context context) : base(context)
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            SetSliderAppearance();
        }

        void SetSliderAppearance()
        {
            if(Element is not TaltatraUiKitSlider taltatraUiKitSlider || Control is null)
            {
                return;
            }

            // Integer division sets the radius, so a 9 px track gets a radius of 4.
            int trackSizePx = Convert.ToInt32(PixelConverter.ToPixel(taltatraUiKitSlider.TrackHeight));
            int trackCornerRadius = (trackSizePx / 2);

            var bgDrawable = new PaintDrawable(taltatraUiKitSlider.MinimumTrackColor.ToAndroid());
            bgDrawable.SetIntrinsicHeight(trackSizePx);
            bgDrawable.SetCornerRadius(trackCornerRadius);
            // The minimum-track color goes into this left-anchored horizontal clip layer, so the
            // SeekBar's progress level sets how much of it shows. The maximum-track color fills
            // the full background layer underneath.
            var bgClipDrawable = new ClipDrawable(bgDrawable, Android.Views.GravityFlags.Left, ClipDrawableOrientation.Horizontal);

            var progressDrawable = new PaintDrawable(taltatraUiKitSlider.MaximumTrackColor.ToAndroid());
            progressDrawable.SetIntrinsicHeight(trackSizePx);
            progressDrawable.SetCornerRadius(trackCornerRadius);

            // get layer drawable
            var layerDrawable = (LayerDrawable)Control.ProgressDrawable;

            // The cast throws if ProgressDrawable is some other drawable type. A null drawable
            // ends styling before SplitTrack and the thumb are set.
            if(layerDrawable is null)
            {
                return;
            }

            layerDrawable.SetDrawableByLayerId(Android.Resource.Id.Background, progressDrawable);
            layerDrawable.SetDrawableByLayerId(Android.Resource.Id.Progress, bgClipDrawable);
            
            // Turns off the gap that the platform cuts into the track around the thumb.
            Control.SplitTrack = false;
            
            //https://github.com/dotnet/xamarin-forms/issues/5058
            if(Context is null)
            {
                return;
            }

            var thumbImage = Context.GetDrawable(Resource.Drawable.thumb);
            Control.SetThumb(thumbImage);
            // Nudging the progress up and back down makes the bar update with the new layers and
            // normally leaves the value unchanged. At the maximum, the first step is clamped, so
            // the value ends one step lower.
            Control.Progress += 1;
            Control.Progress -= 1;
        }
    }
}
