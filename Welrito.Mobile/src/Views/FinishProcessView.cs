/*
 * Shows the ordered rated activities of one ProcessRecord, followed by a comment entry and five
 * numeric price entries. The Ok button only starts SaveData when the four price-band entries parse
 * and rise strictly from too cheap to too expensive. SaveData uploads the record once no activity
 * is open. It then uploads the newest local Gallavio tagged with the record's server Id and writes
 * the prices into the newest local ProcessRecordExtension for FinalView to send. After that,
 * Navigate makes FinalView the only page left. LoadData fills UIOps.SelectedValues, the source of
 * the title under AutomationId "2_0".
 */
using Xamarin.Forms;
using Welrito.Mobile.Model;
using Welrito.Mobile.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using Welrito.Mobile.Validator;


namespace Welrito.Mobile.Views
{
    public class FinishProcessView : BasePage
    {
        private List<Model.Activity> activities;
        private Model.ProcessRecord _record;
        private ListView _lstProcesses;
        private Model.ProcessRecordExtension _processRecordExtension;

        public FinishProcessView (Model.ProcessRecord record)
			: base()
		{
            _record = record;
            // Activities are sorted by Order into an ObservableCollection, and the "." path binds
            // that collection itself as the list's ItemsSource.
            var data = new System.Collections.ObjectModel.ObservableCollection<ActivityRecord>(_record.RatedActivites.AsEnumerable().OrderBy(x => x.Order));

            _lstProcesses.SetBinding (ListView.ItemsSourceProperty, new Binding ("."
				, source: data));


            // Pull-to-refresh is enabled, but the handler only clears IsRefreshing, so the spinner
            // stops at once and the list is not reloaded.
            _lstProcesses.Refreshing += _lstProcesses_Refreshing;
            _lstProcesses.IsPullToRefreshEnabled = true;

            this.ShowNaviButtons(new Dictionary<NaviButton, string>() {
				{ NaviButton.Ok, "Continue" }
			});

            this.NaviButtonPressed += ProcessDetailsView_NaviButtonPressed;
            // Without the back button the user cannot return to the activity screens once on this
            // page.
            NavigationPage.SetHasBackButton(this, false);
        }



        async void ProcessDetailsView_NaviButtonPressed(object sender, NaviButtonEventArgs e)
        {
            if (e.Type == NaviButton.Ok)
            {
                try
                {
                      // Convert.ToSingle parses with the current culture, and empty or non-numeric
                      // text throws here. Such input therefore ends in the catch below, which
                      // shows the exception message, before the emptiness check is reached.
                      float priceTooExp = Convert.ToSingle(_assessedPriceTooExpensive.Text);
                       float priceAffordable = Convert.ToSingle(_assessedPriceAffordable.Text);
                       float priceCheap = Convert.ToSingle(_assessedPriceCheap.Text);
                       float priceTooCheap = Convert.ToSingle(_assessedPriceTooCheap.Text);

                    if (_assessedPriceTooExpensive.Text != "" && _assessedPriceCheap.Text != "" && _assessedPriceAffordable.Text != "" && _assessedPriceTooCheap.Text != "")
                    {
                        // The bands must rise strictly: too cheap < cheap < affordable < too
                        // expensive. Only the too-cheap value may be zero. For example, 0, 10, 20
                        // and 30 pass, while 5, 10, 10 and 30 fail because cheap equals
                        // affordable.
                        if (priceTooExp != 0 && priceAffordable != 0 && priceCheap != 0 && priceTooCheap < priceCheap && priceCheap < priceAffordable && priceAffordable < priceTooExp)
                        {
                             SaveData();

                        }
                        else
                        {
                            DisplayAlert("False Entries", "Enter resonable values", "OK");
                        }
                    }
                    else
                    {
                        DisplayAlert("Info", "Enter values as required", "OK");

                    }
                        
                }
                catch (Exception exp)
                {
                    DisplayAlert("Exception", exp.Message.ToString(), "OK");
                }    
            }
		}

		

