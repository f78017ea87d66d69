/*
 * Renders one activity record as a tappable list row: an optional start time, a state icon and a
 * bold title side by side, all filled through bindings on the cell's binding context. Tapping the
 * row pushes a details page for the bound record onto the supplied navigation stack. When the cell
 * is built with onlyViewing, it is disabled. When the cell appears, the title is given whatever
 * width is left after the time label and the icon.
 */
using Welrito.Mobile.Converters;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
    public class ActivityCell : ViewCell
    {
        //*************************************************Members*************************************************
        Image _imgState;
        /// <summary>
        /// Navigation stack of the hosting page, used only to open the details page on tap.
        /// </summary>
        INavigation _navigation;
        Label _label1;
        Label _label2;
        //**************************************************ctor***************************************************
        public ActivityCell(INavigation navigation,bool onlyViewing,bool showTime)
        {
            _navigation = navigation;
            _label1 = new Label { Text= "Label 1",  FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)), };
            if (showTime)
            {
                // StartTime is formatted through DateConverter, and the fixed width of 60 is taken
                // off the title's width again in OnAppearing.
                _label1.SetBinding(Label.TextProperty, new Binding("StartTime", BindingMode.OneWay, new DateConverter()));
                _label1.HorizontalOptions = LayoutOptions.StartAndExpand;
                _label1.VerticalOptions = LayoutOptions.StartAndExpand;
                _label1.WidthRequest = 60;
            }
            else
            {
                // Without showTime, the first label stays empty and requests no width, so it only
                // holds the row's starting position.
                _label1.Text = "";
                _label1.HorizontalOptions = LayoutOptions.StartAndExpand;
                _label1.VerticalOptions = LayoutOptions.StartAndExpand;
            }
            _label2 = new Label { Text = "Label 2", FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),FontAttributes = FontAttributes.Bold };
            _label2.SetBinding(Label.TextProperty, "Title");

            _imgState = new Image();
            _imgState.SetBinding(Image.SourceProperty, new Binding("State", BindingMode.OneWay,new StateConverter()));
            // Sizing the icon from the label's font size keeps it about as tall as the row text.
            _imgState.HeightRequest = _label1.FontSize;
            _imgState.HorizontalOptions = LayoutOptions.FillAndExpand;
            _imgState.VerticalOptions = LayoutOptions.CenterAndExpand;
            _imgState.WidthRequest = 40;
            this.IsEnabled = !onlyViewing;
            this.Tapped += ContextActionsCell_Tapped;

            MenuItem menu = new MenuItem { Text = "More" };
            menu.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

            menu.Clicked += (sender, e) => {
                var mi = (MenuItem)sender;
            };

            StackLayout layout = new StackLayout { Orientation = StackOrientation.Horizontal,HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions=LayoutOptions.FillAndExpand, Padding = new Thickness(15, 5, 5, 15) }; //orientation = horizontal
            layout.Children.Add(_label1);layout.Children.Add(_imgState);layout.Children.Add(_label2);
            View = layout;
        }
        //*************************************************Events***************************************************
        private void ContextActionsCell_Tapped(object sender, EventArgs e)
        {
            // The binding context must be an ActivityRecord; any other object makes this cast
            // throw when the row is tapped.
            _navigation.PushAsync(new ActivityDetailsView((ActivityRecord)BindingContext));
        }
        //*************************************************Methods**************************************************
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The title gets the width of the view two levels above it minus the two fixed
            // requests. With showTime, a 400-wide container leaves 400 - 60 - 40 = 300 for the
            // title.
            _label2.WidthRequest = this._label2.ParentView.ParentView.Width - _label1.WidthRequest - _imgState.WidthRequest;
        }
    }
}
