/*
 * Lays out a list of items as a wrapping grid of equal-width cells built from a data template, and
 * keeps the cells sized when the width or orientation changes. Property, size and orientation
 * changes are queued as jobs. One background loop takes the jobs in order, cancels whatever job is
 * still running, and starts the chosen one with a fresh token. A full draw builds views off the
 * main thread and swaps them into Children on it, while a layout refresh only resizes and
 * re-spaces the existing children. The _drawingFinished flag, shared between these threads,
 * decides whether a refresh may reuse the children or must fall back to a full draw.
 */
using NLog;
using Welrito.Mobile.Common;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    /// <summary>
    /// Wrap layout whose children get explicit width requests and left/top margins, so that each
    /// full row exactly fills the available width.
    /// </summary>
    public class FlexRepeaterView : FlexLayout
	{
		/// <summary>
		/// Queue of pending jobs, filled by RequestDrawing and RequestRefreshLayoutBounds and
		/// emptied only by the loop started in the constructor.
		/// </summary>
		private readonly BlockingCollection<Func<CancellationToken, Task>> _bc =
			new BlockingCollection<Func<CancellationToken, Task>>();

        /// <summary>
        /// Cancelled by Destroy; this ends the worker loop and, through the linked tokens, any job
        /// still running.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

		public FlexRepeaterView()
		{
            Wrap = FlexWrap.Wrap;
            JustifyContent = FlexJustify.Start;
            Direction = FlexDirection.Row;
            AlignItems = FlexAlignItems.Start;
            AlignContent = FlexAlignContent.Start;
            IsClippedToBounds = true;

            // The worker loop. Take blocks until a job arrives and throws
            // OperationCanceledException once Destroy is called, which ends the loop through the
            // empty catch.
            Task.Run(() =>
            {

                try
                {
                    var cts = new CancellationTokenSource();
                    while (!_cancellationTokenSource.IsCancellationRequested)
                    {
                        var toProcess = _bc.Take(_cancellationTokenSource.Token);
                        // Cancels the job started on the previous pass (a no-op the first time),
                        // so a stale draw stops at its next token check instead of overwriting
                        // newer output.
                        cts.Cancel();
                        // Drains everything queued meanwhile and keeps the newest request, or a
                        // pending full redraw, so a burst of changes costs one redraw.
                        while (_bc.TryTake(out var item))
                        {
                            // The check reads the delegate's method name, so it only works while
                            // DrawAsync is queued as a method group; a lambda wrapper would carry
                            // another name and lose its priority.
                            if (toProcess.Method.Name != nameof(DrawAsync))
                            {
                                toProcess = item;
                            }
                        }

                        cts = new CancellationTokenSource();
                        // Linking lets either Destroy or the next queued request cancel this job;
                        // if the token is already cancelled, Task.Run does not start it.
                        var combinedCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(_cancellationTokenSource.Token, cts.Token);
                        Task.Run(() => toProcess(combinedCancellationSource.Token), combinedCancellationSource.Token);
                    }
                }
                catch (OperationCanceledException)
                {

                }
            }, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Stops the worker permanently; requests queued afterwards are never processed.
        /// </summary>
        public void Destroy()
        {
            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Assigning a new list triggers a full redraw, but changes inside the same list do not,
        /// and no other property here triggers one.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IList), typeof(FlexRepeaterView), null, BindingMode.OneWay,
            propertyChanged: OnItemsSourcePropertyChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
            typeof(DataTemplate), typeof(FlexRepeaterView), null, BindingMode.OneWay);

        public static readonly BindableProperty NoOfColumnsPortraitProperty = BindableProperty.Create(
            nameof(NoOfColumnsPortrait), typeof(int), typeof(FlexRepeaterView), 2, BindingMode.OneWay);
        public static readonly BindableProperty NoOfColumnsLandscapeProperty = BindableProperty.Create(
            nameof(NoOfColumnsLandscape), typeof(int), typeof(FlexRepeaterView), 3, BindingMode.OneWay);
        public static readonly BindableProperty DisplayAsSquaresProperty = BindableProperty.Create(
            nameof(DisplayAsSquares), typeof(bool), typeof(FlexRepeaterView), true, BindingMode.OneWay);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing),
            typeof(int), typeof(FlexRepeaterView), 20, BindingMode.OneWay);
        public static readonly BindableProperty DisplayContentAnimatedProperty = BindableProperty.Create(
            nameof(DisplayContentAnimated), typeof(bool), typeof(FlexRepeaterView), true, BindingMode.OneWay);
        /// <summary>
        /// Values below 1, including the default -1, mean the column count comes from the portrait
        /// or landscape property; otherwise the count is derived from this width.
        /// </summary>
        public static readonly BindableProperty ColumnWidthProperty = BindableProperty.Create(
            nameof(ColumnWidth), typeof(double), typeof(FlexRepeaterView), -1.0, BindingMode.OneWay);

        /// <summary>
        /// Stays at its default value until OnOrientationChanged is first called; GetNumberOfCols
        /// reads it to choose between the two column counts.
        /// </summary>
        private PageOrientation _currentOrientation;

        private double _prevWidth;
        /// <summary>
        /// Volatile because jobs write it on the main thread and on worker threads, while size and
        /// orientation callbacks read it.
        /// </summary>
        private volatile bool _drawingFinished;

        private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (bindable is FlexRepeaterView flexRepeaterView)
            {
                flexRepeaterView.RequestDrawing();
            }
        }

        public bool DisplayContentAnimated
        {
            get => (bool)GetValue(DisplayContentAnimatedProperty);
            set => SetValue(DisplayContentAnimatedProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int NoOfColumnsLandscape
        {
            get => (int)GetValue(NoOfColumnsLandscapeProperty);
            set => SetValue(NoOfColumnsLandscapeProperty, value);
        }

        public int NoOfColumnsPortrait
        {
            get => (int)GetValue(NoOfColumnsPortraitProperty);
            set => SetValue(NoOfColumnsPortraitProperty, value);
        }

        public bool DisplayAsSquares
        {
            get => (bool)GetValue(DisplayAsSquaresProperty);
            set => SetValue(DisplayAsSquaresProperty, value);
        }

        public int Spacing
        {
            get => (int)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        public double ColumnWidth
        {
            get => (double)GetValue(ColumnWidthProperty);
            set => SetValue(ColumnWidthProperty, value);
        }

        public void OnOrientationChanged(object sender, PageOrientationEventArgs pageOrientationEventArgs)
        {
            _currentOrientation = pageOrientationEventArgs.Orientation;

            RequestRefreshLayoutBounds();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Width changes under one unit and all height-only changes are ignored, so repeated
            // layout passes do not flood the queue.
            if (Math.Abs(_prevWidth - width) < 1) return;

            _prevWidth = width;

            RequestRefreshLayoutBounds();
        }

        /// <summary>
        /// Builds the views on the worker thread, then replaces Children on the main thread. On the
        /// early return, and when cancelled partway, the flag stays false, so the next refresh
        /// request becomes a full draw.
        /// </summary>
        private async Task DrawAsync(CancellationToken token)
        {
            try
            {
                _drawingFinished = false;
                if (Width <= 0 || ItemsSource == null || ItemsSource.Count <= 0)
                {
                    return;
                }

                var views = GetViews(token);

                await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        if (DisplayContentAnimated)
                        {
                            Opacity = 0;
                        }

                        // If cancelled in the loop below, Children keeps only the views added so
                        // far; the next draw clears them again.
                        Children.Clear();
                        foreach (var view in views)
                        {
                            token.ThrowIfCancellationRequested();
                            Children.Add(view);
                        }

                        if (DisplayContentAnimated)
                        {
                            await this.FadeTo(1, 250).ConfigureAwait(true);
                        }

                        // Set only after every view is in place and the fade has ended, which lets
                        // later refreshes reuse these children.
                        _drawingFinished = true;
                    })
                    .ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception e)
            {
                Logger.Fatal(e, "Something went wrong drawing flex repeater view");
            }
        }

        /// <summary>
        /// Creates one view per item, then appends fillers. The token checks let a newer request
        /// abandon the build between views.
        /// </summary>
        private IList<View> GetViews(CancellationToken token)
		{
            var numberOfCols = GetNumberOfCols();
            // Ceiling division: 7 items in 3 columns give (7 + 2) / 3 = 3 rows.
            var numberOfRows = (ItemsSource.Count + numberOfCols - 1) / numberOfCols;
            // Columns plus the gaps between them fill the width. With Width 360, Spacing 20 and 3
            // columns, each item is (360 - 40) / 3 ≈ 106.7, and 3 × 106.7 + 2 × 20 = 360.
            var itemWidth = (Width - (numberOfCols - 1) * Spacing) / numberOfCols;
            var modulo = ItemsSource.Count % numberOfCols;
            // Fillers complete the last row. For 7 items in 3 columns, 7 % 3 = 1, so 2 fillers are
            // added; a full last row needs none.
            var emptyViewsCount = modulo == 0 ? 0 : (numberOfCols - modulo);

            var counter = 0;
            var views = new List<View>();
            foreach (var item in ItemsSource)
            {
                token.ThrowIfCancellationRequested();
                var child = CreateChildViewFor(item);
                SetSizeConstraints(child, itemWidth);

                SetSpacingAround(counter, numberOfCols, numberOfRows, child, Spacing);

                views.Add(child);
                counter++;
            }

            // Fillers get a size but no margin here; UpdateLayoutOfChildrenAsync later re-spaces
            // them like any other child.
            for (var i = 0; i < emptyViewsCount; i++)
            {
                token.ThrowIfCancellationRequested();
                var child = CreateEmptyView();
                SetSizeConstraints(child, itemWidth);

                views.Add(child);
            }

            return views;
		}

        private int GetNumberOfCols()
        {
            if (ColumnWidth < 1)
            {
                return _currentOrientation == PageOrientation.Vertical ? NoOfColumnsPortrait : NoOfColumnsLandscape;
            }

            return CalculateNumberOfCols();
        }

        /// <summary>
        /// Floors Width / ColumnWidth, then drops one column if the gaps would overflow. With Width
        /// 360, ColumnWidth 100 and Spacing 20, 3 columns need 300 + 40 = 340, which fits; at Width
        /// 320 that 340 does not fit, so 2 columns are used. The check runs once, and any result of
        /// 1 or less becomes 1.
        /// </summary>
        private int CalculateNumberOfCols()
        {
            var cols = (int)(Width / ColumnWidth);
            if (cols <= 1) return 1;

            var margin = Spacing *(cols - 1);
            if (Width < cols * ColumnWidth + margin)
            {
                cols -= 1;
            }

            return cols;
        }

        private static void SetSpacingAround(int counter, int numberOfCols, int numberOfRows, View view, int spacing)
        {
            var isFirstRow = counter < numberOfCols;
            // The last row starts at index numberOfCols × (numberOfRows − 1); with 3 columns and 3
            // rows, that is index 6 and up.
            var isLastRow = counter >= numberOfCols * (numberOfRows - 1);
            var isFirstCol = counter % numberOfCols == 0;
            var isLastCol = counter % numberOfCols == numberOfCols - 1;

            SetSpacingAround(isFirstRow, isFirstCol, isLastCol, isLastRow, view, spacing);
        }

        /// <summary>
        /// The branch order reduces to one rule: the left margin is spacing unless the cell is in
        /// the first column, and the top margin is spacing unless it is in the first row. Right and
        /// bottom are always 0, so each gap between neighbours is exactly one spacing, matching the
        /// itemWidth formula.
        /// </summary>
        private static void SetSpacingAround(bool isFirstRow, bool isFirstCol, bool isLastCol, bool isLastRow, View child, int spacing)
        {
            if (isFirstRow & isFirstCol)
            {
                child.Margin = new Thickness(0, 0, 0, 0);
            }
            else if (isFirstRow & isLastCol)
            {
                child.Margin = new Thickness(spacing, 0, 0, 0);
            }
            else if (isLastRow & isFirstCol)
            {
                child.Margin = new Thickness(0, spacing, 0, 0);
            }
            else if (isLastRow & isLastCol)
            {
                child.Margin = new Thickness(spacing, spacing, 0, 0);
            }
            else if (isFirstRow)
            {
                child.Margin = new Thickness(spacing, 0, 0, 0);
            }
            else if (isFirstCol)
            {
                child.Margin = new Thickness(0, spacing, 0, 0);
            }
            else if (isLastCol)
            {
                child.Margin = new Thickness(spacing, spacing, 0, 0);
            }
            else if (isLastRow)
            {
                child.Margin = new Thickness(spacing, spacing, 0, 0);
            }
            else
            {
                child.Margin = new Thickness(spacing, spacing, 0, 0);
            }
        }

        /// <summary>
        /// The height is set only when DisplayAsSquares is true; otherwise the template's own
        /// height request stays as it is.
        /// </summary>
        private void SetSizeConstraints(View child, double itemWidth)
        {
            child.WidthRequest = itemWidth;
            if (DisplayAsSquares)
            {
                child.HeightRequest = itemWidth;
            }
        }

        private static View CreateEmptyView()
        {
            var boxView = new BoxView { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Opacity = 0 };
            return boxView;
        }

        private View CreateChildViewFor(object item)
		{
			// The template is shared, so setting the context and creating the content must stay
			// together; each created view takes the item as its binding context.
			ItemTemplate.SetValue(BindingContextProperty, item);
			return (View)ItemTemplate.CreateContent();
		}

		/// <summary>
		/// Clearing the flag first means refresh requests that arrive before this draw completes
		/// also queue full draws.
		/// </summary>
		private void RequestDrawing()
		{
			_drawingFinished = false;
			_bc.Add(DrawAsync);
		}

        /// <summary>
        /// Falls back to a full draw while the children are missing, partial or still being built;
        /// otherwise queues a cheaper pass that only resizes the existing children.
        /// </summary>
        private void RequestRefreshLayoutBounds()
        {
            if (!_drawingFinished)
            {
                RequestDrawing();
                return;
            }

            _bc.Add(UpdateLayoutOfChildrenAsync);
        }

        /// <summary>
        /// Recomputes the column count and item width for the current Width and applies them to the
        /// existing children in order, fillers included; the number of children, and so of fillers,
        /// is not changed. Unlike DrawAsync, this method catches only cancellation.
        /// </summary>
        private async Task UpdateLayoutOfChildrenAsync(CancellationToken token)
        {
            try
            {
                var numberOfCols = GetNumberOfCols();
                var numberOfRows = (ItemsSource.Count + numberOfCols - 1) / numberOfCols;
                var itemWidth = (Width - (numberOfCols - 1) * Spacing) / numberOfCols;
                var counter = 0;
                await MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        foreach (var child in Children)
                        {
                            token.ThrowIfCancellationRequested();
                            SetSizeConstraints(child, itemWidth);
                            SetSpacingAround(counter, numberOfCols, numberOfRows, child, Spacing);
                            counter++;
                        }
                    })
                    .ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {

            }
        }
    }
}