        /// <summary>
        /// Fetches every UIValues entry from the web repository and keeps only those for
        /// MainView._selectedProcessId. The first entry per trimmed key wins, and later duplicates
        /// are skipped. The call is not awaited by InitPage.
        /// </summary>
        async void LoadData ()
        {
            var uiobjects = await _app.Container.WebRepository.GetAll<UIValues>();// user interface object set
            foreach (var obj in uiobjects)
            {
                if (obj.ProcessId == MainView._selectedProcessId)
                {
                 var userIntId = obj.UserIntId.TrimEnd();// white spaces are not allowed in the label and therefore no comparison is possible
                 if (!Helper.UIOps.SelectedValues.Keys.Contains(userIntId)) Helper.UIOps.SelectedValues.Add(userIntId, obj);
                }
             }
        }


        protected override void InitPage()
        {
            base.InitPage();
           
            LoadData();
            // Each row is an ActivityCell built with this page's navigation, true, and the
            // ShowStartTime setting.
            _lstProcesses = new ListView { ItemTemplate = new DataTemplate(() => new ActivityCell(this.Navigation, true, _app.Container.Configuration.ShowStartTime)) };


            AutomationId = "2_0";
            if(UIOps.LoadDefault)
            {
                Title = "Abschluss";
            }
            else
            {
                Title = UIOps.SelectedValues[AutomationId].Label;
            }
            var strComment = "Was ist Ihnen noch wichtig bei einem Risikoanalysesystem? Bitte geben Sie hier ggf. ein weiteres Merkmal an.";
            _lblComment = new Label { Text= strComment,FontSize = Language.CommonFontSize, AutomationId="2_1" };
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblComment, strComment);
            var defaultCommentText = "comment";
            _comment = new Entry {AutomationId="2_2"};
            UIOps.SwitchEntry(UIOps.LoadDefault, _comment, defaultCommentText);


            // "0" is the starting text of every price entry and the default handed to SwitchEntry.
            var txt = "0";
            var strInnerAssessedPrice = "Wenn Sie für das Risikoanalysesystem zahlen würden, wieviel wäre Ihnen dieses wert? [in Euro]";
            _lblAssesedPrice = new Label { Text = strInnerAssessedPrice, FontSize = Language.CommonFontSize, AutomationId="2_3" };
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblAssesedPrice, strInnerAssessedPrice);
            _assessedPrice = new Entry { Keyboard = Keyboard.Numeric, Text = txt, AutomationId="2_4" };
            UIOps.SwitchEntry(UIOps.LoadDefault, _assessedPrice, txt);

