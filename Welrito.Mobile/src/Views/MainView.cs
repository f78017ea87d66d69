/*
 * Builds a German-language intake page that collects age, gender, optionally a process choice, and
 * company and security answers, then stores them as a new process record and opens the details
 * page. InitPage creates the controls, labels and option lists, using defaults when UIOps holds no
 * loaded values, and LoadAllProcesses fills the process picker from the web repository or from the
 * configured list. Pressing Continue fixes the static process id and reruns InitData up to four
 * times until a process arrives. InitData replaces the locally stored Process and Activity rows
 * and merges matching UIValues into UIOps.SelectedValues. The handler then inserts a ProcessRecord
 * with an open ActivityRecord per fetched activity, plus an extension row and a Gallavio row that
 * take the record's Id.
 */
using Welrito.Mobile.Helper;
using Welrito.Mobile.Model;
using Welrito.Mobile.Validator;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
    public class MainView : BasePage
    {
        /// <summary>
        /// Shared by every MainView instance; the Continue handler overwrites it before each fetch,
        /// and InitData copies it at its start, so a change during that call's awaits does not
        /// alter which process the call fetches.
        /// </summary>
        internal static int _selectedProcessId = 11;

        /// <summary>
        /// Result of the latest InitData fetch; the Continue handler clears it before retrying and
        /// treats null or Id 0 as no data.
        /// </summary>
        Process _serviceProcess = null;
        /// <summary>
        /// Replaced by every InitData call; the Continue handler awaits whichever instance is
        /// current right after starting the call, and InitData completes it only after the UIValues
        /// have been merged.
        /// </summary>
        TaskCompletionSource<bool> _initDone = new TaskCompletionSource<bool>();
        readonly Label _lblGender = new Label();
        readonly Label _lblProcess = new Label();
        readonly Picker genderPicker = new Picker();
        readonly Picker processPicker = new Picker();
        readonly Label _lblcSize = new Label();
        readonly Picker _companySize = new Picker();
        readonly Label _lblBranch = new Label();
        readonly Entry _branchDescr = new Entry();
        readonly Label _lblFunction = new Label();
        readonly Picker _functionEnterprise = new Picker();
        readonly Label _lblRiskSoft = new Label();
        readonly Picker _riskSoft = new Picker();
        readonly Label _lblCybIns = new Label();
        readonly Picker _cybIns = new Picker();
        readonly Label _lblISO = new Label();
        readonly Picker _ISOCheck = new Picker();
        readonly Label _lblExtServ = new Label();
        readonly Picker _extServ = new Picker();
        readonly Label _lblEntAge = new Label();
        readonly Entry _entAge = new Entry();
        readonly Label lblContentResponse = new Label();
        readonly Image _imgBravonex = new Image();
        readonly Label _lblplaceHolder = new Label();
        readonly Label _lblwelcome = new Label();

        /// <summary>
        /// Maps a process title shown in processPicker to its id as text; filled by
        /// LoadAllProcesses and read back by the Continue handler when processes are shown.
        /// </summary>
        Dictionary<string, string> name2ProcessID = new Dictionary<string, string>();
        /// <summary>
        /// Second fetch of the selected process, replaced only when the first fetch returned a
        /// non-zero Id; its Activities become the record's rated activities.
        /// </summary>
        Process _pContainer = new Process();
        /// <summary>
        /// All UIValues from the last fetch, of which only those matching the fetched process id
        /// are copied into UIOps.SelectedValues.
        /// </summary>
        List<UIValues> _vals = new List<UIValues>();

        public MainView()
        {
            // Only a Continue button is shown, and the handler below does not check which
            // navigation button raised the event.
            ShowNaviButtons(new Dictionary<NaviButton, string>
            {
                {NaviButton.Next, "Continue"}
            }, Color.Green);

            NaviButtonPressed += MainView_NaviButtonPressed;
        }


        async void MainView_NaviButtonPressed(object sender, NaviButtonEventArgs e)
        {
            if (_app.Container.Configuration.ShowProcesses)
            {
                // With processes shown, the picker's selected title is looked up in
                // name2ProcessID, e.g. a title mapped to "7" gives id 7; a title missing from the
                // map or a selection of -1 makes this line throw.
                _selectedProcessId = Convert.ToInt32(name2ProcessID[processPicker.Items[processPicker.SelectedIndex]]);
            }
            else
            {
                // Otherwise the single configured ProcessId string is used; Convert.ToInt32 throws
                // on non-numeric text.
                _selectedProcessId = Convert.ToInt32(_app.Container.Configuration.ProcessId);
            }

            // An empty age stops the handler silently, before any fetch or insert; the age filter
            // below clears the entry when it holds only a dot.
            if (string.IsNullOrEmpty(_entAge.Text))
            {
                return;
            }

            // Each of these up to four calls waits for its fetch to finish before the check below
            // runs; the fetch always uses the currently selected process.
            _serviceProcess = null;
            for (int i = 0; _serviceProcess == null && i <= 3; i++)
            {
                InitData();
                await _initDone.Task;
            }
            
            // Id 0 counts as no data here, matching InitData, which skips the local replace for
            // such a process.
            if (_serviceProcess == null || _serviceProcess.Id == 0)
            {
                DisplayAlert("Information", "Es können keine Daten abgerufen werden", "OK");


                return;
            }

            // Gender is stored as the picker's item text, while the company and security answers
            // further down are stored as selected indices.
            var record = new ProcessRecord
            {
                User = new ProcessUser { Age = Convert.ToInt32(_entAge.Text), Gender = genderPicker.Items[genderPicker.SelectedIndex] },
                ProcessId = _selectedProcessId
            };

            record.RatedActivites = new List<ActivityRecord>();

            foreach (var item in _pContainer.Activities)
            {
                // Each fetched activity becomes an ActivityRecord in Open state that keeps the
                // source activity's id, order and start time.
                var activity = new ActivityRecord
                {
                    ActivityId = item.Id,
                    Description = item.Description,
                    Title = item.Name,
                    StartTime = item.StartTime,
                    State = RecordState.Open,
                    Order = item.Order,
                    ProcessRec_Id = record.Id

                };

                record.RatedActivites.Add(activity);

            }
            // The record with its activity list is inserted before the two dependent rows, which
            // read record.Id after this insert as their ProcessRecId.
            _app.Container.DbRepository.Insert(record);
            
            // Answers are kept as zero-based picker positions; in the default lists CompanySize 2
            // is the 10 to 49 employee entry and Function 8 is the entry for none of the listed
            // functions.
            var prcEx = new ProcessRecordExtension
            {
                Branch = _branchDescr.Text,
                ProcessRecId = record.Id,
                Function = _functionEnterprise.SelectedIndex,
                CompanySize = _companySize.SelectedIndex
            };

            // The three-option questions store 0, 1 or 2 for the first, second or third entry,
            // which in the default lists are yes, no and don't know.
            var secInt = new Gallavio
            {
                ProcessRecId = record.Id,
                CyberAttacks = _cybIns.SelectedIndex,
                RiskAnalysis = _riskSoft.SelectedIndex,
                ISOCertficate = _ISOCheck.SelectedIndex,
                ExternalServices = _extServ.SelectedIndex
            };

            if (prcEx != null)
            {
                _app.Container.DbRepository.Insert(prcEx);
            }
            else
            {
                DisplayAlert("Process record extension", "Entry is null", "Zurück");
            }

            // A failing Gallavio insert only shows an alert; navigation to the details page still
            // goes ahead.
            try
            {
                if (secInt != null)
                {
                    _app.Container.DbRepository.Insert(secInt);
                }
                else
                {
                    DisplayAlert("Gallavio", "Entry is null", "Zurück");
                }
            }
            catch(Exception ec)
            {
                DisplayAlert("Gallavio", "Insert failed: " + ec.Message, "Zurück");
            }

            // The details page receives the inserted record object itself.
            var detailsView = new ProcessDetailsView(record);
            await Navigation.PushAsync(detailsView);


        }

        /// <summary>
        /// Each call stores a fresh completion source in _initDone and completes its own local
        /// reference, so a caller that awaited the field right after starting this call is released
        /// by this call even if a later call has replaced the field meanwhile.
        /// </summary>
        protected override async void InitData()
        {
            base.InitData();
            var done = _initDone = new TaskCompletionSource<bool>();

            // Both fetches and the UIValues filter use this one copy of the id.
            var pid = _selectedProcessId;

            _serviceProcess = await _app.Container.WebRepository.Get<Process>(pid);

            if (_serviceProcess != null)
            {
                var id = _serviceProcess.Id;

                // Only a process with a non-zero Id replaces local data: all stored Process and
                // Activity rows are deleted first, then the fetched process is inserted.
                if (id != 0)
                {
                    _app.Container.DbRepository.DeleteAll<Process>();
                    _app.Container.DbRepository.DeleteAll<Activity>();
                    _app.Container.DbRepository.Insert(_serviceProcess);

                    // The same id is fetched a second time into _pContainer, which the Continue
                    // handler reads for the activities.
                    _pContainer = await _app.Container.WebRepository.Get<Process>(pid);
                }
            }
            
            // UIValues are loaded whether or not the process fetch succeeded.
            _vals = await _app.Container.WebRepository.GetAll<UIValues>();

            foreach (var item in _vals)
            {
                if (item.ProcessId == pid)
                {
                    // Keys are UserIntId with trailing whitespace removed, e.g. "1_0  " becomes
                    // "1_0", the form of the AutomationIds set in InitPage; the first entry for a
                    // key wins, and later duplicates, including ones from earlier calls, are
                    // skipped.
                    if (!UIOps.SelectedValues.ContainsKey(item.UserIntId.TrimEnd()))
                        UIOps.SelectedValues.Add(item.UserIntId.TrimEnd(), item);
                }
            }
            // Completes only this call's source; the Continue loop resumes after this and then
            // checks _serviceProcess.
            done.TrySetResult(true);

             
        }


        /// <summary>
        /// Fills the picker and name2ProcessID, preferring the web list and falling back to the
        /// configured list only when the fetch returns null.
        /// </summary>
        protected async void LoadAllProcesses(Picker picker)
        {
            var processes = await _app.Container.WebRepository.GetAll<Process>();

            if (processes != null)
            {
                foreach (var process in processes)
                {
                    // Dictionary.Add throws ArgumentException on a repeated title, so titles must
                    // be unique within one load.
                    name2ProcessID.Add(process.Title, process.Id.ToString());
                    picker.Items.Add(process.Title);
                }
            }
            else
            {
                // The configured text is a comma-separated list of id-title pairs, e.g.
                // "7-Alpha,9-Beta" maps title "Alpha" to id "7" and "Beta" to "9".
                var processesIds = _app.Container.Configuration.ProcessesIds.Split(',');

                foreach (var item in processesIds)
                {
                    // Splitting at the first dash keeps later dashes in the title, e.g. "3-A-B"
                    // gives id "3" and title "A-B"; an entry without a dash makes IndexOf return
                    // -1 and Substring throw.
                    var id = item.Substring(0, item.IndexOf('-'));
                    var title = item.Substring(item.IndexOf('-') + 1);
                    name2ProcessID.Add(title, id);
                    picker.Items.Add(title);
                }
            }
            // Selects the first title once the items are in place.
            picker.SelectedIndex = 0;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        protected override void InitPage()
        {
            base.InitPage();

            var pId = _selectedProcessId;

            // Defaults are switched on when no UIValues are available; this method never sets
            // LoadDefault back to false, so a true value set earlier stays in force.
            if (UIOps.SelectedValues == null)
                UIOps.LoadDefault = true;
            else if (UIOps.SelectedValues.Count == 0)
                UIOps.LoadDefault = true;

            // Ids of the form "1_n" are set before each control is handed to UIOps and have the
            // same form as the SelectedValues keys, as the Title lookup below shows.
            _lblwelcome.AutomationId = "1_1";
            _lblGender.AutomationId = "1_2";
            genderPicker.AutomationId = "1_3";
            _lblEntAge.AutomationId = "1_4";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblEntAge, "Alter");

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblGender, "Geschlecht");

            var gList = new List<string> { "Männlich", "Weiblich" };
            UIOps.SwitchPicker(UIOps.LoadDefault, genderPicker, gList);
            // Index 1 preselects the second entry, "Weiblich" in the default list.
            genderPicker.SelectedIndex = 1;

            _lblBranch.FontSize = Language.CommonFontSize;
            _lblcSize.FontSize = Language.CommonFontSize;
            _lblCybIns.FontSize = Language.CommonFontSize;
            _lblExtServ.FontSize = Language.CommonFontSize;
            _lblFunction.FontSize = Language.CommonFontSize;
            _lblISO.FontSize = Language.CommonFontSize;
            _lblplaceHolder.FontSize = Language.CommonFontSize;
            _lblRiskSoft.FontSize = Language.CommonFontSize;
            _lblwelcome.FontSize = Language.CommonFontSize;
            //Picker

            if (_app.Container.Configuration.ShowProcesses)
            {
                LoadAllProcesses(processPicker);
                // LoadAllProcesses returns at its first await, so when the fetch does not finish
                // at once this line runs while the picker is still empty; LoadAllProcesses sets
                // the index again after adding items.
                processPicker.SelectedIndex = 0;

            }

            // A default age of 25 keeps Continue from stopping on an empty age unless the user
            // clears the entry.
            _entAge.Text = 25.ToString();
            _entAge.Keyboard = Keyboard.Numeric;
            // The filter is attached after the default text is set, so "25" does not pass through
            // it.
            _entAge.TextChanged += _entAge_TextChanged;
            // The age entry shares its label's AutomationId "1_4".
            _entAge.AutomationId = _lblEntAge.AutomationId;

            _imgBravonex.Source = ImageSource.FromFile("didi.jpg");
            _imgBravonex.HorizontalOptions = LayoutOptions.FillAndExpand;
            _lblplaceHolder.VerticalOptions = LayoutOptions.FillAndExpand;

            var welcomeContent = @"Ich darf Sie recht herzlich zur Evaluierung des Risikoanalysesystems simple2secure begrüßen. Simple2secure ist ein Risikoanalyse- und Sicherheitsinformationssystem, das eine kontinuierliche Überprüfung und Analyse des gesamten IT-Systems – Website, E-Mailverkehr, Hardware, Software, Server, Netzwerk – im Unternehmen garantiert. Mein Name ist WELRITO und ich begleite Sie durch den Prozess zur Bewertung des Risikoanalysesystems simple2secure. Ihre Meinung ist uns wichtig um eine ideale Lösung für Sie zu entwickeln!";

            _lblwelcome.Style = Device.Styles.BodyStyle;

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblwelcome, welcomeContent);
            AutomationId = "1_0";

            // With loaded values the title comes from the entry keyed "1_0", which must then exist
            // in SelectedValues.
            if (UIOps.LoadDefault)
                Title = "Willkommen";
            else
                Title = UIOps.SelectedValues[AutomationId].Label;

            _lblcSize.AutomationId = "1_5";
            _companySize.AutomationId = "1_6";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblcSize,
                    "Bitte geben Sie uns zuerst Informationen zum Unternehmen in dem Sie beschäftigt sind:");
            var cList = new List<string> {
                    "Ein-Personen-Unternehmen",
                    "Kleinstunternehmen (2-9 Mitarbeiter)",
                    "Kleinunternehmen (10-49 Mitarbeiter)",
                    "Mittelunternehmen (50-249 Mitarbeiter)",
                    "Großunternehmen (> 250 Mitarbeiter)"
                };
            UIOps.SwitchPicker(UIOps.LoadDefault, _companySize, cList);
            _companySize.SelectedIndex = 0;

            _lblFunction.AutomationId = "1_7";
            _functionEnterprise.AutomationId = "1_8";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblFunction, "Erfüllen Sie eine der hier angeführten Funktionen im Unternehmen:");

            var fList = new List<string> {
                    "Geschäftsführung",
                    "IT-Leiter/IT-Sicherheitsmanager",
                    "CISO/Informationssicherheits-Beauftragter",
                    "Datenschutzbeauftragter",
                    "System- oder Netzwerkadministrator",
                    "Projektmanager",
                    "Risikomanager",
                    "Produktmanager",
                    "Nein, keine der angeführten Funktionen"
                };
            UIOps.SwitchPicker(UIOps.LoadDefault, _functionEnterprise, fList);
            _functionEnterprise.SelectedIndex = 0;

            _lblBranch.AutomationId = "1_9";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblBranch, "Branche");


            _branchDescr.AutomationId = "1_10";
            // Branch starts empty and is stored as typed, unchecked, in
            // ProcessRecordExtension.Branch.
            _branchDescr.Text = "";
            UIOps.SwitchEntry(UIOps.LoadDefault, _branchDescr, "");

            _lblRiskSoft.AutomationId = "1_11";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblRiskSoft, "Wird bereits eine umfassende Risikoanalysesoftware zum Schutz vor Cyberangriffen im Unternehmen verwendet? (z.B. LogRythm, FireEye, RadarServices, AlienVault)");

            _riskSoft.AutomationId = "1_12";

            var riskSoftList = new List<string> { "Ja", "Nein", "Weiß nicht" };
            UIOps.SwitchPicker(UIOps.LoadDefault, _riskSoft, riskSoftList);

            _riskSoft.SelectedIndex = 0;

            _lblCybIns.AutomationId = "1_13";
            UIOps.SwitchLabel(UIOps.LoadDefault, _lblCybIns, "Ist das Unternehmen gegen Cyberangriffe versichert? (z.B. Versicherung gegen Verlust und Diebstahl von Daten, Datenschutzverletzung, Netzwerksicherheitshaftplicht, etc.)");

            var cybList = new List<string>();
            _cybIns.AutomationId = "1_14";
            cybList.Add("Ja");
            cybList.Add("Nein");
            cybList.Add("Weiß nicht");

            UIOps.SwitchPicker(UIOps.LoadDefault, _cybIns, cybList);
            _cybIns.SelectedIndex = 0;


            _lblISO.AutomationId = "1_15";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblISO, "Ist im Unternehmen das Informationssicherheitsmanagementsystem ISO 27001 implementiert?");
            _ISOCheck.AutomationId = "1_16";


            var isoList = new List<string>
            { "Ja", "Nein", "Weiß nicht" };

            UIOps.SwitchPicker(UIOps.LoadDefault, _ISOCheck, isoList);
            _ISOCheck.SelectedIndex = 0;
            
            _lblExtServ.AutomationId = "1_17";

            UIOps.SwitchLabel(UIOps.LoadDefault, _lblExtServ, "Sind Teile des Netzwerkes, Computersystems oder Informationssicherheitsmaßnahmen im Unternehmen an externe Dienstleister vergeben?");

            var extList = new List<string>();
            _extServ.AutomationId = "1_18";
            extList.Add("Ja");
            extList.Add("Nein");
            extList.Add("Weiß nicht");

            UIOps.SwitchPicker(UIOps.LoadDefault, _extServ, extList);

            _extServ.SelectedIndex = 0;


            UpdateChildrenLayout();



            // The two layouts differ only in the "Process" caption and processPicker placed after
            // the age entry.
            if (_app.Container.Configuration.ShowProcesses)
            {
                Content =
                new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                {
                    new ScrollView
                    {
                            Content = new StackLayout
                            {
                            Children = { _imgBravonex, _lblwelcome, _lblplaceHolder, _lblGender, genderPicker,
                            _lblEntAge, _entAge ,  new Label{ Text = "Process"}, processPicker, _lblcSize, _companySize, _lblFunction, _functionEnterprise, _lblBranch, _branchDescr,
                            _lblRiskSoft, _riskSoft, _lblCybIns, _cybIns, _lblISO, _ISOCheck, _lblExtServ, _extServ, lblContentResponse},
                            Padding = new Thickness(5, 0, 5, 0)
                            }
                    }
                }
                };
            }
            else
            {
                Content =
                new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                {
                    new ScrollView
                    {
                            Content = new StackLayout
                            {
                            Children = { _imgBravonex, _lblwelcome, _lblplaceHolder, _lblGender, genderPicker,
                            _lblEntAge, _entAge ,_lblcSize, _companySize, _lblFunction, _functionEnterprise, _lblBranch, _branchDescr,
                            _lblRiskSoft, _riskSoft, _lblCybIns, _cybIns, _lblISO, _ISOCheck, _lblExtServ, _extServ, lblContentResponse},
                            Padding = new Thickness(5, 0, 5, 0)
                            }
                    }
                }
                };

            }
        }

        void _entAge_TextChanged(object sender, TextChangedEventArgs e)
        {

            // A lone dot or empty text clears the entry and skips validation, e.g. typing "." into
            // an empty field leaves it empty.
            if (e.NewTextValue.CompareTo(".") == 0 || string.IsNullOrEmpty(e.NewTextValue))
            {
                ((Entry)sender).Text = string.Empty;
                return;
            }

            // A trailing dot is undone by restoring the previous text, e.g. "25." returns to "25",
            // or by clearing when there was none; validation still runs afterwards with the same
            // event args.
            if (e.NewTextValue[e.NewTextValue.Length - 1].CompareTo('.') == 0)
            {
                if (string.IsNullOrEmpty(e.OldTextValue))
                    ((Entry)sender).Text = string.Empty;
                else
                    ((Entry)sender).Text = e.OldTextValue;
            }

            Validator.Validator.HandleEntry(sender, e);
        }

    }
}
