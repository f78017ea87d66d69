/*
 * Hosts the piano score sheet, which draws through Skia, and hides or restores the surrounding
 * controls when a session starts or stops. The constructor sets up bindings, records each layout's
 * original size, padding and margin, and keeps the bottom stack's orientation matched to the
 * display's shape. Each change of SessionStarted waits on a static async mutex, so hide and
 * restore runs happen one after another, and the animation itself runs on the main thread. The
 * page and app lifecycle callbacks activate, deactivate and dispose the score sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welrito.Common;
using Welrito.Mobile.Common;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.SkiaFormsIntegration;
using Prism.AppModel;
using Prism.Navigation;
using Sharpnado.Shades;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class PianoMainContent : ContentView,

        ISkiaComponentsAware, ILazyViewLifecycleAware, IApplicationLifecycleAware, ISafeAreaInsetsAware,
        IDestructible
    {
        private const uint AnimationDuration = 350U;
        private static readonly Easing AnimationEasingFunction = Easing.CubicOut;
        /// <summary>
        /// Static, so every instance shares it: a new session animation waits until the one before
        /// it has finished.
        /// </summary>
        private static readonly AsyncMutex AnimationMutex = new AsyncMutex();
        private readonly List<VisualElement> _controlsToHide;
        /// <summary>
        /// Filled only for elements that are Layouts, in the same order as _controlsToHide. The
        /// restore loop steps through it with its own index, which moves on only for Layouts, so
        /// each entry stays with its element.
        /// </summary>
        private readonly List<Tuple<double, Thickness, Thickness>> _controlsInitialHeightPaddingAndMargin;
        private readonly double _contentWrapperSpacing;

        /// <summary>
        /// Builds a new list on every read.
        /// </summary>
        public IReadOnlyList<IHasSkia> SkiaComponents => new List<IHasSkia> {ScoreSheet};

        public static readonly BindableProperty SessionStartedProperty =
            BindableProperty.Create(nameof(SessionStarted), typeof(bool), typeof(PianoMainContent), false,
                propertyChanged: SessionStartedPropertyChanged);

        private static async void SessionStartedPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // Every change waits in line behind the animation before it. The handler then reads
            // the current SessionStarted value, not newvalue.
            await AnimationMutex.LockAsync(async () => await ((PianoMainContent) bindable).HOT_FIX_AnimateSessionPropertyChangedAsync().ConfigureAwait(true)).ConfigureAwait(true);
        }

        public bool SessionStarted
        {
            get => (bool) GetValue(SessionStartedProperty);
            set => SetValue(SessionStartedProperty, value);
        }

        public static readonly BindableProperty SettingsModelProperty =
            BindableProperty.Create(nameof(SettingsModel), typeof(MainPageSettingsModel), typeof(PianoMainContent),
                propertyChanged: SettingsModelPropertyChanged);

        private static void SettingsModelPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
        }

        public MainPageSettingsModel SettingsModel
        {
            get => (MainPageSettingsModel) GetValue(SettingsModelProperty);
            set => SetValue(SettingsModelProperty, value);
        }

        public PianoMainContent()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because Build uses the named elements that the XAML
            // creates.
            Build();

            _controlsToHide = new List<VisualElement> {TopWrapper, BottomWrapper, SettingsButtons, TempoNoteWrapper};
            _controlsInitialHeightPaddingAndMargin = new List<Tuple<double, Thickness, Thickness>>();

            foreach (var visualElement in _controlsToHide)
            {
                if (visualElement is Layout layout)
                {
                    _controlsInitialHeightPaddingAndMargin.Add(Tuple.Create(layout.HeightRequest, layout.Padding, layout.Margin));
                }
            }

            // Taken before any collapse, so a restore returns the spacing set in the XAML.
            _contentWrapperSpacing = ContentWrapper.Spacing;
            
            HandleBottomStackOrientation();
            // Runs again whenever the main display's info changes, such as on rotation.
            DeviceDisplay.MainDisplayInfoChanged += (sender, args) =>
            {
                var displayInfo = args.DisplayInfo;
                HandleBottomStackOrientation(displayInfo);
            };
        }

        private void HandleBottomStackOrientation(DisplayInfo? displayInfo = null)
        {
            // With no argument, reads the current main display.
            displayInfo ??= DeviceDisplay.MainDisplayInfo;

            // Wider than tall gives a horizontal stack. A 1920x1080 display is horizontal, and a
            // square display falls to vertical.
            if (displayInfo.Value.Width > displayInfo.Value.Height)
            {
                BottomStack.Orientation = StackOrientation.Horizontal;
            }
            else
            {
                BottomStack.Orientation = StackOrientation.Vertical;
            }
        }

        public void Build()
        {
            // Gives the score sheet the same 350 ms that the fades use.
            ScoreSheet.UIAnimationDelay = AnimationDuration;
            
            // The binding path is the same name as the property, so the value comes from the
            // matching property on the BindingContext.
            this.SetBinding(SessionStartedProperty, nameof(SessionStarted));
            this.SetBinding(SettingsModelProperty, nameof(SettingsModel));

            AnimateHeadphones();
        }

        public void OnResume()
        {
            ScoreSheet.Activate();
        }

        public void OnSleep()
        {
            ScoreSheet.Deactivate();
        }

        public void OnAppearing()
        {
            ScoreSheet.Activate();
        }

        public void OnDisappearing()
        {
            ScoreSheet.Deactivate();
        }

        public void Destroy()
        {
            // Disposes the score sheet that the lifecycle callbacks above activate and deactivate.
            ScoreSheet.Dispose();
        }

        public void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Replaces the view's whole padding with the insets.
            Padding = safeAreaInsets;
        }

        private void AnimateHeadphones()
        {
            var animation = new Animation();
            var expansion = new Animation(scale => { HeadphonesIcon.Scale = scale; }, 1, 1.25, Easing.SinInOut);
            var contraction = new Animation(scale => { HeadphonesIcon.Scale = scale; }, 1.25, 1, Easing.Linear);
            animation.Add(0.9, 0.95, expansion);
            animation.Add(0.95, 1, contraction);
            // Each 5000 ms cycle repeats forever and updates every 16 ms. The icon grows from 1 to
            // 1.25 between 4500 and 4750 ms, shrinks back by 5000 ms, and stays still for the rest
            // of the cycle.
            animation.Commit(this, "headphoneScaleAnimation", 16, 5000, repeat: () => true);
        }

        private Task HOT_FIX_AnimateSessionPropertyChangedAsync()
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                if (SessionStarted)
                {
                    // All elements fade to 0 at the same time. Only after that are Layouts
                    // collapsed to zero height, padding and margin, so they take no space.
                    // Elements that are not Layouts only fade.
                    await Task.WhenAll(_controlsToHide.Select(visualElement => visualElement.FadeTo(0, AnimationDuration, AnimationEasingFunction))).ConfigureAwait(true);
                    foreach (var visualElement in _controlsToHide)
                    {
                        if (visualElement is Layout layout)
                        {
                            layout.HeightRequest = 0;
                            layout.Padding = new Thickness(0);
                            layout.Margin = new Thickness(0);
                        }
                    }
                    // Stops the wrapper leaving gaps where the collapsed children were.
                    ContentWrapper.Spacing= 0;
                }
                else
                {
                    // Spacing and sizes come back before the fade-in, so elements appear at full
                    // size.
                    ContentWrapper.Spacing = _contentWrapperSpacing;
                    int index = 0;
                    foreach (var visualElement in _controlsToHide)
                    {
                        if (visualElement is Layout layout)
                        {
                            // Gives null if the list has fewer entries than index. In that case
                            // the layout is left as it is and index does not move.
                            var data = _controlsInitialHeightPaddingAndMargin.Skip(index).FirstOrDefault();
                            if (data != null)
                            {
                                layout.HeightRequest = data.Item1;
                                layout.Padding = data.Item2;
                                layout.Margin = data.Item3;
                                index++;
                            }
                        }
                    }

                    await Task.WhenAll(_controlsToHide.Select(visualElement => visualElement.FadeTo(1, AnimationDuration, AnimationEasingFunction))).ConfigureAwait(true);
                }
            });
        }
    }
}