            var strADOOR_Set = "Welcher Preis für die talmebex Risikoanalyse-Software wäre zu teuer? Ab welchem Preis würden Sie definitiv nicht kaufen? [in Euro]";
            _lblAssesedPriceExpensive = new Label { Text = strADOOR_Set, FontSize = Language.CommonFontSize, AutomationId="2_5" };
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblAssesedPriceExpensive, strADOOR_Set);
            _assessedPriceTooExpensive = new Entry { Keyboard = Keyboard.Numeric, Text = txt, AutomationId="2_6" };
            UIOps.SwitchEntry(UIOps.LoadDefault, _assessedPriceTooExpensive, txt);

            var strTooCheap = "Welcher Preis wäre zu billig? Ab welchem Preis würden Sie an der Qualität von talmebex zweifeln? [in Euro]";
            _lblAssesedPriceTooCheap = new Label { Text = strTooCheap, FontSize = Language.CommonFontSize, AutomationId="2_7" };
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblAssesedPriceTooCheap, strTooCheap);
            _assessedPriceTooCheap = new Entry { Keyboard = Keyboard.Numeric, Text = "0", AutomationId="2_8" };
            UIOps.SwitchEntry(UIOps.LoadDefault, _assessedPriceTooCheap, txt);

            var strExpensive = "Welcher Preis wäre teuer, aber ein Kauf käme für Sie dennoch in Frage? [in Euro]";
            _lblAssesedPriceAffordable = new Label { Text = strExpensive, FontSize = Language.CommonFontSize, AutomationId="2_9" };
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblAssesedPriceAffordable, strExpensive);
            _assessedPriceAffordable = new Entry { Keyboard = Keyboard.Numeric, Text = "0", AutomationId="2_10" };
            UIOps.SwitchEntry(UIOps.LoadDefault, _assessedPriceAffordable, txt);

            var strCheap = "Welcher Preis wäre günstig, im Sinne eines sehr guten, akzeptablen Angebotes für eine Risikoanalyse-Software? [in Euro]";
            _lblAssesedPriceCheap = new Label { Text = strCheap, FontSize = Language.CommonFontSize, AutomationId="2_11" };
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblAssesedPriceCheap, strCheap);
            _assessedPriceCheap = new Entry { Keyboard = Keyboard.Numeric, Text = "0", AutomationId="2_12" };
            UIOps.SwitchEntry(UIOps.LoadDefault, _assessedPriceCheap, txt);


            // All five price entries share one handler, so they follow the same input rules.
            _assessedPrice.TextChanged += _assessedPrice_TextChanged;
            _assessedPriceTooExpensive.TextChanged += _assessedPrice_TextChanged;
            _assessedPriceTooCheap.TextChanged += _assessedPrice_TextChanged;
            _assessedPriceAffordable.TextChanged += _assessedPrice_TextChanged;
            _assessedPriceCheap.TextChanged += _assessedPrice_TextChanged;

            Content = new StackLayout {
                Children = {
					new ScrollView () {
						Content = new StackLayout {
							Children = {
                                    _lstProcesses,
									_lblComment,
									_comment,
									_lblAssesedPrice,
									_assessedPrice,
									_lblAssesedPriceExpensive,
									_assessedPriceTooExpensive,
									_lblAssesedPriceTooCheap,
									_assessedPriceTooCheap,
									_lblAssesedPriceAffordable,
									_assessedPriceAffordable,
                                    _lblAssesedPriceCheap,
                                    _assessedPriceCheap
								}
						}
					}
				}
            };
        }

		/// <summary>
		/// Rejects a lone point and any text ending in a point. A lone point clears the entry and
		/// skips HandleEntry. A trailing point reverts to the previous text, so "12" typed on to
		/// "12." returns to "12". Setting Text here raises TextChanged again, so a reverted value
		/// also passes through this handler.
		/// </summary>
		void _assessedPrice_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (e.NewTextValue.CompareTo(".") == 0||string.IsNullOrEmpty(e.NewTextValue)) {
				((Entry) sender).Text = string.Empty;
				return;
			} else {
				if (e.NewTextValue[e.NewTextValue.Length - 1].CompareTo('.') == 0) {
					if(string.IsNullOrEmpty(e.OldTextValue))
					{
						((Entry) sender).Text = string.Empty;
					}
					else
					{
                        ((Entry)sender).Text = e.OldTextValue;
					}
				}
			}
			Validator.Validator.HandleEntry(sender, e);
		}

        void _lstProcesses_Refreshing (object sender, EventArgs e)
        {
            _lstProcesses.IsRefreshing = false;
        }

        Label _lblComment = new Label ();


        Entry _comment = new Entry ();

        Label _lblAssesedPrice = new Label();
        /// <summary>
        /// Holds the newest local Gallavio between the lookup at the start of SaveData and its
        /// upload later in the same call.
        /// </summary>
        private Gallavio _gallavio;

        Entry _assessedPrice = new Entry ();

        Label _lblAssesedPriceExpensive = new Label ();

        Entry _assessedPriceTooExpensive = new Entry ();

        Label _lblAssesedPriceTooCheap = new Label ();

        Entry _assessedPriceTooCheap = new Entry ();

        Label _lblAssesedPriceAffordable = new Label ();

        Entry _assessedPriceAffordable = new Entry ();

        Label _lblAssesedPriceCheap = new Label();

        Entry _assessedPriceCheap = new Entry();

        /// <summary>
        /// Uploads the record, and then the latest local Gallavio linked to it, before saving the
        /// prices into the latest local ProcessRecordExtension. FinalView uploads that extension.
        /// </summary>
        protected async override void SaveData()
        {
            try
            {
                var gallavioList = await _app.Container.DbRepository.GetAll<Gallavio>();
                // Last() throws on an empty table; that is caught, and _gallavio keeps its earlier
                // value, null on first use.
                _gallavio = gallavioList.Last();
            }
            catch (System.Exception ex)
            {
                DisplayAlert("Exception getting values","Message: "+ex.Message, "Ok");
            }

            // The comment is copied first, so it is already on the record even when the price
            // parse below fails and the method returns.
            _record.Comment = _comment.Text;
            try
            {
                // The Ok handler does not check this entry, so invalid text is only caught here,
                // where it shows an alert and ends the method.
                _record.AssessedPrice = Convert.ToSingle(_assessedPrice.Text);
            }
            catch (Exception)
            {
                DisplayAlert("Info", "Enter values as required", "OK");
                return;
            }
            // Only a record with no Open activity is uploaded. Otherwise SaveData ends silently,
            // with no alert and no navigation.
            var openActivites = _record.RatedActivites.Where(x => x.State == RecordState.Open).Count();
            // -1 means no server Id was obtained for the uploaded record.
            var newProcRecId = -1;
            if (openActivites == 0)
            {
                try
                {
                    await _app.Container.WebRepository.Insert<ProcessRecord>(_record);
                    // The local record is deleted only after the upload succeeds, so a failed
                    // upload keeps it on the device.
                    _app.Container.DbRepository.Delete<ProcessRecord>(_record);
                }
                catch (Exception ex)
                {

                    DisplayAlert("Insert of records failed", "Message:" + ex.Message, "Zurück");
                    return;
                }
                try
                {
                    var processlist = await _app.Container.WebRepository.GetAll<ProcessRecord>();
                    // The uploaded record is taken to be the last one the server returns; its Id
                    // links the Gallavio and the extension.
                    ProcessRecord temp = processlist.Last ();
                    try
                    {
                        if (_gallavio != null)
                        {
                            if (temp != null)
                            {
                                _gallavio.ProcessRecId = temp.Id;
                                // Stays -1 when no record came back or _gallavio is null, and the
                                // extension then keeps its old ProcessRecId.
                                newProcRecId = temp.Id; // is used in the final view to insert additional data
                            }
                            await _app.Container.WebRepository.Insert<Gallavio>(_gallavio);
                            _app.Container.DbRepository.Delete<Gallavio>(_gallavio);
                        }
                        else
                        {
                            // A missing Gallavio is reported, but the method goes on to update the
                            // extension and navigate.
                            DisplayAlert("Null", "The object is null","Zurück");
                        }
                    }
                    catch (Exception ex)
                    {
                        DisplayAlert("Insert of records failed", "Message:" +ex.Message, "Zurück");
                        // A failed Gallavio upload stops before navigation, although the record is
                        // already uploaded and removed locally.
                        return;
                    }

                    try
                    {
                        var extList = await _app.Container.DbRepository.GetAll<ProcessRecordExtension>();
                        _processRecordExtension = extList.Last();
                        _processRecordExtension.PriceTooExp = Convert.ToSingle(_assessedPriceTooExpensive.Text);
                        _processRecordExtension.PriceAffordable = Convert.ToSingle(_assessedPriceAffordable.Text);
                        _processRecordExtension.PriceCheap = Convert.ToSingle(_assessedPriceCheap.Text);
                        _processRecordExtension.PriceTooCheap = Convert.ToSingle(_assessedPriceTooCheap.Text);

                        if (newProcRecId != -1)
                        {
                            _processRecordExtension.ProcessRecId = newProcRecId;
                        }
                        // The extension is only updated locally here. A failure in this block is
                        // shown but does not stop the navigation below.
                        _app.Container.DbRepository.Update<ProcessRecordExtension>(_processRecordExtension);
                    }
                    catch (Exception ex)
                    {
                        DisplayAlert("Exception getting values", "Message: " + ex.Message, "Ok");
                    }


                }
                catch (Exception ex)
                {
						
                    DisplayAlert("Exception getting values", "Message: " + ex.Message, "Ok");
                    return;
                }
					

                // Reached when the record and any Gallavio were uploaded, whether or not the
                // extension update succeeded.
                Navigate ();
            }
        }

        /// <summary>
        /// Inserts FinalView below the current root, then pops to the root. This leaves FinalView
        /// as the only page, so none of the survey pages can be reached by going back.
        /// </summary>
        void Navigate()
        {
            var up = new FinalView ();
            Navigation.InsertPageBefore (up, Navigation.NavigationStack [0]);
            Navigation.PopToRootAsync ();

        }
    }
}
