/*
 * Lists the activity ratings of one ProcessRecord in their Order sequence and offers a single
 * Continue button. Pressing it opens FinishProcessView for the record only when no rating is still
 * Open; otherwise an alert asks for all entries. InitPage builds the list and layout, and the
 * constructor then binds the ratings to that list, so InitPage must have run first. Back
 * navigation is blocked both in the navigation bar and for the hardware back button.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welrito.Mobile.Model;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
    public class ProcessDetailsView : BasePage
    {
        private List<Activity> activities;
        private ProcessRecord _record;
        private ListView _lstProcesses;

        public ProcessDetailsView(ProcessRecord record)
        {
            _record = record;
            // The collection is a sorted snapshot, so ratings added to the record later do not
            // appear. State changes on existing items still raise notifications.
            ObservableCollection<ActivityRecord> items =
                new ObservableCollection<ActivityRecord>(
                    _record.RatedActivites.AsEnumerable().OrderBy(x => x.Order));
            // _lstProcesses is created in InitPage, so this call fails if InitPage has not run
            // yet.
            _lstProcesses.SetBinding(ListView.ItemsSourceProperty, new Binding(".", source: items));
            // Only one button is shown, so the handler does not check which button was pressed.
            this.ShowNaviButtons(new Dictionary<NaviButton, string>
            {
                { NaviButton.Ok, "Continue" }
            });
            NaviButtonPressed += ProcessDetailsView_NaviButtonPressed;
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the hardware back button does nothing.
            return true;
        }
        private async void ProcessDetailsView_NaviButtonPressed(object sender, NaviButtonEventArgs e)
        {
            // Every rating must have left the Open state. With three ratings and one still Open
            // the count is 1, so the alert is shown. An empty list counts 0 and proceeds.
            if (_record.RatedActivites.Where(x => x.State == RecordState.Open).Count() == 0)
            {
                try
                {
                    FinishProcessView page = new FinishProcessView(_record);
                    await Navigation.PushAsync(page);
                }
                catch (Exception ex)
                {
                    // The message is shown so the respondent sees why navigation failed.
                    await DisplayAlert("Information", ex.Message, "OK");
                }
            }
            else
            {
                DisplayAlert("Information", "All entries must be entered", "OK");
            }
        }
        protected override void InitPage()
        {
            base.InitPage();
            Title = "Gourmet evaluation";
            // Each cell receives the page's Navigation and the configured ShowStartTime flag, read
            // when the cell is created. Uneven rows let each cell size to its content.
            _lstProcesses = new ListView
            {
                ItemTemplate = new DataTemplate(() => new ActivityCell(Navigation, false, _app.Container.Configuration.ShowStartTime)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
            };
            cr = new StackLayout
            {
                Children =
                    {
                        _lstProcesses
                    },
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            cr.SizeChanged += _content_SizeChanged;

        }


        private void _content_SizeChanged(object sender, EventArgs e)
        {

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void _lstProcesses_Refreshing(object sender, EventArgs e)
        {
            _lstProcesses.IsRefreshing = false;
        }
    }
}
