/*
 * Renders a campaign path as a vertically scrolling SkiaSharp canvas: node circles in up to three
 * columns, joined by straight or S-shaped edges, over a tiled background. Data arrives through
 * ProvideDataCommand, which builds a grid of PathCell objects and resolves each cell's parent from
 * the row above. UpdateLessonProgressCommand refreshes one lesson's node and its children. Both
 * updates suppress node-triggered redraws while they run and invalidate once at the end. After
 * data or a size change, painting runs Draw twice: a measurement-only pass records the total
 * height and per-row anchors, and the real pass uses them to skip rows off screen. Touches go
 * first to the SkiaScroller, whose callback clamps the vertical offset, and then to the nodes.
 */
using Newtonsoft.Json;
using NLog;
using Prism.Ioc;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using SkiaSharp.Views.Forms;
using Welrito.Common;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.CanvasComponents.Cache;
using Welrito.Mobile.CanvasComponents.Resources;
using Welrito.Mobile.CanvasComponents.SkiaScroller;
using Welrito.Mobile.CanvasComponents.SkUtil;
using Welrito.Mobile.CanvasComponents.Util;
using Welrito.Mobile.CampaignPath.TangentArc;
using Welrito.Mobile.Caches;
using Welrito.Mobile.Common;
using Welrito.Mobile.Helper;
using Welrito.Mobile.RestClient.Proxy.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.CampaignPath
{
    /// <summary>
    ///     a view that can display a WELRITO campaign path
    /// </summary>
    public class CanvasCampaignPath : ContentView, IHasSkia
    {
        /// <summary>
        /// Radius in forms units of the two arcs in an S-shaped edge; it is scaled to pixels before
        /// use.
        /// </summary>
        private const float FormsTangentArcRadius = 25f;
        /// <summary>
        /// Used in three ways: as the resting top scroll offset, as the horizontal gap added to the
        /// cell size for column spacing, and as extra room below the last row in the bottom scroll
        /// limit.
        /// </summary>
        private const float ScrollOverlap = 20f;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly ISKFontReader _skFontReader;
        private readonly ISvgCache _svgCache;
        /// <summary>
        /// Collects drawing exceptions across paint calls; they are reported together once three
        /// have built up, and the list is then cleared.
        /// </summary>
        private readonly IList<Exception> _dirtyExceptionAggregator = new List<Exception>();
        private readonly SKTypeface _latoBoldItalicFont;

        private readonly ISKViewWrapper _skiaSharpView;

        private readonly ISkResources _skResources;

        private readonly ISkSvgDrawer _svgDrawer;
        private readonly bool _forceCpu;
        private readonly SkiaScroller _skiaScroller;

        /// <summary>
        /// Total measured content height in pixels; null means the next paint must run a
        /// measurement pass first.
        /// </summary>
        private float? _canvasHeight;

        /// <summary>
        /// Last Width and Height seen by the SizeChanged handler, so changes smaller than 0.1 are
        /// ignored.
        /// </summary>
        private double? _oldWidth, _oldHeight;

        /// <summary>
        /// Most negative scroll offset allowed, set by SetCanvasHeight. It is positive when the
        /// content is shorter than the viewport, and then scrolling is refused.
        /// </summary>
        private float? _maxBottomScrollOffset;
        private bool _dataProvided;
        /// <summary>
        /// Gates the redraw that node PropertyChanged events trigger. Batch updates clear it so
        /// that many node property changes cause a single InvalidateSurface at the end.
        /// </summary>
        private volatile bool _redrawOnNodeChange;

        /// <summary>
        /// Vertical translation applied to all content; it starts at ScrollOverlap and grows more
        /// negative as the user scrolls down.
        /// </summary>
        private float _scrollingYOffset;
        /// <summary>
        /// Rows by columns of cells, with null where a row has no entry. Draw only supports three
        /// columns.
        /// </summary>
        private PathCell[,] _grid = new PathCell[0, 0];
        private float? _canvasWidth;
        private float? _canvasViewportHeight;
        private float? _backgroundSvgHeight;
        /// <summary>
        /// Cumulative bottom y of each row, measured as if drawing started at y 0. It is filled
        /// only during a measurement pass and read by the drawing pass to detect rows above the
        /// viewport.
        /// </summary>
        private float[] _rowAnchors;
        private float _formsEdgeWidth = 7f;

        /// <summary>
        ///     when 'true' we don't catch or report on exceptions thrown during drawing.
        ///     Useful for seeing where drawing exceptions occur in the context of unit tests.
        /// </summary>
        public bool RethrowDrawingExceptions { get; set; }

        /// <summary>
        /// Executed with the tapped cell's Entry when an unlocked node reports a touch.
        /// </summary>
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(CanvasCampaignPath));

        public ICommand ItemTappedCommand
        {
            get => (ICommand) GetValue(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        /// <summary>
        /// OneWayToSource, so the view creates this command itself and pushes it out to the bound
        /// source, which calls it to supply the path grid.
        /// </summary>
        public static readonly BindableProperty ProvideDataCommandProperty = BindableProperty.Create(nameof(ProvideDataCommand), typeof(ICommand), typeof(CanvasCampaignPath), null, BindingMode.OneWayToSource);

        public ICommand ProvideDataCommand { get => (ICommand) GetValue(ProvideDataCommandProperty); private set => SetValue(ProvideDataCommandProperty, value); }

        /// <summary>
        /// OneWayToSource like ProvideDataCommand; the bound source calls it to push progress for a
        /// single lesson.
        /// </summary>
        public static readonly BindableProperty UpdateLessonProgressCommandProperty = BindableProperty.Create(nameof(UpdateLessonProgressCommand), typeof(ICommand), typeof(CanvasCampaignPath), null, BindingMode.OneWayToSource);

        public ICommand UpdateLessonProgressCommand { get => (ICommand) GetValue(UpdateLessonProgressCommandProperty); private set => SetValue(UpdateLessonProgressCommandProperty, value); }

        /// <summary>
        /// Receives the user-facing error text from HandleException.
        /// </summary>
        public static readonly BindableProperty OnErrorOccuredCommandProperty = BindableProperty.Create(nameof(OnErrorOccuredCommand), typeof(ICommand), typeof(CanvasCampaignPath), null, BindingMode.TwoWay);

        public ICommand OnErrorOccuredCommand
        {
            get => (ICommand) GetValue(OnErrorOccuredCommandProperty);
            set => SetValue(OnErrorOccuredCommandProperty, value);
        }

        /// <summary>
        /// Builds the whole grid from rows of LearnPathNode, so rows must be ordered top to bottom
        /// for parent lookup to work. An empty pathGrid makes Max throw; the command wrapper
        /// catches that.
        /// </summary>
        private async Task ProvideDataAsync(IList<IList<LearnPathNode>> pathGrid, IList<LessonProgressInfo> lessonProgressInfos, bool isUserPremium)
        {
            try
            {
                // Scrolling returns to the top before the new grid replaces the old one.
                ResetScrollOffset();
                _redrawOnNodeChange = false;
                var depth = pathGrid.Count;
                // The column count is the longest row, so shorter rows leave trailing null cells.
                _grid = new PathCell[depth, pathGrid.Max(row => row.Count)];

                for (var rowIndex = 0; rowIndex < pathGrid.Count; rowIndex++)
                {
                    var row = pathGrid[rowIndex];
                    for (var columnIndex = 0; columnIndex < row.Count; columnIndex++)
                    {
                        var gridCell = row[columnIndex];

                        if (gridCell.IsEmpty)
                        {
                            continue;
                        }

                        // The parent is searched only in the row directly above, among cells
                        // already placed there. A cell in the first row with a ParentId would
                        // index row -1.
                        PathCell parentCell = null;
                        if (gridCell.ParentId != null)
                        {
                            for (var parentColumnIndex = 0; parentColumnIndex < pathGrid[rowIndex - 1].Count; parentColumnIndex++)
                            {
                                var parentCellCandidate = _grid[rowIndex - 1, parentColumnIndex];

                                if (parentCellCandidate?.Entry.Id == gridCell.ParentId)
                                {
                                    parentCell = parentCellCandidate;
                                    break;
                                }
                            }
                        }

                        // Every cell starts with zero progress and without premium, so premium
                        // lessons show the badge until progress info updates them.
                        var pathCell = new PathCell
                        {
                            Entry = gridCell,
                            Percentage = 0,
                            NumberOfStars = 0,
                            IsUserPremium = false,
                            ParentCell = parentCell
                        };

                        // Creates the node before the cell goes into the grid; the node's event
                        // handlers are attached here once.
                        await CreateOrUpdateNodeAsync(pathCell);
                        _grid[rowIndex, columnIndex] = pathCell;
                    }
                }

                // Clearing the height forces the next paint to re-measure the new grid.
                _canvasHeight = default;

                foreach (var pathCell in _grid)
                {
                    if (pathCell?.Entry.IsLesson != true)
                    {
                        continue;
                    }

                    // vote for human-readable-ness in linq theatre!
                    var progressInfo = lessonProgressInfos.SingleOrDefault(p => p.LessonId == pathCell.Entry.Id);

                    if (progressInfo != null)
                    {
                        await UpdatePathCell(progressInfo, isUserPremium, pathCell);
                    }
                }

                // Set only when the whole build succeeds; PaintSurface draws nothing until it is
                // true.
                _dataProvided = true;
            }
            finally
            {
                // Runs even on failure so that node-triggered redraws are re-enabled and one
                // repaint is queued.
                _redrawOnNodeChange = true;
                InvalidateSurface();
            }
        }

        /// <summary>
        /// Finds the lesson by a linear scan of the grid. An unknown lesson id changes nothing but
        /// still triggers a repaint.
        /// </summary>
        private async Task UpdateLessonProgressAsync(LessonProgressInfo lessonProgressInfo, bool isUserPremium)
        {
            try
            {
                _redrawOnNodeChange = false;

                PathCell pathCell = null;
                foreach (var candidate in _grid)
                {
                    if (candidate?.Entry.Id == lessonProgressInfo.LessonId)
                    {
                        pathCell = candidate;
                        break;
                    }
                }

                if (pathCell != null)
                {
                    await UpdatePathCell(lessonProgressInfo, isUserPremium, pathCell);
                }
            }
            finally
            {
                _redrawOnNodeChange = true;
                InvalidateSurface();
            }
        }

        /// <summary>
        ///     Sets the view's culmination knob to its default position,
        ///     i.e. the default knob offset (<see cref="ScrollOverlap" />)
        ///     above the uppermost boundary (i.e. the last chapter).
        /// </summary>
        private void ResetScrollOffset()
        {
            // The property setter also invalidates. The scroller is told the new offset so that
            // its touch tracking continues from there instead of from a stale position.
            ScrollingYOffset = ScrollOverlap;
            _skiaScroller?.UpdateCurrentScrollOffsetAwayFromTouchGestures(ScrollingYOffset);
        }

        /// <summary>
        /// Copies progress into the cell and rebuilds its node. Percentage is treated as a
        /// fraction, so 1 or more counts as complete; the children are then rebuilt so their lock
        /// overlay and touch state are recomputed from their own IsLocked.
        /// </summary>
        private async Task UpdatePathCell(LessonProgressInfo lessonProgressInfo, bool isUserPremium, PathCell pathCell)
        {
            pathCell.Percentage = (float) lessonProgressInfo.ProgressPercentage;
            pathCell.IsUserPremium = isUserPremium;
            pathCell.NumberOfStars = lessonProgressInfo.NumberOfStars;
            await CreateOrUpdateNodeAsync(pathCell);

            if (pathCell.Percentage >= 1f)
            {
                var children = GetChildren(pathCell);

                foreach (var child in children)
                {
                    await CreateOrUpdateNodeAsync(child);
                }
            }
        }

        /// <summary>
        /// Scans the whole grid and matches parents by reference, so only cells linked during
        /// ProvideDataAsync are found.
        /// </summary>
        private IEnumerable<PathCell> GetChildren(PathCell pathCell)
        {
            var result = new List<PathCell>();
            if (_grid == null || _grid.Length < 1)
            {
                return result;
            }

            result.AddRange(_grid.Cast<PathCell>().Where(candidate => candidate?.ParentCell != null && candidate.ParentCell == pathCell));

            return result;
        }

        private float ScrollingYOffset
        {
            get => _scrollingYOffset;
            // Every assignment queues a repaint, including the clamped values set by
            // SetScrollOffset.
            set
            {
                _scrollingYOffset = value;
                InvalidateSurface();
            }
        }

        /// <summary>
        ///     the width of edges drawn between nodes. Unit = forms units.
        /// </summary>
        public float FormsEdgeWidth
        {
            get => _formsEdgeWidth;
            set
            {
                _formsEdgeWidth = value;
                InvalidateSurface();
            }
        }

        /// <summary>
        /// Wires the wrapped Skia view's touch and paint events, creates the scroller with
        /// SetScrollOffset as its offset callback, and hosts the wrapped view as Content. The
        /// commands are created last.
        /// </summary>
        public CanvasCampaignPath(ISKFontReader skFontReader, ISvgCache svgCache, ISKViewWrapper skViewWrapper, ISkResources skResources, ISkSvgDrawer svgDrawer, bool forceCpu)
        {
            _skFontReader = skFontReader;
            _svgCache = svgCache;
            _latoBoldItalicFont = _skFontReader.GetLatoBoldItalic();
            _skiaSharpView = skViewWrapper;
            _skResources = skResources;
            _svgDrawer = svgDrawer;
            _forceCpu = forceCpu;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;

            _skiaSharpView.View.HorizontalOptions = LayoutOptions.FillAndExpand;
            _skiaSharpView.View.VerticalOptions = LayoutOptions.FillAndExpand;
            _skiaSharpView.EnableTouchEvents = true;
            _skiaSharpView.Touch += SkiaSharpView_Touch;
            _skiaSharpView.PaintSurface += SkiaSharpView_PaintSurface;
            // The scroller reports each new offset through SetScrollOffset and receives back the
            // clamped value.
            _skiaScroller = new SkiaScroller(SetScrollOffset, false);

            SizeChanged += (sender, args) =>
            {
                var somethingChanged = false;

                // A tolerance of 0.1 keeps tiny layout jitter from discarding the measurements.
                if (!_oldWidth.HasValue || Math.Abs(_oldWidth.Value - Width) >= 0.1)
                {
                    _oldWidth = Width;
                    somethingChanged = true;
                }

                if (!_oldHeight.HasValue || Math.Abs(_oldHeight.Value - Height) >= 0.1)
                {
                    _oldHeight = Height;
                    somethingChanged = true;
                }

                if (somethingChanged)
                {
                    // Clearing all three cached sizes makes the next PaintSurface re-measure
                    // against the new size.
                    _canvasHeight = default;
                    _canvasViewportHeight = default;
                    _canvasWidth = default;

                    ResetScrollOffset();

                    InvalidateSurface();
                }
            };

            Content = _skiaSharpView.View;

            InitCommands();
        }

        private void InitCommands()
        {
            // The lambda assumes a non-null parameter; NotifyBusyStart and NotifyBusyEnd bracket
            // the load for an optional busy indicator.
            ProvideDataCommand = new Command<ProvideDataCommandParameter>(async data =>
            {
                try
                {
                    data.IsBusinessAware?.NotifyBusyStart(true);
                    await ProvideDataAsync(data.PathGrid, data.LessonProgressInfos, data.IsUserPrime);
                }
                catch (Exception e)
                {
                    // Failures are logged and forwarded as a localized message through
                    // OnErrorOccuredCommand, not thrown to the caller.
                    HandleException(e, ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong executing ProvideDataCommand");
                }
                finally
                {
                    data?.IsBusinessAware?.NotifyBusyEnd();
                }
            });

            UpdateLessonProgressCommand = new Command<UpdateLessonProgressCommandParameter>(async data =>
            {
                try
                {
                    await UpdateLessonProgressAsync(data.LessonProgressInfo, data.IsUserPrime);
                }
                catch (Exception e)
                {
                    HandleException(e, ResxHelper.Localize("ApplicationAnUnexpectedErrorOccuredMessage"), "Something went wrong executing UpdateLessonProgressCommand");
                }
            });
        }

        public void InvalidateSurface()
        {
            _skiaSharpView.InvalidateSurface();
        }

        public void SkiaComponentRegistered()
        {
            _skiaSharpView.SkiaComponentRegistered();
        }

        /// <summary>
        /// Skips painting until data exists and the view and canvas have positive sizes, because
        /// the scaling factor divides by Width.
        /// </summary>
        private void SkiaSharpView_PaintSurface(object sender, PaintSurfaceEventArgs args)
        {
            try
            {
                if (!_dataProvided || Width <= 0 || Height <= 0 || args.CanvasSize.Width <= 0 || args.CanvasSize.Height <= 0)
                {
                    return;
                }

                args.Canvas.Clear(SKColors.White);

                // Pixels per forms unit. For example, a canvas 1080 pixels wide in a view 360
                // units wide gives 3.
                var scalingFactor = args.CanvasSize.Width / (float) Width;

                // The origin x is the canvas centre, so column offsets in Draw are measured from
                // the middle.
                var mainDrawInfo = new DrawInfo(args.CanvasSize.Width / 2, 0, scalingFactor, 1, args.Canvas);

                // The measurement pass runs when any cached size is missing. It sets width and
                // viewport height first, because Draw returns an empty size without them, and then
                // derives the total height and scroll limit.
                if (!_canvasHeight.HasValue || !_canvasWidth.HasValue || !_canvasViewportHeight.HasValue)
                {
                    var sizeMeasurementOnlyDrawInfo = mainDrawInfo.WithSizeMeasurementOnly();
                    _canvasWidth = mainDrawInfo.ScalingInfo.ScaleWithoutAdaption((float) Width);
                    _canvasViewportHeight = mainDrawInfo.ScalingInfo.ScaleWithoutAdaption((float) Height);
                    SetCanvasHeight(Draw(sizeMeasurementOnlyDrawInfo).Height, _canvasViewportHeight.Value);
                }

                Draw(mainDrawInfo);
            }
            catch (Exception e)
            {
                // Single paint failures are tolerated; every third accumulated failure is reported
                // as one AggregateException.
                _dirtyExceptionAggregator.Add(e);
                if (_dirtyExceptionAggregator.Count >= 3)
                {
                    HandleException(new AggregateException(_dirtyExceptionAggregator), "error while drawing campaign path", _skResources.Texts.CampaignPathDrawFailed);
                    _dirtyExceptionAggregator.Clear();
                }
            }
        }

        private void SkiaSharpView_Touch(object sender, SKTouchEventArgs e)
        {
            // Scroll limits exist only after the first measurement pass, so touches before then
            // are logged and dropped.
            if (!_canvasHeight.HasValue || !_maxBottomScrollOffset.HasValue)
            {
                Logger.Error(new MessageOnlyException("touched before before path was drawn"), "touched before before path was drawn");
                return;
            }

            e.Handled = true;

            // The scroller sees every touch first. The node loop then stops at the first node
            // whose Touched returns true.
            _skiaScroller.HandleSKTouch(e);

            foreach (var pathCell in _grid)
            {
                if (pathCell?.Node?.Touched(e) == true)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Clamps a proposed offset. For example, with a canvas height of 3000 and a viewport of
        /// 1000, the bottom limit is -(3000 + 20 - 1000) = -2020. A value of -2500 becomes -2020,
        /// and any value of 20 or more becomes 20.
        /// </summary>
        private float SetScrollOffset(float newScrollOffset)
        {
            // The content fits in the viewport, so 0 is returned and the current offset is left
            // unchanged.
            if (_maxBottomScrollOffset.Value > 0)
            {
                return 0;
            }

            // do not scroll beyond bottom

            if (newScrollOffset < ScrollOverlap)
            {
                if (newScrollOffset < _maxBottomScrollOffset.Value)
                {
                    newScrollOffset = _maxBottomScrollOffset.Value;
                }
            }

            // do not scroll beyond top

            else
            {
                newScrollOffset = ScrollOverlap;
            }

            ScrollingYOffset = newScrollOffset;
            return ScrollingYOffset;
        }

        /// <summary>
        /// Lays out all rows and either measures or paints them, depending on drawInfo. It returns
        /// the cached total height if one exists, otherwise the height summed in this call.
        /// </summary>
        private SKSize Draw(DrawInfo drawInfo)
        {
            if (!_canvasWidth.HasValue || !_canvasViewportHeight.HasValue)
            {
                return SKSize.Empty;
            }

            var canvasWidth = _canvasWidth.Value;
            var canvasViewportHeight = _canvasViewportHeight.Value;

            // draws the background
            var canvasHeight = 0f;

            // The background is drawn only once a total height is known, so the first measurement
            // pass skips it.
            if (_canvasHeight != null)
            {
                // The SVG height is measured once and kept in _backgroundSvgHeight for later
                // paints.
                var backgroundSvgSize = _backgroundSvgHeight ?? (_backgroundSvgHeight = _svgDrawer.DrawSvg(drawInfo.Canvas, drawInfo.WithSizeMeasurementOnly(), "Svg/CampaignPathBackground.svg", 0, ScrollingYOffset, canvasWidth)
                    .Height).Value;
                _svgDrawer.DrawSvg(drawInfo.Canvas, drawInfo, "Svg/CampaignPathBackground.svg", 0, ScrollingYOffset, canvasWidth);

                // Tiles further copies downward from the first one, one SVG height apart, until
                // the viewport bottom is covered.
                var scrollIndex = ScrollingYOffset + backgroundSvgSize;
                while (scrollIndex < canvasViewportHeight)
                {
                    var backgroundScrollTranslation = scrollIndex;
                    var backgroundTranslationPlusSize = backgroundScrollTranslation + _backgroundSvgHeight ?? 0;
                    if (backgroundTranslationPlusSize >= 0)
                    {
                        _svgDrawer.DrawSvg(drawInfo.Canvas, drawInfo, "Svg/CampaignPathBackground.svg", 0, scrollIndex, canvasWidth);
                    }

                    scrollIndex += backgroundSvgSize;
                }
            }

            var mainDrawInfo = drawInfo.WithTranslation(0, ScrollingYOffset);

            // For example, a width of 360 gives a cell size of 90 forms units and a column
            // distance of 110.
            var cellSizeFormsBase = (float) Width / 3 - 30;
            var minEdgeHeightFormsBase = 70;
            var minColumnDistanceFormsBase = cellSizeFormsBase + ScrollOverlap;

            var cellSize = mainDrawInfo.ScalingInfo.ScaleWithoutAdaption(cellSizeFormsBase);
            var edgeHeight = mainDrawInfo.ScalingInfo.ScaleWithoutAdaption(minEdgeHeightFormsBase);
            var cellDistance = mainDrawInfo.ScalingInfo.ScaleWithoutAdaption(minColumnDistanceFormsBase);

            float nextRowYOffset = 0; // y value where the next row starts
            float currentRowHeight = 0; // height is a function of cells' content

            // calculate (as if we started at y 0) and find out the rows we actually have to draw
            var rows = _grid.GetLength(0);

            // array for storing relative offsets of each row, necessary when measuring size only and we thus can not employ scrolling yet 
            if (drawInfo.MeasureSizeOnly)
            {
                // A fresh anchor array is allocated only when measuring; drawing passes reuse it.
                _rowAnchors = new float[rows];
            }

            for (var rowIndex = 0; rowIndex < rows; rowIndex++)
            {
                var isNotFirstRow = rowIndex > 0;
                float? edgesRowYOffset;
                if (isNotFirstRow)
                {
                    // The edge zone starts at the bottom of the previous row; the new row begins
                    // one edge height below it.
                    edgesRowYOffset = nextRowYOffset + currentRowHeight;
                    nextRowYOffset += currentRowHeight + edgeHeight;

                    // Rows whose top lies more than one and a half previous-row heights above the
                    // viewport top are only measured; the others switch back to real drawing.
                    if (ScrollingYOffset + nextRowYOffset + currentRowHeight * 1.5 < 0)
                    {
                        if (!mainDrawInfo.MeasureSizeOnly)
                        {
                            mainDrawInfo = mainDrawInfo.WithSizeMeasurementOnly();
                        }
                    }
                    else
                    {
                        if (mainDrawInfo.MeasureSizeOnly)
                        {
                            mainDrawInfo = mainDrawInfo.WithDrawing();
                        }
                    }

                    currentRowHeight = 0;
                }
                else
                {
                    edgesRowYOffset = null;
                }

                // opt: breaking out of loop only works for drawing mode (and this helps us to not care about relative row anchors otherwise)
                if (!drawInfo.MeasureSizeOnly)
                {
                    // In drawing mode, the loop stops once a row begins below the viewport, so
                    // later rows cost nothing.
                    var rowIsAlreadyBelowbottomBoundary = ScrollingYOffset + nextRowYOffset - currentRowHeight - edgeHeight > canvasViewportHeight;
                    if (rowIsAlreadyBelowbottomBoundary)
                    {
                        break;
                    }

                    // A row whose measured bottom anchor is above the viewport top is only
                    // measured. The last row is excluded, so it is always drawn.
                    var rowIsAlreadyAbovetopBoundary = rowIndex < rows - 1 && ScrollingYOffset + _rowAnchors[rowIndex] < 0;
                    if (rowIsAlreadyAbovetopBoundary)
                    {
                        mainDrawInfo = mainDrawInfo.WithSizeMeasurementOnly();
                    }
                }

                for (var columnIndex = 0; columnIndex < _grid.GetLength(1); columnIndex++)
                {
                    var cell = _grid[rowIndex, columnIndex];

                    if (cell == null)
                    {
                        continue;
                    }

                    float columnOffset;
                    // Column 0 sits one column distance left of centre, column 2 one distance
                    // right, and any other index throws.
                    switch (columnIndex)
                    {
                        case 0:
                            columnOffset = cellDistance * -1;
                            break;
                        case 1:
                            columnOffset = 0;
                            break;
                        case 2:
                            columnOffset = cellDistance;
                            break;
                        default:
                            throw new ArgumentException($"illegal column index {columnIndex}");
                    }

                    // Edges are drawn only from the second row on, into the top of the current
                    // cell. Every such cell needs a parent with a node, because the parent's
                    // progress picks the colour.
                    if (edgesRowYOffset != null)
                    {
                        var edgeLabel = cell.Entry.EdgeLabel;
                        var textGapGap = mainDrawInfo.ScalingInfo.ScaleWithoutAdaption(10f);
                        // The edge spans from 10 scaled units below the previous row to 10 units
                        // above this row's top.
                        var rowShift = edgesRowYOffset.Value + textGapGap;

                        var edgeStart = mainDrawInfo.Translate(columnOffset, rowShift);
                        var middleEndYRelative = nextRowYOffset - textGapGap;
                        var edge = new EdgeInfo(mainDrawInfo.Translate(columnOffset, middleEndYRelative), edgeLabel, cell.ParentCell.Node.CircleProgressPercentage >= 1f ? _skResources.SkColors.CampaignPathEdgeColor : _skResources.SkColors.CampaignPathLockedEdgeColor);

                        // determines whether the edge will be short because halted by the column shifting right or left 
                        if (columnIndex == 1)
                        {
                            // A middle-column edge is shortened when a side cell appears in this
                            // row in a column that was empty in the row above.
                            var edgeIsPotentiallyHaltedByShiftOnTheLeft = _grid[rowIndex, 0] != null && _grid[rowIndex - 1, 0] == null;
                            var edgeIsPotentiallyHaltedByShiftOnTheRight = _grid[rowIndex, 2] != null && _grid[rowIndex - 1, 2] == null;

                            var disruptedEdgeStart = edgeIsPotentiallyHaltedByShiftOnTheLeft || edgeIsPotentiallyHaltedByShiftOnTheRight;
                            DrawStraightEdge(mainDrawInfo, edgeStart, edge, disruptedEdgeStart);
                        }
                        else
                        {
                            // A side cell connects to the cell above in its own column or, failing
                            // that, to the middle one above. Equal ordinals mean a straight line;
                            // otherwise an S-curve runs from the centre column.
                            var edgeStartRowAbove = _grid[rowIndex - 1, columnIndex] ?? _grid[rowIndex - 1, 1];
                            if (edgeStartRowAbove.Entry.Ordinal == cell.Entry.Ordinal)
                            {
                                DrawStraightEdge(mainDrawInfo, edgeStart, edge, false);
                            }
                            else
                            {
                                DrawLeftOrRightEdge(mainDrawInfo, mainDrawInfo.Translate(0, rowShift), edge);
                            }
                        }
                    }

                    cell.Node.FormsWidth = cellSizeFormsBase;
                    // Shifts left by half a cell so the node is centred on its column offset.
                    var centerCellHorizontally = mainDrawInfo.WithTranslation(mainDrawInfo.ScalingInfo.ScaleWithoutAdaption(cellSizeFormsBase) / -2, 0);

                    var sizeDrawn = cell.Node.Draw(centerCellHorizontally.WithTranslation(columnOffset, nextRowYOffset));

                    // The row height is the tallest node drawn in that row.
                    currentRowHeight = Math.Max(currentRowHeight, sizeDrawn.Height);
                }

                canvasHeight += currentRowHeight;
                if (drawInfo.MeasureSizeOnly)
                {
                    // Records the row's bottom. For example, with row heights 100 and 120 and an
                    // edge height E, the anchors are 100 and 220 + E.
                    _rowAnchors[rowIndex] = canvasHeight;
                }

                canvasHeight += edgeHeight;
            }

            return new SKSize(canvasWidth, _canvasHeight ?? canvasHeight);
        }

        /// <summary>
        /// Stores the measured height and derives the most negative scroll offset; see
        /// SetScrollOffset for a worked example.
        /// </summary>
        private void SetCanvasHeight(float scaleWithoutAdaption, float canvasViewPortHeight)
        {
            _canvasHeight = scaleWithoutAdaption;
            _maxBottomScrollOffset = (_canvasHeight + ScrollOverlap - canvasViewPortHeight) * -1;
        }

        /// <summary>
        ///     If the node already exists, this will update it.
        /// </summary>
        private async Task CreateOrUpdateNodeAsync(PathCell cell)
        {
            var labelText = cell.Entry.Text;
            var imageUrl = cell.Entry.ImageUrl;
            SKSvg badgeSvg = null;

            var circleStrokeColor = _skResources.SkColors.CampaignPathCircleStrokeColor;
            var textLabelBackgroundColor = _skResources.SkColors.CampaignPathCircleStrokeColor;
            if (cell.Entry.IsLesson)
            {
                if (cell.Entry.IsPremium && !cell.IsUserPremium)
                {
                    badgeSvg = _svgCache.GetFromResourcePath("Svg/Badge.svg");
                }

                if (cell.Entry.IsExam)
                {
                    textLabelBackgroundColor = _skResources.SkColors.CampaignPathExamCircleStrokeColor;
                    circleStrokeColor = _skResources.SkColors.CampaignPathExamCircleStrokeColor;
                }
            }
            else if (!cell.Entry.IsCampaignAchievement)
            {
                throw new ArgumentException("unsupported campaign entry type (neither lesson nor campaign achievement)");
            }

            // The image is loaded asynchronously through the SVG cache when the entry has a URL.
            var imageSvg = imageUrl == null ? null : await _svgCache.GetFromUrlAsync(imageUrl);

            SKSvg lockSvg;
            if (cell.IsLocked)
            {
                lockSvg = _svgCache.GetFromResourcePath("Svg/Lock.svg");
                textLabelBackgroundColor = _skResources.SkColors.CampaignPathCircleBaseColor;
                circleStrokeColor = _skResources.SkColors.CampaignPathCircleBaseColor;
            }
            else
            {
                lockSvg = null;
            }

            if (cell.Node == null)
            {
                // Handlers are attached only when the node is created, so repeated updates do not
                // add duplicate subscriptions.
                cell.Node ??= new CanvasCampaignPathNode(_skResources, _skFontReader.GetSquadRegular(), _svgDrawer);
                cell.Node.PropertyChanged += (sender, args) =>
                {
                    if (_redrawOnNodeChange)
                    {
                        InvalidateSurface();
                    }
                };
                cell.Node.OnTouched += (sender, args) => { ItemTappedCommand?.Execute(cell.Entry); };
            }

            cell.Node.LabelText = labelText;
            cell.Node.CircleBaseColor = _skResources.SkColors.CampaignPathCircleBaseColor;
            cell.Node.CircleStrokeColor = circleStrokeColor;
            cell.Node.TextLabelBackgroundColor = textLabelBackgroundColor;
            cell.Node.BadgeSvg = badgeSvg;
            cell.Node.ImageSvg = imageSvg;
            cell.Node.OverlaySvg = lockSvg;
            // Locked nodes show the lock overlay and do not accept touches, so they cannot fire
            // ItemTappedCommand.
            cell.Node.TouchEnabled = !cell.IsLocked;
            cell.Node.CircleProgressPercentage = cell.Percentage;
            cell.Node.NumberOfStars = cell.NumberOfStars;
        }

        private void DrawStraightEdge(DrawInfo drawInfo, SKPoint start, EdgeInfo middleEnd, bool shortLine)
        {
            // A short line starts 60 percent of the way down. For example, over a vertical span of
            // 100 it starts 60 lower.
            var shortenBy = shortLine ? (middleEnd.End.Y - start.Y) * .6f : 0;

            var paint = CreateEdgeStyle(drawInfo, middleEnd);

            var shortenedStart = new SKPoint(start.X, start.Y + shortenBy);

            // for some reason this is still faster than QuadraticBezierTo
            if (!drawInfo.MeasureSizeOnly)
            {
                drawInfo.Canvas.DrawLine(shortenedStart, middleEnd.End, paint);
            }
        }

        /// <summary>
        /// Builds an S-curve made of a vertical segment, an arc, a horizontal run, a second arc and
        /// a final vertical segment. The straight parts give up twice the radius in each direction
        /// to leave room for the arcs. Measurement passes draw nothing.
        /// </summary>
        private void DrawLeftOrRightEdge(DrawInfo drawInfo, SKPoint start, EdgeInfo end)
        {
            var height = end.End.Y - start.Y;

            if (drawInfo.MeasureSizeOnly)
            {
                return;
            }

            var scaledRadius = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsTangentArcRadius);

            using (var path = new SKPath())
            {
                path.MoveTo(start);

                // For example, a height of 100 and a radius of 25 leave 25 for each vertical
                // straight part.
                var cornerVerticalDistance = (height - scaledRadius * 2) / 2;

                var waypointVerticalDistance = (height - scaledRadius * 2) / 2;
                var waypointHorizontalDistance = end.End.X - start.X;
                var rightToLeft = waypointHorizontalDistance > 0;
                if (rightToLeft)
                {
                    waypointHorizontalDistance -= scaledRadius * 2;
                }
                else
                {
                    waypointHorizontalDistance += scaledRadius * 2;
                }

                path.LineTo(path.LastPoint.X, path.LastPoint.Y + cornerVerticalDistance);

                // The arc direction flag depends on whether the edge heads right or left.
                var startDirection = end.End.X > start.X ? TangentArcFlags.LargeArc : TangentArcFlags.None;

                path.TangentArcTo(
                    scaledRadius,
                    startDirection | TangentArcFlags.Down | TangentArcFlags.CornerDown);

                path.LineTo(path.LastPoint.X + waypointHorizontalDistance, path.LastPoint.Y);

                path.TangentArcTo(
                    scaledRadius,
                    startDirection | TangentArcFlags.Down | TangentArcFlags.None);

                path.LineTo(path.LastPoint.X, path.LastPoint.Y + waypointVerticalDistance);

                var paint = CreateEdgeStyle(drawInfo, end);
                drawInfo.Canvas.DrawPath(path, paint);
                if (end.Label != null)
                {
                    var labelFontSize = drawInfo.ScalingInfo.ScaleWithoutAdaption((float) _skResources.CampaignPathProperties.CampaignPathEdgeLabelFontSize);
                    // The label is centred on the edge's end x, one font size above the vertical
                    // midpoint of the edge.
                    drawInfo.Canvas.DrawText(end.Label, end.End.X, start.Y + (end.End.Y - start.Y) / 2 - labelFontSize, StyleCache.GetStyle(StyleCacheKey.CampaignPathEdgeLabels, $"{end.FillColor}", drawInfo, () => new SKPaint
                    {
                        IsAntialias = SKConstants.UseAntialiasing,
                        TextSize = labelFontSize,
                        Color = end.FillColor,
                        TextAlign = SKTextAlign.Center,
                        Typeface = _latoBoldItalicFont
                    }));
                }
            }
        }

        /// <summary>
        /// Builds the stroke paint through StyleCache, keyed by style kind and colour text, with
        /// the width scaled from FormsEdgeWidth and rounded caps.
        /// </summary>
        private SKPaint CreateEdgeStyle(DrawInfo drawInfo, EdgeInfo edgeInfo)
        {
            return StyleCache.GetStyle(StyleCacheKey.CampaignPathEdges, $"{edgeInfo.FillColor}", drawInfo, () => new SKPaint
            {
                IsAntialias = SKConstants.UseAntialiasing,
                IsStroke = true,
                Color = edgeInfo.FillColor,
                StrokeWidth = drawInfo.ScalingInfo.ScaleWithoutAdaption(FormsEdgeWidth),
                StrokeCap = SKStrokeCap.Round
            });
        }

        /// <summary>
        ///     Gives it's best to log occurred exception and to report it to the pipeline.
        /// </summary>
        private void HandleException(Exception e, string logText, string errorMessage)
        {
            // log exception
            Logger.Log(LogLevel.Error, e, logText);

            // log (user-friendly) error message to pipeline
            OnErrorOccuredCommand?.Execute(errorMessage);

            // re-throw for testing purposes
            if (RethrowDrawingExceptions)
            {
                // Rethrows only when RethrowDrawingExceptions is set; otherwise the error ends
                // here after logging and forwarding.
                throw e;
            }
        }
    }
}
