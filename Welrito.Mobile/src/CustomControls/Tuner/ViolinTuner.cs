/*
 * Runs a violin tuner control: a top half with a headline, one button per string (G, D, A, E) and
 * a hint image, over a bottom half with shaded deviation bands, a moving line, two continue
 * buttons and two arrow markers. The control creates two commands and pushes them out through
 * OneWayToSource bindings. InitializeCommand selects the string config, rebuilds the note buttons,
 * sizes the bands and hides the line, and on its first run starts a pulse animation.
 * DrawLineCommand takes a deviation in percent and moves and colors the line while swapping
 * headline and image. DrawTuner and DrawLine post their work to the main thread and do nothing
 * until the control has been initialized and has a size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LabelHtml.Forms.Plugin.Abstractions;
using NLog;
using Prism;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;
using Welrito.Mobile.CustomControls.Buttons.WithConfig.Config;
using Welrito.Mobile.Extensions;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Resources;
using Welrito.Mobile.Theming;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace Welrito.Mobile.CustomControls.Tuner
{
    public class ViolinTuner : Grid, IDestructible
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly Color ColorRed = Color.FromHex("#E80617");
        private static readonly Color ColorYellow = Color.FromHex("#FFCE00");
        private static readonly Color ColorGreen = Color.FromHex("#11C147");

        /// <summary>
        /// OneWayToSource makes the control the producer: the command built in the constructor is
        /// written into whatever source property is bound here, and the bound side calls it with
        /// deviation readings.
        /// </summary>
        public static readonly BindableProperty DrawLineCommandProperty = BindableProperty.Create(
            nameof(DrawLineCommand), typeof(System.Windows.Input.ICommand), typeof(ViolinTuner), null, BindingMode.OneWayToSource);

        /// <summary>
        /// Also OneWayToSource; the bound side executes the command with a
        /// ViolinTunerInitializeCommandParameter to show or reconfigure the tuner.
        /// </summary>
        public static readonly BindableProperty InitializeCommandProperty = BindableProperty.Create(
            nameof(InitializeCommand), typeof(System.Windows.Input.ICommand), typeof(ViolinTuner), null, BindingMode.OneWayToSource);

        /// <summary>
        /// Used twice: as the deviation threshold for the yellow state in DrawLine, and as the band
        /// height in percent of the tuner half in DrawTuner, so band edges line up with the color
        /// changes.
        /// </summary>
        private const double SmallDeviationAreaInPercent = 32;
        /// <summary>
        /// Deviation at or below this (absolute, in percent) counts as in tune and turns the line
        /// green; also the height percentage of the inner band.
        /// </summary>
        private const double NoDeviationAreaInPercent = 5.5;
        /// <summary>
        /// DrawLine subtracts 3 (half of this) to center the line on its target and clamps with
        /// height - 6, so these literals assume this value stays 6.
        /// </summary>
        private const int LineHeightRequest = 6;
        /// <summary>
        /// Duration in milliseconds of each ScaleTo step of the pulse, so one pulse takes two of
        /// these.
        /// </summary>
        private const int AnimationLength = 400;

        /// <summary>
        /// Maps each MidiNote to the faint background drawn behind its note button; filled by
        /// DrawButtonContainer and read by RunPulseAnimationAsync and CancelPulseAnimation.
        /// </summary>
        private readonly Dictionary<int, CustomButton> _pulseAnimationBackgrounds = new Dictionary<int, CustomButton>();

        /// <summary>
        /// Replaced at the start of each pulse run; CancelPulseAnimation cancels it to stop a
        /// pending delay.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// Last size that triggered a redraw; OnSizeAllocated ignores changes smaller than 1 unit
        /// in both directions.
        /// </summary>
        private double _prevWidth;
        private double _prevHeight;

        /// <summary>
        /// Set only inside the first InitializeCommand run on the main thread; it gates DrawTuner,
        /// DrawLine and the early return of InitializeCommand.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// One entry per violin string; the list order is the left-to-right button order, and
        /// lookups use SingleOrDefault on MidiNote, so each MidiNote has to be unique or the lookup
        /// throws.
        /// </summary>
        private readonly static IList<ViolinTunerConfig> TunerConfigs = new List<ViolinTunerConfig>
        {
            new ViolinTunerConfig
            {
                MidiNote = 55,
                NoteName = "G",
                DefaultText = ResxHelper.Localize("ViolinTunerDefaultTextG"),
                DefaultImageSource = "pegs_tuner_g.png",
                LittleBitTooHighText = ResxHelper.Localize("ViolinTunerLittleBitTooHighText"),
                LittleBitTooHighImageSource = "fine_tuner_down_g.png",
                LittleBitTooLowText = ResxHelper.Localize("ViolinTunerLittleBitTooLowText"),
                LittleBitTooLowImageSource = "fine_tuner_up_g.png",
                TooHighText = ResxHelper.Localize("ViolinTunerTooHighText"),
                TooHighImageSource = "pegs_tuner_down_g.png",
                TooLowText = ResxHelper.Localize("ViolinTunerTooLowText"),
                TooLowImageSource = "pegs_tuner_up_g.png",
                InTuneText = ResxHelper.Localize("ViolinTunerInTuneText"),
                InTuneImageSource = "tuner_success.png",
                SoundSource= "violin_tuner_g"
            },
            new ViolinTunerConfig
            {
                MidiNote = 62,
                NoteName = "D",
                DefaultText = ResxHelper.Localize("ViolinTunerDefaultTextD"),
                DefaultImageSource = "pegs_tuner_d.png",
                LittleBitTooHighText = ResxHelper.Localize("ViolinTunerLittleBitTooHighText"),
                LittleBitTooHighImageSource = "fine_tuner_down_d.png",
                LittleBitTooLowText = ResxHelper.Localize("ViolinTunerLittleBitTooLowText"),
                LittleBitTooLowImageSource = "fine_tuner_up_d.png",
                TooHighText = ResxHelper.Localize("ViolinTunerTooHighText"),
                TooHighImageSource = "pegs_tuner_down_d.png",
                TooLowText = ResxHelper.Localize("ViolinTunerTooLowText"),
                TooLowImageSource = "pegs_tuner_up_d.png",
                InTuneText = ResxHelper.Localize("ViolinTunerInTuneText"),
                InTuneImageSource = "tuner_success.png",
                SoundSource = "violin_tuner_d"
            },
            new ViolinTunerConfig
            {
                MidiNote = 69,
                NoteName = "A",
                DefaultText = ResxHelper.Localize("ViolinTunerDefaultTextA"),
                DefaultImageSource = "pegs_tuner_a.png",
                LittleBitTooHighText = ResxHelper.Localize("ViolinTunerLittleBitTooHighText"),
                LittleBitTooHighImageSource = "fine_tuner_down_a.png",
                LittleBitTooLowText = ResxHelper.Localize("ViolinTunerLittleBitTooLowText"),
                LittleBitTooLowImageSource = "fine_tuner_up_a.png",
                TooHighText = ResxHelper.Localize("ViolinTunerTooHighText"),
                TooHighImageSource = "pegs_tuner_down_a.png",
                TooLowText = ResxHelper.Localize("ViolinTunerTooLowText"),
                TooLowImageSource = "pegs_tuner_up_a.png",
                InTuneText = ResxHelper.Localize("ViolinTunerInTuneText"),
                InTuneImageSource = "tuner_success.png",
                SoundSource = "violin_tuner_a"
            },
            new ViolinTunerConfig
            {
                MidiNote = 76,
                NoteName = "E",
                DefaultText = ResxHelper.Localize("ViolinTunerDefaultTextE"),
                DefaultImageSource = "pegs_tuner_e.png",
                LittleBitTooHighText = ResxHelper.Localize("ViolinTunerLittleBitTooHighText"),
                LittleBitTooHighImageSource = "fine_tuner_down_e.png",
                LittleBitTooLowText = ResxHelper.Localize("ViolinTunerLittleBitTooLowText"),
                LittleBitTooLowImageSource = "fine_tuner_up_e.png",
                TooHighText = ResxHelper.Localize("ViolinTunerTooHighText"),
                TooHighImageSource = "pegs_tuner_down_e.png",
                TooLowText = ResxHelper.Localize("ViolinTunerTooLowText"),
                TooLowImageSource = "pegs_tuner_up_e.png",
                InTuneText = ResxHelper.Localize("ViolinTunerInTuneText"),
                InTuneImageSource = "tuner_success.png",
                SoundSource = "violin_tuner_e"
            }
        };

        /// <summary>
        /// Null when the parameter's MidiNote is null or matches no entry; every use falls back
        /// with ?. and ?? to generic localized text and a generic image.
        /// </summary>
        private ViolinTunerConfig _currentViolinConfig;
        /// <summary>
        /// Assigned before _initialized is first set true, so DrawLine can read Hidecontinue from
        /// it once _initialized passes.
        /// </summary>
        private ViolinTunerInitializeCommandParameter _previousCommandParameter;

        private readonly BoxView _line;
        private readonly HtmlLabel _headLine;
        private readonly Image _image;

        private readonly StackLayout _buttonContainer;
        /// <summary>
        /// Shown while the note is out of tune; _continueButton takes its place once the deviation
        /// is within the in-tune band.
        /// </summary>
        private readonly CustomButton _lightContinueButton;
        private readonly CustomButton _continueButton;
        private readonly Grid _tunerGrid;
        private readonly BoxView _smallDeviationArea;
        private readonly BoxView _noDeviationArea;

        public System.Windows.Input.ICommand DrawLineCommand
        {
            set => SetValue(DrawLineCommandProperty, value);
            get => (System.Windows.Input.ICommand)GetValue(DrawLineCommandProperty);
        }

        public System.Windows.Input.ICommand InitializeCommand
        {
            set => SetValue(InitializeCommandProperty, value);
            get => (System.Windows.Input.ICommand)GetValue(InitializeCommandProperty);
        }

        /// <summary>
        /// Builds the whole visual tree once; the control stays invisible until InitializeCommand
        /// runs.
        /// </summary>
        public ViolinTuner()
        {
            _line = new BoxView
            {
                HeightRequest = LineHeightRequest,
                VerticalOptions = LayoutOptions.Start
            };

            _headLine = new HtmlLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 18,
                Margin = new Thickness(20, 0)
            };

            // These default sizes equal the wide-screen branch of OnSizeAllocated, which overrides
            // them after layout.
            _image = new Image
            {
                Source = (ImageSource)"goal_badge.png",
                HeightRequest = 186,
                WidthRequest = 375,
                Aspect = Aspect.AspectFit,
            };

            _lightContinueButton = new CustomButton
            {
                ButtonConfig = new ContainedButtonConfiguration
                {
                    Text = ResxHelper.Localize("ViolinTunerContinueButton"),
                    BasedOn = PrismApplicationBase.Current.Resources.GetResource<ContainedButtonConfiguration>("DefaultLightContainedButtonConfig")
                },
                Margin = new Thickness(20),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
            };

            // Starts hidden; only DrawLine makes it visible, when the reading is in tune.
            _continueButton = new CustomButton
            {
                ButtonConfig = new ContainedButtonConfiguration
                {
                    Text = ResxHelper.Localize("ViolinTunerContinueButton"),
                    BasedOn = PrismApplicationBase.Current.Resources.GetResource<ContainedButtonConfiguration>("DefaultContainedButtonConfig")
                },
                Margin = new Thickness(20),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };

            // All children share one cell, so later children draw over earlier ones.
            _tunerGrid = new Grid
            {
                Background = new SolidColorBrush(Color.FromHex("#EEEFF9"))
            };

            _smallDeviationArea = new BoxView
            {
                VerticalOptions = LayoutOptions.Start,
                Background = new SolidColorBrush(Color.FromHex("#E3E2F7")),
            };

            _noDeviationArea = new BoxView
            {
                VerticalOptions = LayoutOptions.Start,
                Background = new SolidColorBrush(Color.FromHex("#CECCF7")),
            };

            // Kept hidden until InitializeCommand has configured the content.
            IsVisible = false;

            Background = new SolidColorBrush(Color.FromHex("#F5F6FA"));
            RowSpacing = 0;
            // Two equal star rows make each half exactly Height / 2, which DrawTuner and DrawLine
            // use as the tuner height.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                },
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Star)
                }
            };

            // EndAndExpand pushes the headline, buttons and image to the bottom of the top half,
            // next to the tuner.
            var tunerContainer = new StackLayout
            {
                Spacing = 20,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            _buttonContainer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 10,
                Orientation = StackOrientation.Horizontal
            };

            tunerContainer.Children.Add(_headLine);
            tunerContainer.Children.Add(_buttonContainer);
            tunerContainer.Children.Add(_image);

            Children.Add(tunerContainer);

            // Add order is the z-order: outer band, inner band, then the line above both, with the
            // continue buttons on top.
            _tunerGrid.Children.Add(_smallDeviationArea);
            _tunerGrid.Children.Add(_noDeviationArea);
            _tunerGrid.Children.Add(_line);
            _tunerGrid.Children.Add(_continueButton);
            _tunerGrid.Children.Add(_lightContinueButton);

            var color = Color.FromHex("#860FD4");
            // Right-pointing triangle fixed at the vertical center of the left edge, marking the
            // zero-deviation position the line moves around.
            _tunerGrid.Children.Add(new Polygon
            {
                Points = new PointCollection
                {
                    new Point(0, 0),
                    new Point(30, 20),
                    new Point(0, 40)
                },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 40,
                WidthRequest = 30,
                Fill = color
            });

            // Mirror of the first marker, pointing left from the right edge at the same center
            // height.
            _tunerGrid.Children.Add(new Polygon
            {
                Points = new PointCollection
                {
                    new Point(0, 20),
                    new Point(30, 0),
                    new Point(30, 40)
                },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 40,
                WidthRequest = 30,
                Fill = color
            });

            // Column 0, row 1: the tuner area fills the bottom half.
            Children.Add(_tunerGrid, 0, 1);

            InitializeCommand = new Command<ViolinTunerInitializeCommandParameter>(parameter =>
            {
                // Only ChangingNoteAllowed, MidiNote and Hidecontinue are compared, so a call that
                // changes just ContinueCommand or ChangeNoteCommand returns here once the tuner is
                // initialized. On the first call _previousCommandParameter is null and
                // _initialized is false, so it never returns.
                if (_previousCommandParameter?.ChangingNoteAllowed == parameter.ChangingNoteAllowed &&
                    _previousCommandParameter?.MidiNote == parameter.MidiNote &&
                    _previousCommandParameter?.Hidecontinue == parameter.Hidecontinue &&
                    _initialized)
                {
                    return;
                }

                // Stored before the posted work runs, so the next call compares against this
                // parameter even if the UI work is still pending.
                _previousCommandParameter = parameter;

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // SingleOrDefault yields null for an unknown or null MidiNote and throws
                        // if two configs share it; a throw here ends in the catch below.
                        _currentViolinConfig = TunerConfigs.SingleOrDefault(c => c.MidiNote == parameter.MidiNote);
                        _headLine.Text = _currentViolinConfig?.DefaultText ?? ResxHelper.Localize("ViolinTunerDefaultTitle");
                        _image.Source = (ImageSource)(_currentViolinConfig?.DefaultImageSource ?? "no_pegs_tuner.png");

                        // A given ContinueCommand takes precedence; Hidecontinue hides both
                        // buttons only when no command is passed, and nothing here makes them
                        // visible again.
                        if (parameter.ContinueCommand != null)
                        {
                            _continueButton.Command = parameter.ContinueCommand;
                            _lightContinueButton.Command = parameter.ContinueCommand;
                        }
                        else if (parameter.Hidecontinue)
                        {
                            _lightContinueButton.IsVisible = false;
                            _continueButton.IsVisible = false;
                        }

                        IsVisible = true;

                        // Captured before _initialized flips so the pulse runs only on the first
                        // successful initialization.
                        bool firstDraw = !_initialized;
                        _initialized = true;

                        // Passing the resolved MidiNote rather than the requested one means an
                        // unmatched note selects no button, so every button is styled as not
                        // selected.
                        DrawButtonContainer(parameter.ChangeNoteCommand, _currentViolinConfig?.MidiNote, parameter.ChangingNoteAllowed);
                        // DrawTuner posts a further main-thread action, so the bands are sized
                        // after this action finishes; ResetLine hides the line until the first
                        // DrawLine call.
                        DrawTuner();
                        ResetLine();

                        if (firstDraw && parameter.MidiNote != null)
                        {
                            // The returned task is not awaited, so the surrounding catch covers
                            // only the part of RunPulseAnimationAsync that runs before its first
                            // await.
                            RunPulseAnimationAsync(_currentViolinConfig, parameter.ChangingNoteAllowed);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "something went wrong initializing violin tuner");
                    }
                });
            });

            // DrawLine reads a positive deviation as too high and a negative one as too low.
            DrawLineCommand = new Command<double>(deviation =>
            {
                try
                {
                    DrawLine(deviation);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "something went wrong initializing violin tuner");
                }
            });
        }

        /// <summary>
        /// Static lookup of the same table; returns null for a note that is not one of the four
        /// strings.
        /// </summary>
        public static ViolinTunerConfig GetViolinTunerConfig(int midiNote)
        {
            return TunerConfigs.SingleOrDefault(x => x.MidiNote == midiNote);
        }

        /// <summary>
        /// Rebuilds every note button from scratch. The pulse is cancelled first because the
        /// backgrounds it animates are about to be replaced and the map cleared.
        /// </summary>
        private void DrawButtonContainer(
            System.Windows.Input.ICommand command,
            int? selectedMidiNote,
            bool changingNoteAllowed)
        {
            CancelPulseAnimation();

            _pulseAnimationBackgrounds.Clear();

            // BatchBegin and BatchCommit group the removal and the four additions into one layout
            // update.
            _buttonContainer.BatchBegin();
            _buttonContainer.Children.Clear();

            foreach (var config in TunerConfigs)
            {
                var layout = new AbsoluteLayout();

                // The selected note keeps the plain default style inherited through BasedOn; the
                // branches below restyle only the other notes.
                var noteButtonConfig = new ContainedButtonConfiguration
                {
                    BasedOn = PrismApplicationBase.Current.Resources.GetResource<ContainedButtonConfiguration>("DefaultContainedButtonConfig"),
                    IconGlyph = config.NoteName,
                    IconFontFamily = ResourceDictionaryExtensions.GetPlatformFontName(PrismApplicationBase.Current.Resources, "Lato-Black"),
                    IconSize = PrismApplicationBase.Current.Resources.GetResource<double>("LargeIconButtonFontSize")
                };
                // The button passes its own config instance as the command parameter;
                // RunPulseAnimationAsync later finds the button by comparing this reference.
                var noteButton = new CustomButton
                {
                    Command = command,
                    CommandParameter = config,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                // With selectedMidiNote null every button enters this branch: all disabled and
                // gray when changing is not allowed, all white with a shadow otherwise.
                if (config.MidiNote != selectedMidiNote)
                {
                    if (!changingNoteAllowed)
                    {
                        noteButton.IsEnabled = false;
                        noteButtonConfig.ButtonBackground = ColorLoader.ColorLightestGray.FormsColor;
                        noteButtonConfig.Color = ColorLoader.ColorLightGray.FormsColor;
                        noteButtonConfig.Shades = null;
                    }
                    else
                    {
                        noteButtonConfig.ButtonBackground = Color.White;
                        noteButtonConfig.Color = ColorLoader.ColorMartinique.FormsColor;
                        noteButtonConfig.Shades = new System.Collections.ObjectModel.ReadOnlyCollection<Sharpnado.Shades.Shade>(
                            new Sharpnado.Shades.Shade[]
                            {
                                new Sharpnado.Shades.Shade
                                {
                                    Offset = new Point(0, 3),
                                    Color = Color.Black,
                                    Opacity = 0.3,
                                    BlurRadius = 6
                                }
                            });
                    }
                }

                noteButton.ButtonConfig = noteButtonConfig;

                // Both the background and the note button sit at the origin with AutoSize, so the
                // background has the button's size and grows around it when scaled.
                AbsoluteLayout.SetLayoutBounds(noteButton, new Xamarin.Forms.Rectangle(
                        0,
                        0,
                        AbsoluteLayout.AutoSize,
                        AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(noteButton, AbsoluteLayoutFlags.None);

                // Same shape as the note button but filled with a purple-to-violet gradient at 2%
                // of its alpha and disabled, so it is a barely visible halo that only the pulse
                // animation makes noticeable.
                var pulseAnimationBackground = new CustomButton
                {
                    ButtonConfig = new ContainedButtonConfiguration
                    {
                        BasedOn = noteButtonConfig,
                        ButtonBackground = new LinearGradientBrush
                        {
                            GradientStops = new GradientStopCollection
                            {
                                new GradientStop(ColorLoader.ColorPurple.FormsColor.MultiplyAlpha(0.02), 0),
                                new GradientStop(ColorLoader.ColorViolet.FormsColor.MultiplyAlpha(0.02), 1)
                            },
                            StartPoint = new Point(0, 0),
                            EndPoint = new Point(1, 0)
                        }
                    },
                    IsEnabled = false,

                };

                AbsoluteLayout.SetLayoutBounds(pulseAnimationBackground, new Xamarin.Forms.Rectangle(
                        0,
                        0,
                        AbsoluteLayout.AutoSize,
                        AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(pulseAnimationBackground, AbsoluteLayoutFlags.None);

                // Dictionary.Add throws on a duplicate key; the Clear at the top keeps repeated
                // redraws from hitting that.
                _pulseAnimationBackgrounds.Add(config.MidiNote, pulseAnimationBackground);

                layout.Children.Add(pulseAnimationBackground);
                layout.Children.Add(noteButton);

                // Each note is an AbsoluteLayout holding the background first and the button on
                // top.
                _buttonContainer.Children.Add(layout);
            }

            _buttonContainer.BatchCommit();
        }

        /// <summary>
        /// Sizes and centers both bands in the bottom half. Example: Height 800 gives a tunerHeight
        /// of 400, a 128-high outer band offset 136 (spanning 136 to 264) and a 22-high inner band
        /// offset 189 (spanning 189 to 211).
        /// </summary>
        private void DrawTuner()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (!_initialized)
                {
                    return;
                }

                // OnSizeAllocated can call this before layout has produced a real size; drawing
                // with zero height would collapse the bands.
                if (Height <= 0 || Width <= 0)
                {
                    return;
                }

                var tunerHeight = Height / 2;

                _smallDeviationArea.ModifyInBatch(smallDeviationArea =>
                {
                    var smallDeviationHeightRequest = tunerHeight * SmallDeviationAreaInPercent / 100;
                    smallDeviationArea.HeightRequest = smallDeviationHeightRequest;
                    // The bands use VerticalOptions Start, so TranslationY alone places them; half
                    // the leftover height centers them.
                    smallDeviationArea.TranslationY = (tunerHeight - smallDeviationHeightRequest) / 2;
                });

                _noDeviationArea.ModifyInBatch(noDeviationArea =>
                {
                    var noDeviationHeightRequest = tunerHeight * NoDeviationAreaInPercent / 100;
                    noDeviationArea.HeightRequest = noDeviationHeightRequest;
                    noDeviationArea.TranslationY = (tunerHeight - noDeviationHeightRequest) / 2;
                });
            });
        }

        /// <summary>
        /// Maps a deviation in percent to a line position, color, headline and image. The center of
        /// the bottom half is zero; ±100 percent reaches the top or bottom edge. Example with
        /// Height 800: maxAmp 200, deviation 0 gives 197 (line spans 197 to 203), 32 gives 133 with
        /// the line centered on the outer band's top edge at 136, 100 gives -3 clamped to 0, and
        /// -100 gives 397 clamped to 394.
        /// </summary>
        public void DrawLine(double deviationInPercent)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (!_initialized || Height <= 0 || Width <= 0)
                {
                    return;
                }

                // Undoes ResetLine so the line appears with its first reading.
                _line.Opacity = 1;

                var height = Height / 2;
                var maxAmp = height / 2;
                var translationY = maxAmp - ((deviationInPercent / 100) * maxAmp) - 3;

                if (translationY < 0)
                {
                    translationY = 0;
                }

                // Keeps the 6-high line fully inside the tuner half at the bottom end.
                var maxHeight = height - 6;

                if (translationY > maxHeight)
                {
                    translationY = maxHeight;
                }

                // The thresholds are inclusive: 5.5 is still green and 32 still yellow; the sign
                // only chooses between the too-high and too-low texts and images.
                var deviation = Math.Abs(deviationInPercent);

                if (deviation <= NoDeviationAreaInPercent)
                {
                    _line.Background = ColorGreen;

                    // Swapping the image only on change keeps a stream of readings in the same
                    // state from resetting the image each time.
                    UpdateTunerImageSourceIfChanged(_currentViolinConfig?.InTuneImageSource ?? "tuner_success.png");

                    _headLine.Text = _currentViolinConfig?.InTuneText ?? ResxHelper.Localize("ViolinTunerInTuneText");
                }
                else if (deviation <= SmallDeviationAreaInPercent)
                {
                    _line.Background = ColorYellow;

                    if (deviationInPercent > 0)
                    {
                        UpdateTunerImageSourceIfChanged(_currentViolinConfig?.LittleBitTooHighImageSource ?? "no_pegs_tuner.png");

                        _headLine.Text = _currentViolinConfig?.LittleBitTooHighText ?? ResxHelper.Localize("ViolinTunerLittleBitTooHighText");
                    }
                    else
                    {
                        UpdateTunerImageSourceIfChanged(_currentViolinConfig?.LittleBitTooLowImageSource ?? "no_pegs_tuner.png");

                        _headLine.Text = _currentViolinConfig?.LittleBitTooLowText ?? ResxHelper.Localize("ViolinTunerLittleBitTooLowText");
                    }
                }
                else
                {
                    _line.Background = ColorRed;

                    if (deviationInPercent > 0)
                    {
                        UpdateTunerImageSourceIfChanged(_currentViolinConfig?.TooHighImageSource ?? "no_pegs_tuner.png");

                        _headLine.Text = _currentViolinConfig?.TooHighText ?? ResxHelper.Localize("ViolinTunerTooHighText");
                    }
                    else
                    {
                        UpdateTunerImageSourceIfChanged(_currentViolinConfig?.TooLowImageSource ?? "no_pegs_tuner.png");

                        _headLine.Text = _currentViolinConfig?.TooLowText ?? ResxHelper.Localize("ViolinTunerTooLowText");
                    }
                }

                // In tune shows the regular continue button and hides the light one; out of tune
                // does the reverse. With Hidecontinue set, neither is shown here, whether or not a
                // ContinueCommand was supplied.
                if (deviation <= NoDeviationAreaInPercent)
                {
                    _lightContinueButton.IsVisible = false;

                    if (!_previousCommandParameter.Hidecontinue)
                    {
                        _continueButton.IsVisible = true;
                    }
                }
                else
                {
                    if (!_previousCommandParameter.Hidecontinue)
                    {
                        _lightContinueButton.IsVisible = true;
                    }

                    _continueButton.IsVisible = false;
                }

                // Applied last, after the color and texts for this reading are set.
                _line.TranslationY = translationY;
            });
        }

        /// <summary>
        /// Cancelling the token stops a pulse that is still in its initial delay, and
        /// CancelAnimations stops a ScaleTo already running on any background.
        /// </summary>
        public void CancelPulseAnimation()
        {
            _cancellationTokenSource.QuietCancelAndDispose();

            foreach (var background in _pulseAnimationBackgrounds.Values)
            {
                background.CancelAnimations();
            }
        }

        /// <summary>
        /// Called through Prism's IDestructible when the owning page is torn down; the map is
        /// emptied so the dropped backgrounds are not referenced from here.
        /// </summary>
        public void Destroy()
        {
            CancelPulseAnimation();

            _pulseAnimationBackgrounds.Clear();
        }

        private void UpdateTunerImageSourceIfChanged(string newImageSource)
        {
            // Compares file names of the current FileImageSource; if the current source is of
            // another kind the check fails and the source is always reassigned.
            if ((_image.Source as FileImageSource)?.File == newImageSource)
            {
                return;
            }

            _image.Source = (ImageSource)newImageSource;
        }

        private void ResetLine()
        {
            _line.Opacity = 0;
        }

        /// <summary>
        /// Disables every enabled note button, waits a second, scales the selected note's halo to
        /// 1.2 and back, then re-enables: all captured buttons when changing notes is allowed,
        /// otherwise only the button whose CommandParameter is this same config instance.
        /// </summary>
        private async System.Threading.Tasks.Task RunPulseAnimationAsync(ViolinTunerConfig config, bool changingNoteAllowed)
        {
            // No halo exists for a note that is not in the map, so there is nothing to animate.
            if (!_pulseAnimationBackgrounds.TryGetValue(config.MidiNote, out var backgroundView))
            {
                return;
            }

            _cancellationTokenSource = new System.Threading.CancellationTokenSource();

            // The Where keeps only enabled buttons, which excludes the always-disabled halos and
            // buttons disabled by DrawButtonContainer, so only these are re-enabled later.
            var buttons = _buttonContainer.Children.OfType<AbsoluteLayout>().SelectMany(x => x.Children).OfType<CustomButton>().Where(x => x.IsEnabled).ToList();

            buttons.ForEach(x => x.IsEnabled = false);

            // Cancelling the token during this delay makes it throw, so the method stops here
            // without scaling or re-enabling; DrawButtonContainer replaces the buttons after
            // cancelling anyway. ConfigureAwait(true) keeps the IsEnabled changes on the UI
            // context.
            await System.Threading.Tasks.Task.Delay(1000, _cancellationTokenSource.Token).ConfigureAwait(true);

            await backgroundView.ScaleTo(1.2, AnimationLength).ConfigureAwait(true);
            await backgroundView.ScaleTo(1, AnimationLength).ConfigureAwait(true);

            if (changingNoteAllowed)
            {
                buttons.ForEach(x => x.IsEnabled = true);
            }
            else
            {
                var button = buttons.FirstOrDefault(x => (x.CommandParameter as ViolinTunerConfig) is ViolinTunerConfig buttonConfig && buttonConfig == config);

                if (button != null)
                {
                    button.IsEnabled = true;
                }
            }

        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Sub-unit jitter such as 375.4 against 375 is ignored to avoid redrawing the bands on
            // every layout pass.
            if (Math.Abs(width - _prevWidth) < 1 && Math.Abs(height - _prevHeight) < 1)
            {
                return;
            }

            _prevHeight = height;
            _prevWidth = width;

            // Narrow screens up to 375 wide get a 250 by 124 image, about the same aspect ratio as
            // the 375 by 186 default.
            if (width <= 375)
            {
                _image.WidthRequest = 250;
                _image.HeightRequest = 124;
            }
            else
            {
                _image.WidthRequest = 375;
                _image.HeightRequest = 186;
            }

            // Band sizes depend on Height, so they are recomputed for the new size; DrawTuner
            // itself returns until the control is initialized.
            DrawTuner();
        }
    }
}
