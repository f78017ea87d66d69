// Stand-in for Xamarin.Forms' Android renderer and effect base classes. There is no screen: a
// renderer holds its element and native control and passes element changes and property changes
// to its overrides; Platform keeps which renderer belongs to which element.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Content;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement)
            : base(oldElement, newElement)
        {
        }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            element != null && Renderers.TryGetValue(element, out var renderer) ? renderer : null;

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            Renderers.Remove(element);
            if (renderer != null)
            {
                Renderers.Add(element, renderer);
            }
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            self.IsDefault ? global::Android.Graphics.Color.Black : new global::Android.Graphics.Color((byte)(self.R * 255), (byte)(self.G * 255), (byte)(self.B * 255), (byte)(self.A * 255));
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context)
            : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public global::Android.Content.Res.Resources Resources => Context?.Resources;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnElementPropertyChanged;
            }

            // A wrong element type fails at this cast with an InvalidCastException, and a null
            // element is accepted. Xamarin.Forms instead rejects any element that isn't a
            // TElement, null included, with an ArgumentException.
            Element = (TElement)element;
            if (Element != null)
            {
                Element.PropertyChanged += OnElementPropertyChanged;
                Platform.SetRenderer(Element, this);
            }

            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
                Platform.SetRenderer(Element, null);
            }

            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            if (control != null)
            {
                RemoveAllViews();
                AddView(control);
            }
        }

        /// <summary>Creates the native control the first time an element arrives.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null)
                {
                    SetNativeControl(control);
                }
            }
        }

        protected virtual TNativeView CreateNativeControl() => default;
    }

    public abstract class ViewRenderer : ViewRenderer<View, AView>
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }
    }

    public class ImageRenderer : ViewRenderer<Image, global::Android.Widget.ImageView>
    {
        public ImageRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.ImageView CreateNativeControl() => new global::Android.Widget.ImageView(Context);
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);
    }

    public class SliderRenderer : ViewRenderer<Slider, global::Android.Widget.SeekBar>
    {
        public SliderRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.SeekBar CreateNativeControl() => new global::Android.Widget.SeekBar(Context);
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context)
            : base(context)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);
    }

    /// <summary>The scroll view renderer reports element changes untyped, as on Android.</summary>
    public class ScrollViewRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public ScrollViewRenderer(Context context)
            : base(context)
        {
        }

        public VisualElement Element { get; private set; }

        public AView View => this;

        /// <summary>
        /// This stub stores any VisualElement and does not subscribe to the element's
        /// PropertyChanged. The Xamarin.Forms scroll view renderer is a scrolling view that tracks
        /// its ScrollView's property changes.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = element;
            if (element != null)
            {
                Platform.SetRenderer(element, this);
            }

            OnElementChanged(new VisualElementChangedEventArgs(old, element));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// Xamarin.Forms' AppCompat FrameRenderer is itself a CardView. Here the frame instead gets a
    /// plain view group as its native control inside the renderer.
    /// </summary>
    public class FrameRenderer : ViewRenderer<Frame, global::Android.Views.ViewGroup>
    {
        public FrameRenderer(Context context)
            : base(context)
        {
        }

        protected override global::Android.Views.ViewGroup CreateNativeControl() => new global::Android.Views.ViewGroup(Context);
    }
}
