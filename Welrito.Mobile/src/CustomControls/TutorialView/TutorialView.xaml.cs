/*
 * Dims the screen with a translucent Skia overlay, leaves a hole over one registered element at a
 * time, and shows that step's text above, below or in the centre, moving on with each tap. An
 * element registers a step through the attached TutorialViewData property, which hands the data to
 * its TutorialView, where steps are kept ordered by Index. Setting ShowTutorial or registering a
 * step calls Draw. On the main thread, Draw either builds the overlay (once at least one step fits
 * on screen) and requests a repaint, or tears everything down once the steps run out. The paint
 * handler draws the step at _currentCounter and skips steps that can't be located or don't fit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Prism;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Welrito.Common;
using MessageOnlyException = Welrito.Mobile.Logging.MessageOnlyException;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.Util;
using Welrito.Mobile.CustomControls.TutorialView.UILocationFetcher;
using Welrito.Mobile.Effects;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Theming;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace Welrito.Mobile.CustomControls.TutorialView
{
    /// <summary>
    /// One tutorial step: the element to highlight, its text, its place in the order, the owning
    /// TutorialView and how much of the element must stay on screen.
    /// </summary>
    public class TutorialViewData : BindableObject
    {
        /// <summary>
        /// Filled in by TutorialViewDataPropertyChanged with the element the data is attached to;
        /// while it is null the paint handler shows the text centred with no hole.
        /// </summary>
        public static readonly BindableProperty ViewProperty =
            BindableProperty.Create("View", typeof(VisualElement), typeof(TutorialViewData), null, BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(String), typeof(TutorialViewData), null, BindingMode.TwoWay);

        public static readonly BindableProperty IndexProperty =
            BindableProperty.Create("Index", typeof(int), typeof(TutorialViewData), null, BindingMode.TwoWay);

        public static readonly BindableProperty TutorialViewProperty =
            BindableProperty.Create("TutorialView", typeof(TutorialView), typeof(TutorialViewData), null, BindingMode.TwoWay);

        /// <summary>
        /// Zero or less means the whole element must fit on screen; a positive value is multiplied
        /// by the display density and added to the element's top to decide whether enough of it is
        /// visible.
        /// </summary>
        public static readonly BindableProperty MinVisibleHeightProperty =
            BindableProperty.Create("MinVisibleHeight", typeof(int), typeof(TutorialViewData), null, BindingMode.TwoWay);

        public VisualElement View
        {
            set { SetValue(ViewProperty, value); }
            get { return (VisualElement)GetValue(ViewProperty); }
        }

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (String)GetValue(TextProperty); }
        }

        public int Index
        {
            set { SetValue(IndexProperty, value); }
            get { return (int)GetValue(IndexProperty); }
        }

        public TutorialView TutorialView
        {
            set { SetValue(TutorialViewProperty, value); }
            get { return (TutorialView)GetValue(TutorialViewProperty); }
        }

        public int MinVisibleHeight
        {
            set { SetValue(MinVisibleHeightProperty, value); }
            get { return (int)GetValue(MinVisibleHeightProperty); }
        }
    }

    public partial class TutorialView : ContentView, IHasSkia
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private SKViewGpuCpuWrapper _skViewWrapper;
        private Label _tutorialLabel;
        private Grid _rootGrid;
        private int _currentCounter = 0;
        private StackLayout _textWrapper;
        private IUILocationFetcher _locationFetcher = null;
        private CustomGestureRecognizer _tutorialScreenTappedGestureRecognizer;
        private bool _created = false;


        /// <summary>
        /// Attached to the element to highlight, not to the TutorialView; the change callback links
        /// the two.
        /// </summary>
        public static readonly BindableProperty TutorialViewDataProperty =
            BindableProperty.CreateAttached(
                "TutorialViewData",
                typeof(TutorialViewData),
                typeof(TutorialView),
                null,
                BindingMode.TwoWay,
                null,
                TutorialViewDataPropertyChanged);

        private static void TutorialViewDataPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Ignores re-setting the same instance and clearing the property, so a step is never
            // registered twice by one assignment or removed here.
            if (oldvalue == newvalue || newvalue == null)
                return;

            // The element carrying the attached property becomes the step's View, so this cast
            // throws if it is attached to a bindable that is not a VisualElement.
            var view = (VisualElement)bindable;

            var data = (TutorialViewData)newvalue;
            // View is set before registration because AddTutorialViewData triggers a redraw that
            // needs the element's location.
            data.View = view;
            // When the data's TutorialView is not yet set, the step is silently not registered.
            data.TutorialView?.AddTutorialViewData(data);
        }

        public TutorialViewData TutorialViewData
        {
            get => (TutorialViewData)GetValue(TutorialViewDataProperty);
            set => SetValue(TutorialViewDataProperty, value);
        }

        public static readonly BindableProperty ShowTutorialProperty =
            BindableProperty.CreateAttached(
                "ShowTutorial",
                typeof(bool),
                typeof(TutorialView),
                false,
                BindingMode.TwoWay,
                null,
                ShowTutorialPropertyPropertyChanged);

        /// <summary>
        /// Any change, including to false, goes through Draw, which removes the overlay when
        /// ShowTutorial is false.
        /// </summary>
        private static void ShowTutorialPropertyPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = (TutorialView)bindable;
            view.Draw();
        }



        public bool ShowTutorial
        {
            get => (bool)GetValue(ShowTutorialProperty);
            set => SetValue(ShowTutorialProperty, value);
        }

        /// <summary>
        /// Collection to keep track off registered items for a specific key
        /// </summary>
        private readonly SortedList<int, TutorialViewData> _tutorialViewDataCollection =
            new SortedList<int, TutorialViewData>(new DuplicateKeyComparer<int>());

        public TutorialView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing until CreateTutorialViews has built the wrapper.
        /// </summary>
        public void InvalidateSurface()
        {
            _skViewWrapper?.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            _skViewWrapper?.SkiaComponentRegistered();
        }

        /// <summary>
        /// Registering a step restarts the tutorial from the first step via Reset.
        /// </summary>
        public void AddTutorialViewData(TutorialViewData data)
        {
            _tutorialViewDataCollection.Add(data.Index, data); // This would autosort
            Reset();
        }

        public void Draw()
        {
            // With 3 steps and _currentCounter at 3, this is false, so the overlay is destroyed
            // instead of repainted.
            bool showsTutorialAnyMoreDataRemaining = _tutorialViewDataCollection.Count > 0 && _currentCounter < _tutorialViewDataCollection.Count;
            if (ShowTutorial && showsTutorialAnyMoreDataRemaining)
            {
                // Both branches are posted to the main thread because they add, remove or
                // invalidate views.
                Device.BeginInvokeOnMainThread(InternalInvalidateSurface);
            }
            else
            {
                Device.BeginInvokeOnMainThread(DestroyTutorialViews);
            }
        }

        /// <summary>
        /// While the tutorial is hidden, the counter is left as is; DestroyTutorialViews resets it
        /// to 0 on teardown anyway.
        /// </summary>
        private void Reset()
        {
            if (!ShowTutorial)
            {
                return;
            }

            _currentCounter = 0;
            Draw();
        }

        /// <summary>
        /// Draws the current step: a full-screen dark layer clipped around the step's element, with
        /// the text placed away from it.
        /// </summary>
        private void SKViewGpuCpuWrapper_OnPaintSurface(object sender,
            PaintSurfaceEventArgs paintSurfaceEventArgs)
        {

            var size = paintSurfaceEventArgs.CanvasSize;
            var canvas = paintSurfaceEventArgs.Canvas;

            // Cleared first so an early return leaves a transparent canvas instead of the previous
            // step's frame.
            canvas.Clear();

            if (!ShowTutorial)
            {
                paintSurfaceEventArgs.Canvas.Clear();
                return;
            }


            int currentIteration = _currentCounter;

            // Can happen when a repaint is still pending after DrawNext moved past the last step.
            if (_tutorialViewDataCollection.Count <= currentIteration)
            {
                Logger.Warn(
                    $"no tutorial view found for index {currentIteration}"
                    );
                return;
            }

            // ElementAt picks by position in sort order, not by Index value: with Indexes 5, 10
            // and 20, a counter of 1 selects the step with Index 10.
            var tutorialViewData = _tutorialViewDataCollection.ElementAt(currentIteration).Value;

            if (tutorialViewData.View == null)
            {
                ConfigureTextualHint(
                    PositioningEnum.Center,
                    tutorialViewData.Text);
            }
            else
            {
                var uiLocationFetcher = GetLocationFetcher();
                NativeUILocationInfo nativeUiLocationInfo = uiLocationFetcher?.GetNativeUILocationInfo(tutorialViewData.View);

                // A step whose element can't be located is skipped; DrawNext posts another repaint
                // for the following step.
                if (nativeUiLocationInfo == null)
                {
                    // let's jump into the next
                    DrawNext();
                    return;
                }

                // SKRect takes left, top, right, bottom, so right and bottom are the origin plus
                // width and height: X 10, Y 20, width 100, height 50 give (10, 20, 110, 70).
                var rect = new SKRect(
                    nativeUiLocationInfo.X,
                    nativeUiLocationInfo.Y,
                    nativeUiLocationInfo.Width + nativeUiLocationInfo.X,
                    nativeUiLocationInfo.Height + nativeUiLocationInfo.Y);

                // Excludes the element's rectangle from later drawing, so the dark fill below
                // leaves a clear hole over the highlighted element.
                canvas.ClipRect(rect, SKClipOperation.Difference);


                // Only an element reaching below the canvas is checked; one that fits completely
                // is always shown.
                if (rect.Bottom > size.Height)
                {
                    // bottom not in screen
                    int minVisibleHeight = tutorialViewData.MinVisibleHeight;
                    if (minVisibleHeight > 0)
                    {
                        // At least minVisibleHeight should be visible
                        var itemEndPositionInNativeUnits = rect.Top + (minVisibleHeight * uiLocationFetcher.Density);

                        if (itemEndPositionInNativeUnits > size.Height)
                        {
                            // not enough space available, don't show the view
                            DrawNext();
                            return;
                        }
                    }
                    else
                    {
                        // Don't show, no space in the UI
                        DrawNext();
                        return;
                    }
                }

                // Text goes on the opposite side from the element. Example with a 2000-pixel
                // canvas: top 800 is not below 1000, so Bottom is chosen first, but a bottom of
                // 1600 passes 1500 (three quarters), so the text moves to the top.
                var position = rect.Top > size.Height / 2f ? PositioningEnum.Top : PositioningEnum.Bottom;

                if (PositioningEnum.Bottom == position)
                {
                    float threeFourthsOfScreen = size.Height * 0.75f;
                    position = rect.Bottom > threeFourthsOfScreen ? PositioningEnum.Top : PositioningEnum.Bottom;
                }

                ConfigureTextualHint(position, tutorialViewData.Text);
            }


            var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = Color.FromRgba(0, 0, 0, 216).ToSKColor()
            };

            // Disposes the native paint object after drawing.
            using (paint)
            {
                canvas.DrawRect(new SKRect(0, 0, size.Width, size.Height), paint);
            }
        }

        /// <summary>
        /// Places the text block in the root grid: row 0 for Top, row 1 for Bottom, and both rows
        /// for Center, where its centred layout options put it mid-screen.
        /// </summary>
        private void ConfigureTextualHint(PositioningEnum position, string text)
        {
            switch (position)
            {
                case PositioningEnum.Top:
                    Grid.SetRow(_textWrapper, 0);
                    Grid.SetRowSpan(_textWrapper, 1);
                    break;
                case PositioningEnum.Center:
                    Grid.SetRow(_textWrapper, 0);
                    Grid.SetRowSpan(_textWrapper, 2);
                    break;
                case PositioningEnum.Bottom:
                    Grid.SetRow(_textWrapper, 1);
                    Grid.SetRowSpan(_textWrapper, 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(position), position, null);
            }

            _tutorialLabel.Text = text;
        }

        /// <summary>
        /// Creates the overlay lazily on first use, and only when some step can be shown; otherwise
        /// it returns null and the caller's null check skips the repaint.
        /// </summary>
        private ISKViewWrapper GetCanvasView()
        {
            if (_skViewWrapper is null)
            {
                if (CheckIfTutorialViewIsNeeded())
                {
                    CreateTutorialViews();
                }
            }

            return _skViewWrapper;
        }

        /// <summary>
        /// Returns true as soon as any registered step is locatable and fits within the display
        /// height; it checks every step, not just the current one.
        /// </summary>
        private bool CheckIfTutorialViewIsNeeded()
        {
            if (_tutorialViewDataCollection == null || _tutorialViewDataCollection.Count == 0)
            {
                // nothing registered
                return false;
            }

            var availableScreenHeight = GetLocationFetcher();

            if (availableScreenHeight == null)
            {
                Logger.Error(
                    new MessageOnlyException("LocationFetcher could not be instantiated"),
                    "LocationFetcher could not be instantiated"
                    );
                return false;
            }

            var height = availableScreenHeight.Height;
            // Height is nullable because the fetcher leaves it unset when reading the display
            // fails.
            if (height == null || height <= 0)
            {
                Logger.Error(
                    new MessageOnlyException("LocationFetcher could not measure display height"),
                    "LocationFetcher could not measure display height"
                );
                return false;
            }

            // Iterates over a copy of the values.
            foreach (TutorialViewData uiElements in _tutorialViewDataCollection.Values.ToList())
            {
                NativeUILocationInfo location = availableScreenHeight.GetNativeUILocationInfo(uiElements.View);
                if (location == null)
                {
                    // Couldn't be calculated for some reason
                    Logger.Warn("Could not calculate position info for view. maybe it is not visible");
                    // Skips a step that cannot be located, so later steps are still checked.
                    continue;
                }

                if (uiElements.MinVisibleHeight > 0)
                {
                    // how many pixels are needed to show the hint
                    var itemEndPositionInNativeUnits = location.Y + (uiElements.MinVisibleHeight * availableScreenHeight.Density);
                    // Example: Y 1800, MinVisibleHeight 40, density 3 gives 1920, below a display
                    // height of 2000, so the overlay is needed.
                    if (itemEndPositionInNativeUnits < availableScreenHeight.Height)
                    {
                        return true;
                    }
                }
                else
                {
                    // OK, the view can show the complete hint control
                    if (location.Height + location.Y < availableScreenHeight.Height)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private Grid GetRootGrid()
        {
            // The grid lookup runs once and is cached; the overlay, text block and tap handler are
            // all added to this grid.
            return _rootGrid ??=
                LayoutSearchUtil.FindElementRecursively<Grid>(this, "RootControl");
        }

        private IUILocationFetcher GetLocationFetcher()
        {
            // The resolved fetcher is cached; a null result is simply resolved again on the next
            // call.
            return _locationFetcher ??= App.ResolvePrismService<IUILocationFetcher>();
        }

        #region Listener following

        /// <summary>
        /// One cached instance is used so DestroyTutorialViews can remove the same recognizer
        /// object it added.
        /// </summary>
        private CustomGestureRecognizer TutorialScreenTappedGestureRecognizer =>
            _tutorialScreenTappedGestureRecognizer ??= new CustomGestureRecognizer
            {
                Command = new Command(DrawNext)
            };

        /// <summary>
        /// Advances to the next step from a tap or a skipped step; past the last step, Draw tears
        /// the overlay down.
        /// </summary>
        private void DrawNext()
        {
            _currentCounter++;
            Draw();
        }

        #endregion

        #region Control Creation

        /// <summary>
        /// Builds the overlay canvas, the text block and the tap handler and adds them to the root
        /// grid, then fades the canvas in.
        /// </summary>
        private async void CreateTutorialViews()
        {
            if (_created)
                return;

            _skViewWrapper = new SKViewGpuCpuWrapper(App.IsEmulator, true, App.ResolvePrismService<IMainThreadService>(), false);

            var wrappedView = _skViewWrapper.View;

            // put is immidately invisibles, later on it is faded in
            wrappedView.Opacity = 0;

            // The handler is removed in DestroyTutorialViews so a discarded wrapper no longer
            // calls back into this view.
            _skViewWrapper.PaintSurface += SKViewGpuCpuWrapper_OnPaintSurface;

            _textWrapper = new StackLayout
            {
                Margin = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            var tutorialLabelColor = Color.White;
            var tutorialLabelSize = 24d;

            var tapToContinueHintColor = Color.White;
            var tapToContinueHintSize = 10d;

            // Defaults stay for any resource not read: if "FontSizeLarge" throws, "ColorWhite" is
            // already applied but both hint values keep their defaults.
            try
            {
                tutorialLabelColor = PrismApplicationBase.Current.Resources.GetResource<Color>("ColorWhite");
                tutorialLabelSize = PrismApplicationBase.Current.Resources.GetResource<double>("FontSizeLarge");
                tapToContinueHintColor = PrismApplicationBase.Current.Resources.GetResource<Color>("ColorLightGray");
                tapToContinueHintSize = PrismApplicationBase.Current.Resources.GetResource<double>("FontSizeSmall");
            }
            catch (Exception e)
            {
                Logger.Error(e, "Some resources could not be found");
            }

            _tutorialLabel = new Label
            {
                TextColor = tutorialLabelColor,
                FontSize = tutorialLabelSize,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            var tapToContinueHint = new Label
            {
                Text = ResxHelper.Localize("TutorialViewTapAnywhereText"),
                TextColor = tapToContinueHintColor,
                FontSize = tapToContinueHintSize,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = 100,
            };

            _textWrapper.Children.Add(_tutorialLabel);
            _textWrapper.Children.Add(tapToContinueHint);

            var rootGrid = GetRootGrid();
            rootGrid.GestureRecognizers.Add(TutorialScreenTappedGestureRecognizer);
            // Both go in cell 0,0; the text block is added after the canvas so it is drawn on top
            // of it, and the canvas spans both rows to cover the screen.
            rootGrid.Children.Add(_skViewWrapper, 0, 0);
            rootGrid.Children.Add(_textWrapper, 0, 0);
            Grid.SetRowSpan(_skViewWrapper, 2);

            // Called after the canvas is in the visual tree.
            SkiaComponentRegistered();

            // Fades the canvas from opacity 0 to 1 over 500 ms; _created is only set after the
            // fade completes.
            await wrappedView.FadeTo(1, 500);

            _created = true;

        }

        /// <summary>
        /// Removes the overlay, the text and the tap handler, and clears the fields so the next
        /// GetCanvasView call builds everything anew.
        /// </summary>
        private void DestroyTutorialViews()
        {
            if (!_created)
                return;

            Grid grid = GetRootGrid();
            _skViewWrapper.PaintSurface -= SKViewGpuCpuWrapper_OnPaintSurface;



            grid.Children.Remove(_skViewWrapper);
            grid.Children.Remove(_textWrapper);
            _textWrapper = null;

            _skViewWrapper = null;
            _tutorialLabel = null;

            grid.GestureRecognizers.Remove(TutorialScreenTappedGestureRecognizer);

            // Resets to 0 so the next time the tutorial is shown it starts at the first step.
            _currentCounter = 0;
            _created = false;
        }

        #endregion

        /// <summary>
        /// Goes through GetCanvasView so the first repaint also creates the overlay when needed.
        /// </summary>
        private void InternalInvalidateSurface()
        {
            ((IHasSkia)GetCanvasView())?.InvalidateSurface();
        }
    }
}
