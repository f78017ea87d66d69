/*
 * Draws the score sheet on a SkiaSharp canvas and builds the measures it draws from a parsed
 * score. CreateMeasures maps the score into measure infos and adds an opening descriptive measure,
 * then optional count-in measures from RestartScoreSheet. It then adds a descriptive measure
 * wherever time signature, key or clef changes, ahead of the regular measure, and finally resets
 * the sheet and creates the position indicator drawer. On each paint, under the shared lock, the
 * handler finds which lines fall in the scrolled viewport from their cumulative heights and draws
 * only those. It then draws the note overlays, the start/stop button and, when the current entry
 * is visible, the position indicator.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MusicXml.Lib.Domain;
using NLog;
using SkiaSharp;
using Welrito.Common.SharedDomain;
using Welrito.LiveFeedback.Lib;
using Welrito.LiveFeedback.Lib.Api;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Drawers;
using Welrito.Mobile.CanvasComponents.Entry;
using Welrito.Mobile.CanvasComponents.Measure;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.Common;
using Welrito.ScoresParser.Lib.Domain;
using Welrito.ScoresParser.Lib.Processing;
using Xamarin.Forms;

namespace Welrito.Mobile.CanvasComponents
{
    public partial class CanvasScoreSheet : ContentView, IDisposable, IHasSkia
    {
        #region Methods

        /// <summary>
        /// Runs under _lockObject so the line snapshot, entries and scroll state are read together
        /// for the frame; nothing is painted while the draw loop is stopped or when there are no
        /// lines.
        /// </summary>
        private void _canvasView_PaintSurface(object sender, PaintSurfaceEventArgs e)
        {
            lock (_lockObject)
            {
                if (!IsDrawLoopRunning())
                {
                    return;
                }

                if (_scoreLineSnapshot == null || _scoreLineSnapshot.Length == 0)
                {
                    log.Warn("_lines is null or empty, skipping paint method");
                    return;
                }

                try
                {
                    _canvasViewPortHeight = e.CanvasSize.Height;
                    _canvasViewPortWidth = e.CanvasSize.Width;
                    var canvas = e.Canvas;
                    canvas.Clear(SKResources.SKColors.White);
                    // Ratio of canvas pixels to Forms units, e.g. a 1080 px canvas on a 360 unit
                    // wide view gives 3; ScalingInfo is rebuilt every frame so it follows size
                    // changes.
                    displayScaleFactor = e.CanvasSize.Width / (float) Width;
                    ScalingInfo = new ScalingInfo(displayScaleFactor, CustomScaleFactorPlayTypeAware);
                    var scalingInfo = ScalingInfo;
                    var startY = scalingInfo.ScaleWithoutAdaption(CanvasScoreLine.FormsInitialY);
                    var elapsedOnCanvasScaled = scrollOffset;
                    if (skiaView.UseEmulator.Value)
                    {
                        DrawWarning(new DrawInfo(0, 0, displayScaleFactor, CustomScaleFactorPlayTypeAware, canvas, false));
                    }

                    // Where the first line starts relative to the viewport: the scaled initial
                    // offset minus the scroll amount, so it turns negative as the sheet scrolls
                    // down.
                    var y = startY - elapsedOnCanvasScaled;
                    var startLineI = 0;
                    var endLineI = 0;
                    var startEntryI = 0;
                    var endEntryI = 0;
                    var yReached = 0f;
                    float? estimatedHeaderHeight = null;
                    var viewPortDrawOffsetY = 0f;
                    var lines = _scoreLineSnapshot;
                    var lineI = 0;
                    while (lineI < lines.Length)
                    {
                        var line = lines[lineI];
                        // The header allowance is taken once, as a fifth of the first line's
                        // height, and shifts the visibility threshold for every line.
                        if (estimatedHeaderHeight is null)
                        {
                            estimatedHeaderHeight = line.Height * 0.2f;
                        }

                        yReached += line.Height;
                        viewPortDrawOffsetY = (y + estimatedHeaderHeight.Value) * -1;

                        if (yReached <= viewPortDrawOffsetY)
                        {
                            startLineI++;
                            startEntryI += line.EntriesCount;
                        }

                        var viewPortDrawOffsetMax = line.Height * 1.1f;
                        if (yReached <= viewPortDrawOffsetY + e.CanvasSize.Height + viewPortDrawOffsetMax)
                        {
                            endLineI++;
                            endEntryI += line.EntriesCount;
                        }
                        else
                        {
                            break;
                        }

                        lineI++;
                    }

                    // endLineI is a count here but is used as an inclusive index below, and the
                    // clamp keeps it inside the array; in the example it stays 8. endEntryI turns
                    // the entry count into the last included entry index, floored at 0.
                    endLineI = Math.Min(lines.Length - 1, endLineI);
                    endEntryI = Math.Max(0, endEntryI - 1);
                    // Skipped lines are not drawn, so their heights are added to y to place the
                    // first visible line; in the example, -250 + 200 = -50.
                    var lineY = y + lines.Take(startLineI).Sum(skippedLine => skippedLine.Height);
                    for (var i = startLineI; i < endLineI + 1; i++)
                    {
                        var line = lines[i];
                        var drawInfo = new DrawInfo(0, lineY, displayScaleFactor, CustomScaleFactorPlayTypeAware, canvas, false);
                        line.Draw(drawInfo);
                        lineY += line.Height;
                    }

                    // Overlays are drawn for every entry after the lines, so they sit above the
                    // staff drawing; entries that are not CanvasNote are passed over. lineI is
                    // reused as the entry index.
                    var entries = _entries;
                    lineI = 0;
                    while (lineI < entries.Length)
                    {
                        var entry = entries[lineI] as CanvasNote;
                        entry?.DrawOverlay();
                        lineI++;
                    }

                    // Drawn after the sheet content so the button stays on top at the canvas
                    // origin.
                    startStopButton.Draw(new DrawInfo(0, 0, displayScaleFactor, CustomScaleFactorPlayTypeAware, canvas, false));

                    // The indicator is drawn only when the current entry lies in the entry range
                    // of the visible lines. It receives draw infos flattened from all lines in
                    // line order, to be indexed alongside _entries. Elapsed time falls back to 0
                    // without a timer.
                    if (currentEntryIndex >= startEntryI && currentEntryIndex <= endEntryI)
                    {
                        var pointInfo = lines.SelectMany(line => line.EntryDrawInfos).ToArray();

                        canvasPositionIndicatorDrawer?.DrawIndicator(pointInfo, _entries, currentEntryIndex,
                            scoreTimer?.GetElapsedTimeWithDelayInMilliseconds() ?? 0,
                            PositionIndicatorBallActive, PositionIndicatorBeatAnimationActive);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions collect across frames and the list is not emptied by a successful
                    // paint. The first two only end the current frame; the third is reported with
                    // the earlier ones, and the list starts over.
                    _exceptions.Add(ex);
                    if (_exceptions.Count >= 3)
                    {
                        HandleDrawingException(
                            new AggregateException(_exceptions),
                            "Error while painting surface.",
                            SKResources.Texts.CanvasScoreSheetActivatingFailed!);
                        _exceptions.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the emulator hint near the top-left corner using the paint cached under the
        /// CpuHint key; nothing is drawn in a measure-only pass.
        /// </summary>
        private void DrawWarning(DrawInfo drawInfo)
        {
            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            var style = StyleCache.GetStyle(StyleCacheKey.CpuHint, drawInfo, () => new SKPaint
            {
                Color = SKResources.SKColors.Black,
                Style = SKPaintStyle.StrokeAndFill,
                IsAntialias = true,
                TextSize = drawInfo.ScalingInfo.ScaleWithoutAdaption(9),
                Typeface = SKResources.SKFontReader.GetLatoRegular()
            });
            drawInfo.Canvas.DrawText("Using CPU for rendering because running in emulator",
                drawInfo.ScalingInfo.ScaleWithHorizontalAdaption(3), drawInfo.ScalingInfo.ScaleWithoutAdaption(15),
                style);
        }

        /// <summary>
        /// Wait mode turns on duration-based note width and note picker feedback first. Both
        /// collections are cleared before mapping, so an empty score leaves an empty sheet and
        /// returns without resetting it or creating a position indicator drawer.
        /// </summary>
        private void CreateMeasures(Score score)
        {
            if (SessionInfo.PlayType == PlayType.WaitMode)
            {
                DurationBasedNoteWidthEnabled = true;
                NotePickerFeedbackEnabled = true;
            }

            _scoreLines.Clear();
            _canvasMeasureAndDescriptiveMeasuresPair.Clear();
            var measureInfos = ScoreMapper.FromMusicXmlModel(score);
            var firstMeasureInfo = measureInfos.FirstOrDefault();
            if (firstMeasureInfo == null)
            {
                return;
            }

            // The first measure's key, time signature and clef are the starting state later
            // measures are compared against; beatsPerMeasure must be set before RestartScoreSheet
            // builds count-in measures.
            var previousKeyInfo = firstMeasureInfo.KeyInfo;
            var previousBarInfo = firstMeasureInfo.BarInfo;
            beatsPerMeasure = GetTimeStampsPerMeasure(previousBarInfo);
            var previousClef = AKUtil.MapClef(firstMeasureInfo.ClefInfo);
            var keyEntriesInitial = KeySignatureGenerator.GetKeySignatureEntries(previousKeyInfo.Fifths,
                previousClef);
            // The opening descriptor shows clef, time signature and key; secondDescriptor carries
            // only clef and key and is passed to AddMeasure with each regular measure.
            var firstDescriptor = new DescriptiveCanvasMeasure
            (
                this,
                previousClef,
                previousBarInfo.Numerator,
                previousBarInfo.Denominator,
                keyEntriesInitial
            );
            var secondDescriptor = new DescriptiveCanvasMeasure
            (
                this,
                previousClef,
                keySignatureEntries: keyEntriesInitial
            );
            AddMeasure(firstDescriptor, null);

            // Count-in measures are added only without a backing track and outside wait mode,
            // placing them after the opening descriptor and before the first real measure.
            if (SessionInfo.BackingTrackData == null && SessionInfo.PlayType != PlayType.WaitMode)
            {
                RestartScoreSheet();
            }

            foreach (var info in measureInfos)
            {
                var clef = AKUtil.MapClef(info.ClefInfo);
                var keyChanged = !previousKeyInfo.Equals(info.KeyInfo);
                var barChanged = !previousBarInfo.Equals(info.BarInfo);
                var clefChanged = !previousClef.Equals(clef);
                // The non-short-circuit | evaluates all three comparisons. Any change inserts a
                // descriptive measure holding what changed: key change entries only for a key
                // change (empty otherwise) and the new time signature only for a bar change; the
                // clef is always set.
                if (barChanged | keyChanged | clefChanged)
                {
                    var descriptorClef = clefChanged ? clef : previousClef;
                    int? numerator = null;
                    int? denominator = null;
                    var keyEntries = new (Accidental, int)[0];
                    if (keyChanged)
                    {
                        keyEntries = KeySignatureGenerator.GetKeySignatureChangeEntries(previousKeyInfo.Fifths,
                            info.KeyInfo.Fifths, descriptorClef);
                    }

                    if (barChanged)
                    {
                        numerator = info.BarInfo.Numerator;
                        denominator = info.BarInfo.Denominator;
                    }

                    var changeDescriptor = new DescriptiveCanvasMeasure
                    (
                        this,
                        descriptorClef,
                        numerator,
                        denominator,
                        keyEntries
                    );
                    // Replaced so regular measures after the change carry the full new key
                    // signature with the current clef, not the change entries.
                    secondDescriptor = new DescriptiveCanvasMeasure
                    (
                        this,
                        descriptorClef,
                        keySignatureEntries: KeySignatureGenerator.GetKeySignatureEntries(info.KeyInfo.Fifths, descriptorClef)
                    );
                    AddMeasure(changeDescriptor, null);
                    previousBarInfo = info.BarInfo;
                    previousKeyInfo = info.KeyInfo;
                    previousClef = AKUtil.MapClef(info.ClefInfo);
                }

                var measure = new RegularCanvasMeasure(info.HasPrefixSpace, info.MusicXmlWidth,
                    info.MusicXmlDivisions, this);
                foreach (var note in info.Notes)
                {
                    if (note.IsRest)
                    {
                        measure.CreateRest(note, false);
                    }
                    else
                    {
                        // When a change occurred, previousClef has already been updated for this
                        // measure, so notes are placed by the current clef.
                        measure.CreateNote(note, previousClef);
                    }
                }

                measure.FinishEntries();
                AddMeasure(measure, secondDescriptor);
            }

            ResetScoreSheet();
            // countInEntryCount is assigned only in RestartScoreSheet; without a count-in the
            // drawer gets the field's existing value.
            canvasPositionIndicatorDrawer = new CanvasPositionIndicatorDrawer(ScoreSheet, SessionInfo, countInEntryCount, SKResources);
        }

        private void RestartScoreSheet()
        {
            // The count-in covers about three seconds of beats, rounded up to whole measures: at
            // 120 bpm, round(3 * 2) = 6 beats; with 4 beats per measure, 6 / 4 = 1.5 ceils to 2
            // measures, so countInEntryCount is 8. The float division keeps the fraction so the
            // ceiling can round up.
            var countdown = (int) MathF.Ceiling((int) MathF.Round(3f * (SessionInfo.Bpm / 60f)) / (float) beatsPerMeasure);
            countInEntryCount = countdown * beatsPerMeasure;
            var countdownMeasuresCreated = 0;
            while (countdownMeasuresCreated < countdown)
            {
                // Each count-in measure has divisions of 1 and each rest has Duration 1, so every
                // rest is one division long. Rests take the session's beat type and dots, sit 25
                // units apart starting at 25, and the true flag marks them as count-in rests.
                var measure = new RegularCanvasMeasure(false, 0f, 1, this);
                const int countdownStepX = 25;
                var countdownX = countdownStepX;
                var countdownBeatsCreated = 0;
                while (countdownBeatsCreated < beatsPerMeasure)
                {
                    var countdownRest = new Note
                    {
                        IsRest = true,
                        Type = SessionInfo.BeatDuration.Type,
                        NumberOfDots = SessionInfo.BeatDuration.NumberOfDots,
                        DefaultX = countdownX,
                        Duration = 1
                    };

                    measure.CreateRest(countdownRest, true);
                    countdownX += countdownStepX;
                    countdownBeatsCreated++;
                }

                measure.FinishEntries();
                AddMeasure(measure, null);
                countdownMeasuresCreated++;
            }
        }

        #endregion Methods
    }
}
