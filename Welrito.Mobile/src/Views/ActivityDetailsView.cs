/*
 * Shows one activity record and lets the user rate it on a five-face scale and enter how many
 * euros it is worth, then writes the result back through the repository. InitFirst fills the image
 * list that InitPage needs to create the rating buttons, and the constructor then restores a saved
 * rating once those buttons exist. Confirm saves the record as OK only when a face is chosen and a
 * value is typed. The other button saves it as NOK with zeros. The main layout and the button
 * panel are attached on first appearance, and the rating buttons are resized on every appearance.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Validator;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
    public class ActivityDetailsView : BasePage
    {
        //*************************************************Members*************************************************
        private StackLayout _layout;
        private StackLayout _naviPanel;
        private StackLayout _ratingLayout;
        private RelativeLayout _content;
        private Label _description;
        private Picker _valuePicker;
        private Slider _slider;
        private Entry _activityvalue;
        /// <summary>
        /// This record is also the binding context, so the Description and PriceDeviation bindings
        /// read it directly.
        /// </summary>
        private ActivityRecord _activityrec;
        /// <summary>
        /// Holds the face image file names in list order; InitPage reads them back to front.
        /// </summary>
        private List<string> _ratingImageList;
        //*************************************************Constructor*************************************************
        public ActivityDetailsView(ActivityRecord rec) : base()
        {
            _activityrec = rec;
            this.BindingContext = rec;
            // The relative layout is wrapped in a scroll view, but its children are added only in
            // OnAppearing.
            this.Content = new ScrollView
            {
                Content = _content
            };
            // Only OK records carry a rating. Satisfied is a 1-based position among the rating
            // buttons, so Satisfied 3 highlights child 2. _ratingLayout must already exist here,
            // which means InitPage has run before this body.
            if (_activityrec.State == RecordState.OK) { _ratingLayout.Children[_activityrec.Satisfied-1].Opacity = 1; ((ImageButton)_ratingLayout.Children[_activityrec.Satisfied - 1]).IsPressed = true;  }
            this.Title = rec.Title;
        }
        //*************************************************Interface*************************************************
        protected override void InitFirst()
        {
            base.InitFirst();
            // The list must be filled before InitPage, which indexes it while creating the rating
            // buttons.
            _ratingImageList = new List<string>();
            _ratingImageList.Add("smile1_2.png");
            _ratingImageList.Add("smile2_2.png");
            _ratingImageList.Add("smile3_2.png");
            _ratingImageList.Add("smile4_2.png");
            _ratingImageList.Add("smile5_2.png");
            
        }
        protected override void InitLast() { /* Nothing to initialize */ }
        protected override void InitPage()
        {
            base.InitPage();
            _content = new RelativeLayout();
            Button OK = new Button
            {
                Text = "Confirm",
                BackgroundColor = Color.Green,
                HorizontalOptions = LayoutOptions.FillAndExpand,BorderRadius = 1
            };
            OK.Clicked += btnOK_Clicked;
            Button NOK = new Button
            {
                Text = "Have not tried",
                BackgroundColor = Color.Red,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderRadius = 1
            };
            NOK.Clicked += btnNOK_Clicked;
            _naviPanel = new StackLayout { Children = { NOK, OK }, Orientation = StackOrientation.Horizontal, HeightRequest = 50, HorizontalOptions = LayoutOptions.FillAndExpand };
            _layout = new StackLayout { Padding = new Thickness(5, 20, 5, 20), Spacing = 30 };

            _description = new Label();
            _description.SetBinding(Label.TextProperty, "Description");
            _description.FontSize = Language.CommonFontSize;

            Image image = new Image();
            image.Source = ImageSource.FromFile("skala.jpg");
            _ratingLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };

            // Buttons are added in reverse image order. i = 0 takes list index 4 (smile5_2.png)
            // and i = 4 takes index 0, so the first child shows the last image.
            int counter = 4;
            for (int i = 0; i < 5; i++)
            {
                ImageButton btn = new ImageButton();
                btn.Source = ImageSource.FromFile(_ratingImageList[counter-i]);
                btn.WidthRequest = 50;
                btn.Opacity = 0.6;
                btn.IsPressed = false;
                // A tap fades every button to 0.6 and clears its pressed flag before marking the
                // tapped one. This leaves at most one button pressed, which RatingIsEntered and
                // Save rely on.
                btn.GestureRecognizers.Add(new TapGestureRecognizer((View sender) =>
                {
                    //set all to fade out
                    foreach (ImageButton item in _ratingLayout.Children)
                    {
                        item.IsPressed = false;
                        item.FadeTo(0.6, 250);
                    }
                    btn.FadeTo(1, 250);
                    btn.IsPressed = true;
                }));
                _ratingLayout.Children.Add(btn);
            }
            image.HorizontalOptions = LayoutOptions.FillAndExpand;
            image.HorizontalOptions = LayoutOptions.CenterAndExpand;

            _valuePicker = new Picker {HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.CenterAndExpand };

            _activityvalue = new Entry { Keyboard = Keyboard.Numeric };
            // The binding is two-way, so the record's stored PriceDeviation shows in the entry
            // when the page opens.
            _activityvalue.SetBinding(Entry.TextProperty, "PriceDeviation",BindingMode.TwoWay);
            _activityvalue.TextChanged += _activityvalue_TextChanged;
            _activityvalue.Focused += _activityvalue_Focused;

            for (int i = 0; i < 100; i++)
            {
                _valuePicker.Items.Add(i.ToString());
            }

            _slider = new Slider(1, 5, 3);
            _slider.SetBinding(Slider.ValueProperty, "Satisfied",BindingMode.TwoWay);
            _slider.WidthRequest = 100;
            _slider.HorizontalOptions = LayoutOptions.FillAndExpand;

            StackLayout inputs = new StackLayout
            {
                Children = {
                    new Label{Text="Satisfaction",FontSize=Language.CommonFontSize},_ratingLayout,
                   new Label{Text="How many Euros is this worth to you?",FontSize=Language.CommonFontSize},_activityvalue
                },
                Orientation = StackOrientation.Vertical,
                Padding=new Thickness(5,0,5,0)
            };

            _layout.Children.Add(_description);
            _layout.Children.Add(inputs);
        }

        private void _activityvalue_Focused(object sender, FocusEventArgs e)
        {
        }

        private void _activityvalue_TextChanged(object sender, TextChangedEventArgs e)
        {
            //check if valid
            if (e.NewTextValue.CompareTo(".") == 0 || string.IsNullOrEmpty(e.NewTextValue))
            {
                ((Entry)sender).Text = string.Empty;
                return;
            }
            else if(e.NewTextValue[e.NewTextValue.Length-1].CompareTo('.')==0)
            {
                if (string.IsNullOrEmpty(e.OldTextValue))
                    ((Entry)sender).Text = string.Empty;
                else
                    ((Entry)sender).Text = e.OldTextValue;
            }
            // Any further checks are left to the shared validator, which also runs after a
            // trailing dot was rolled back.
            Validator.Validator.HandleEntry(sender, e);
        }

        private void btnNOK_Clicked(object sender,EventArgs e)
        {
            // "Have not tried" needs no input and stores state NOK with value 0 and rating 0.
            Save(RecordState.NOK);
            Navigation.PopAsync();
        }
        private void btnOK_Clicked(object sender,EventArgs e)
        {
            // Confirm needs both a chosen face and a non-empty value. Otherwise the page stays
            // open and an alert is shown.
            if (RatingIsEntered())
            {
                Save(RecordState.OK);
                Navigation.PopAsync();
            }
            else
            {
                DisplayAlert("Information", "Please enter all values!", "OK");
            }
            
        }
        private bool RatingIsEntered()
        {
            bool result = false;
            // The index stays 0 when no button is pressed; otherwise it becomes the 1-based
            // position of the first pressed button.
            int index = 0;
            for (int i = 0; i < _ratingLayout.Children.Count; i++)
            {
                if(((ImageButton)_ratingLayout.Children[i]).IsPressed)
                {
                    index = i+1;
                    break;
                }
            }
            if (index != 0 && !string.IsNullOrEmpty(_activityvalue.Text)) { result = true; }

            return result;
        }
        private void Save(RecordState state)
        {
            // A rating of 0 is stored for NOK, since the search below runs only for OK.
            int index = 0;
            if (state == RecordState.OK)
            {   
                for (int i = 0; i < _ratingLayout.Children.Count; i++)
                {
                    if (((ImageButton)_ratingLayout.Children[i]).IsPressed)
                    {
                        index = i + 1;
                        break;
                    }
                }
            }
            else
            {
                // Forcing the entry to "0" makes the stored value 0 for NOK.
                _activityvalue.Text = "0";
            }
            _activityrec.State = state;
            // The creation date is overwritten with the current time on every save.
            _activityrec.CreationDate = DateTime.Now;
            // Convert.ToInt32 needs an integer string here. The TextChanged handler keeps dots
            // out, and Confirm refuses an empty entry.
            _activityrec.PriceDeviation = Convert.ToInt32(_activityvalue.Text);
            _activityrec.Satisfied = index;
            // The whole updated record is persisted through the app container's repository.
            _app.Container.DbRepository.Update(_activityrec);
        }
        protected override void InitData() { base.InitData(); }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The layout and button panel are added the first time the page appears. Returning to
            // this page keeps them as they are.
            if (!_content.Children.Contains(_layout))
            {
                // The layout is pinned at the parent's Y with full width. The button panel is
                // placed at the parent's height minus its requested height of 50, so it sits along
                // the bottom.
                _content.Children.Add(_layout, null, Constraint.RelativeToParent((parent) => { return parent.Y; }), Constraint.RelativeToParent((parent) => { return parent.Width; }));
                _content.Children.Add(_naviPanel, null, Constraint.RelativeToParent((parent) => { return parent.Height - _naviPanel.HeightRequest; }), Constraint.RelativeToParent((parent) => { return parent.Width; }));
            }

            // Each face gets the row width minus count times (Spacing - 1), divided by the count.
            // A 300-wide row with the default spacing of 6 gives (300 - 5 * 5) / 5 = 55.
            double size = _ratingLayout.Width - (_ratingLayout.Children.Count * (_ratingLayout.Spacing-1));
            size = size / _ratingLayout.Children.Count;
            foreach (ImageButton btn in _ratingLayout.Children)
            {
                btn.WidthRequest = size;
            }

            
        }
    }
}
