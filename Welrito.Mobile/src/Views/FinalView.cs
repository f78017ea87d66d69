/*
 * Builds the survey's closing page: a logo, a thank-you title, a closing text, a mail entry and a
 * confirm button, stacked in a vertically centred layout. Texts are set to German defaults and
 * handed to UIOps under AutomationIds "3_0" to "3_3". The title comes from UIOps.SelectedValues
 * when LoadDefault is off. Confirming stores the typed mail on the newest local
 * ProcessRecordExtension, uploads it, removes the local copy and ends the process. InitData
 * records a finished AppState for this device when the survey may not be repeated.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Welrito.Mobile.Helper;
using Xamarin.Forms;

namespace Welrito.Mobile.Views
{
	public class FinalView : BasePage
	{
        private Model.ProcessRecordExtension _processRecordExtension;

        /// <summary>
        /// "__Internal" binds the C exit function from the app's own native code, so calling it
        /// terminates the process with the given status.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "exit")]
        public static extern void exit(int status);


        public FinalView()
		{
			
		}

		Image _imgBravonex = new Image ();

		Label _lblplaceHolder = new Label ();

		Label _lblConclusion = new Label ();
		Label _lblTitleConclusion = new Label ();

		Entry _txtMail = new Entry ();

		protected override void InitPage ()
		{
			base.InitPage ();
			_imgBravonex.Source = ImageSource.FromFile ("welrito.png");
			// This label never gets text; it sits last in the stack, so this height adds blank
			// space below the button.
			_lblplaceHolder.HeightRequest = 70;


            var btnConfirm = new Button { Text = "Confirm", BackgroundColor = Color.Green };
            btnConfirm.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnConfirm.BorderRadius = 1;

            // Set before the title lookup because it is the key into SelectedValues, which
            // FinishProcessView.LoadData fills from server UIValues of the selected process.
            AutomationId = "3_0";
            if (UIOps.LoadDefault)
            {
                Title = "Ende";
            }
            else
            {
                Title = UIOps.SelectedValues[AutomationId].Label;
            }
             var titleConclusion = "Vielen Dank für die Teilnahme!";
            _lblTitleConclusion.Text = titleConclusion;
            _lblTitleConclusion.VerticalTextAlignment = TextAlignment.Center ;
            _lblTitleConclusion.Style = Device.Styles.BodyStyle;
            _lblTitleConclusion.FontSize = Language.CommonFontSize;
            _lblTitleConclusion.AutomationId = "3_1";
            UIOps.SwitchLabel (UIOps.LoadDefault, _lblTitleConclusion, titleConclusion);

            var conclusion = "Wenn Sie uns bei der Entwicklung dieser Umfrage-APP unterstützen möchten, bitte ich Sie um die Angabe Ihrer Mail-Adresse. Ich wünsche Ihnen noch weiterhin viel Spaß bei der Veranstaltung!";
            _lblConclusion.Text = conclusion;
            _lblConclusion.VerticalTextAlignment = TextAlignment.Center;
            _lblConclusion.Style = Device.Styles.BodyStyle;
            _lblConclusion.FontSize = Language.CommonFontSize;
            _lblConclusion.AutomationId = "3_2";
            UIOps.SwitchLabel (UIOps.LoadDefault, _lblConclusion, conclusion);
			var defaultMailText = "some@mail.here";
            _txtMail.Keyboard = Keyboard.Email;
			_txtMail.Text = defaultMailText;
            _txtMail.AutomationId = "3_3";
            UIOps.SwitchEntry (UIOps.LoadDefault, _txtMail, defaultMailText);
            // Handlers are attached after the default text is assigned, so neither the default
            // text nor SwitchEntry's changes reach HandleMail.
            _txtMail.TextChanged += _txtMail_TextChanged;
			btnConfirm.Clicked += _btnClose_Clicked;

			UpdateChildrenLayout ();

            Content = new StackLayout {
                Children = {
					new StackLayout () {
						VerticalOptions = LayoutOptions.Center,
						Children = {
							_imgBravonex,
							_lblTitleConclusion,
							_lblConclusion,
							_txtMail,
							btnConfirm,
							_lblplaceHolder
						}
					}
				}
            };
		}

		void _txtMail_TextChanged(object sender, TextChangedEventArgs e)
		{
			Validator.Validator.HandleMail (sender, e);
		}
	
		async void _btnClose_Clicked(object sender, EventArgs e)
		{
			try
			{ 
				// Takes the extension that FinishProcessView last updated; Last() throws when none
				// exists, which shows the alert and returns.
				var extList = await _app.Container.DbRepository.GetAll<Model.ProcessRecordExtension>();
				_processRecordExtension = extList.Last();
				_processRecordExtension.Mail = _txtMail.Text ;
				// Uploading before deleting keeps the local row whenever the insert throws, so a
				// later attempt can still find it.
				await _app.Container.WebRepository.Insert<Model.ProcessRecordExtension>(_processRecordExtension);
				_app.Container.DbRepository.Delete<Model.ProcessRecordExtension>(_processRecordExtension);
			}
			catch (Exception)
			{
				await DisplayAlert("PRE processing", "Fails!", "Zurück");
				return;
			}
			// Reached only after a successful upload, because every failure returns above.
			exit(0);
		}

		/// <summary>
		/// When the configuration forbids repeating the survey, a Finished AppState with this
		/// device's Id and the current time is written to the local database.
		/// </summary>
		protected  override async void InitData ()
		{
			base.InitData ();
			if(!_app.Container.Configuration.SurveyRepeatable)
			{
			_app.Container.DbRepository.Insert<Model.AppState> ( new Model.AppState(){Creator = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id , CreationDate= DateTime.Now, Finished = true} ) ; 
			}

		}

	}
}
