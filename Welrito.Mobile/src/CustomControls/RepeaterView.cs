/*
 * A Grid that shows one templated view per ItemsSource item, filled row by row. The column count
 * comes from NoOfColumns, or from NoOfColumnsLandscape when the stored orientation is horizontal.
 * Setting ItemsSource, or an orientation change, clears and rebuilds everything. If the source
 * sends collection-change notifications, added and removed items change the children in place and
 * the grid cells are recomputed. Each created view is reported through ItemCreated, and
 * DisplayAsSquares sets the height so each cell is as tall as it is wide.
 */
using System.Collections;
using System.Collections.Specialized;
using Welrito.Mobile.Common;
using Xamarin.Forms;

namespace Welrito.Mobile.CustomControls
{
    public class RepeaterView : Grid
    {
        /// <summary>
        /// Every change runs Draw, which rebuilds the children and moves the collection-change
        /// subscription from the old source to the new one.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(
                nameof(ItemsSource),
                typeof(IEnumerable),
                typeof(RepeaterView),
                null,
                BindingMode.OneWay,
                propertyChanged: Draw);

        /// <summary>
        /// Used by CreateChildViewFor for every item, so it has to be set before ItemsSource
        /// contains items.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(
                nameof(ItemTemplate),
                typeof(DataTemplate),
                typeof(RepeaterView));

        /// <summary>
        /// Column counts are strings parsed in GetNumberOfRequiredCols. Changing them does not
        /// trigger a redraw by itself.
        /// </summary>
        public static readonly BindableProperty NoOfColumnsProperty =
            BindableProperty.Create(
                nameof(NoOfColumns),
                typeof(string),
                typeof(RepeaterView),
                "2",
                BindingMode.OneWay);

        public static readonly BindableProperty NoOfColumnsLandscapeProperty =
            BindableProperty.Create(
                nameof(NoOfColumnsLandscape),
                typeof(string),
                typeof(RepeaterView),
                "3",
                BindingMode.OneWay);

        /// <summary>
        /// When true, OnSizeAllocated sets HeightRequest so the cells come out square.
        /// </summary>
        public static readonly BindableProperty DisplayAsSquaresProperty =
            BindableProperty.Create(
                nameof(DisplayAsSquares),
                typeof(bool),
                typeof(RepeaterView),
                true);

        /// <summary>
        /// Written only by OnOrientationChanged. GetNumberOfRequiredCols reads it to choose between
        /// the two column counts.
        /// </summary>
        private PageOrientation _currentOrientation;

        /// <summary>
        /// Public so a page can attach it to its orientation notification. It stores the new
        /// orientation and then rebuilds the whole grid.
        /// </summary>
        public void OnOrientationChanged(object sender, PageOrientationEventArgs pageOrientationEventArgs)
        {
            _currentOrientation = pageOrientationEventArgs.Orientation;
            ReDraw();
        }

        public event RepeaterViewItemAddedEventHandler ItemCreated;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public string NoOfColumnsLandscape
        {
            get => (string)GetValue(NoOfColumnsLandscapeProperty);
            set => SetValue(NoOfColumnsLandscapeProperty, value);
        }

        public string NoOfColumns
        {
            get => (string)GetValue(NoOfColumnsProperty);
            set => SetValue(NoOfColumnsProperty, value);
        }

        public bool DisplayAsSquares
        {
            get => (bool)GetValue(DisplayAsSquaresProperty);
            set => SetValue(DisplayAsSquaresProperty, value);
        }

        private static void Draw(BindableObject bindable, object oldValue, object newValue)
        {
            // A null source returns here, before the unsubscribe. The existing children and the
            // old subscription stay as they are.
            if (!(newValue is IEnumerable enumerable))
            {
                return;
            }

            var repeaterView = (RepeaterView)bindable;

            // The old source is unsubscribed first. ReDraw passes the same object as both old and
            // new value, so its handler is removed and added back once instead of piling up.
            if (oldValue is INotifyCollectionChanged oldItemsSourceCollectionChanged)
            {
                oldItemsSourceCollectionChanged.CollectionChanged -= repeaterView.OnItemsSourceCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged notifyCollectionChanged)
            {
                notifyCollectionChanged.CollectionChanged += repeaterView.OnItemsSourceCollectionChanged;
            }

            repeaterView.Children.Clear();
            repeaterView.RowDefinitions = new RowDefinitionCollection();
            repeaterView.ColumnDefinitions = new ColumnDefinitionCollection();
            // Starts at -1 because the first item always opens row 0.
            var viewRow = -1;
            var viewColumn = 0;
            var numberOfCols = repeaterView.GetNumberOfRequiredCols();

            for (var i = 0; i < numberOfCols; i++)
            {
                repeaterView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }


            foreach (var item in enumerable)
            {
                var view = repeaterView.CreateChildViewFor(item);

                // A new row opens every numberOfCols items. With 5 items and 2 columns, rows open
                // at items 0, 2 and 4, and item 4 lands at row 2, column 0.
                if (viewColumn % numberOfCols == 0)
                {
                    repeaterView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    viewRow++;
                    viewColumn = 0;
                }

                repeaterView.Children.Add(view, viewColumn, viewRow);
                viewColumn++;
                repeaterView.OnItemCreated(view);
            }

            //Recalculate the grids children
            repeaterView.UpdateChildrenLayout();
            repeaterView.InvalidateLayout();
        }

        private void ReDraw()
        {
            // Passes the current source as both old and new value, so Draw rebuilds everything
            // with the current column count and keeps a single subscription.
            Draw(this, this.ItemsSource, this.ItemsSource);
        }

        /// <summary>
        /// In horizontal orientation, a landscape count that parses as a positive number wins.
        /// Otherwise the portrait count is used, or 1 if that is not a positive number. For
        /// example, landscape "abc" with portrait "2" gives 2, and portrait "0" gives 1.
        /// </summary>
        private int GetNumberOfRequiredCols()
        {
            var noOfColsParseSuccess = int.TryParse(NoOfColumns, out var cols);
            var noOfColsLandscapeParseSuccess = int.TryParse(NoOfColumnsLandscape, out var colsLandscape);

            if (_currentOrientation == PageOrientation.Horizontal && 
                noOfColsLandscapeParseSuccess &&
                colsLandscape > 0)
            {
                return colsLandscape;
            }
            return noOfColsParseSuccess && cols > 0
                ? cols
                : 1;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (DisplayAsSquares)
            {
                // Zero or missing definitions count as 1, which keeps the division away from zero.
                var noOfColumns = this.ColumnDefinitions?.Count ?? 1;
                var noOfRows = this.RowDefinitions?.Count ?? 1;
                noOfColumns = noOfColumns > 0 ? noOfColumns : 1;
                noOfRows = noOfRows > 0 ? noOfRows : 1;

                if (width > 0)
                {
                    // Each row is as tall as one column is wide. A width of 300 with 2 columns and
                    // 3 rows requests a height of 450.
                    this.HeightRequest = width / noOfColumns * noOfRows;
                }
            }
        }

        /// <summary>
        /// Overridable. The event args carry the view together with its BindingContext, which is
        /// the item it was built for.
        /// </summary>
        protected virtual void OnItemCreated(View view)
        {
            ItemCreated?.Invoke(this, new RepeaterViewItemAddedEventArgs(view, view.BindingContext));
        }

        /// <summary>
        /// Removes one child at OldStartingIndex per old item and inserts new children at
        /// NewStartingIndex + offset, then reassigns grid rows and columns. A reset redraws.
        /// </summary>
        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var hasChanged = false;

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ReDraw();
                return;
            }

            // Assumes each child matches one source item, in source order. A replace or move
            // removes at the old index and then inserts at the new one.
            if (e.OldItems != null)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    // Removes at the same index each time, because later children move down after
                    // every removal.
                    this.Children.RemoveAt(e.OldStartingIndex);
                }
                hasChanged = true;
            }

            if (e.NewItems != null)
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    var item = e.NewItems[i];
                    var view = CreateChildViewFor(item);
                    // Offsetting by i keeps the new items in order, starting at NewStartingIndex.
                    this.Children.Insert(i + e.NewStartingIndex, view);
                    OnItemCreated(view);
                }

                hasChanged = true;
            }

            if (hasChanged)
            {
                PlaceChildren();
                this.UpdateChildrenLayout();
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// Reflows every child by its position in the list. It keeps the existing column count and
        /// only adds or removes rows, using a rounded-up division. For example, 7 children in 3
        /// columns need (7 + 2) / 3 = 3 rows, and child 6 goes to row 2, column 0.
        /// </summary>
        private void PlaceChildren()
        {
            var numberOfCols = ColumnDefinitions.Count > 0 ? ColumnDefinitions.Count : 1;
            var numberOfRows = (Children.Count + numberOfCols - 1) / numberOfCols;
            while (RowDefinitions.Count < numberOfRows)
            {
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            while (RowDefinitions.Count > numberOfRows)
            {
                RowDefinitions.RemoveAt(RowDefinitions.Count - 1);
            }
            for (var i = 0; i < Children.Count; i++)
            {
                SetRow(Children[i], i / numberOfCols);
                SetColumn(Children[i], i % numberOfCols);
            }
        }

        /// <summary>
        /// Sets the item as the template's BindingContext before CreateContent, so the created view
        /// is bound to that item. Each call replaces the value from the previous one.
        /// </summary>
        private View CreateChildViewFor(object item)
        {
            ItemTemplate.SetValue(BindingContextProperty, item);
            return (View)ItemTemplate.CreateContent();
        }
    }
}
