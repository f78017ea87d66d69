/*
 * Code-behind for the contact form page that chains the keyboard's return key through the name,
 * country, phone number and email entries, and on the email entry runs the view model's continue
 * command. It also switches the radio button container between horizontal and vertical layout as
 * the page width changes. The Completed handlers attached in the constructor are detached in
 * SafeDestroy before the base cleanup runs.
 */
using NLog;

using Welrito.Mobile.ViewModels.Contacts;
using Welrito.Mobile.Views.Base;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Contacts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactFormPage : PrismPageBase
    {

        #region Constructor

        public ContactFormPage()
            : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();
            // Gives the options error label the default value of SfTextInputLayout's ErrorColor
            // bindable property.
            OptionsErrorLabel.TextColor = (Color)Syncfusion.XForms.TextInputLayout.SfTextInputLayout.ErrorColorProperty.DefaultValue;
            NameEntry.Completed += OnNameEntryCompleted;
            CountryEntry.Completed += OnCountryEntryCompleted;
            PhoneNumberEntry.Completed += OnPhoneNumberEntryCompleted;
            EmailEntry.Completed += OnEmailEntryCompleted;
        }


        #endregion

        #region Events

        /// <inheritdoc />
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A layout pass can report a width of zero or less; the container keeps its current
            // layout then.
            if (Width <= 0)
                return;

            // For example, width 360 gives a horizontal row with spacing 20, while width 320 or
            // less stacks vertically with spacing 10.
            if (Width > 320)
            {
                RadioButtonContainer.Spacing = 20;

                RadioButtonContainer.Orientation = StackOrientation.Horizontal;
            }
            else
            {
                RadioButtonContainer.Spacing = 10;
                RadioButtonContainer.Orientation = StackOrientation.Vertical;
            }
        }

        #endregion

        #region Destruction

        /// <inheritdoc />
        protected override void SafeDestroy()
        {
            // Each handler attached in the constructor is removed here, so the entries stop
            // referencing this page.
            NameEntry.Completed -= OnNameEntryCompleted;
            CountryEntry.Completed -= OnCountryEntryCompleted;
            PhoneNumberEntry.Completed -= OnPhoneNumberEntryCompleted;
            EmailEntry.Completed -= OnEmailEntryCompleted;
            base.SafeDestroy();
        }
        #endregion

        #region Helper

        private void OnNameEntryCompleted(object sender, EventArgs e)
        {

            CountryEntry.Focus();
        }

        private void OnCountryEntryCompleted(object sender, EventArgs e)
        {
            PhoneNumberEntry.Focus();
        }

        private void OnPhoneNumberEntryCompleted(object sender, EventArgs e)
        {
            EmailEntry.Focus();
        }

        private void OnEmailEntryCompleted(object sender, EventArgs e)
        {
            // The command runs only when the binding context is a ContactFormPageViewModel, and
            // Execute is called without first checking CanExecute.
            if (BindingContext is ContactFormPageViewModel viewModel)
            {
                viewModel.ContinueCommand.Execute(null);
            }

            // Focus is dropped from the email entry whether or not the command ran.
            EmailEntry.Unfocus();
        }

        #endregion
    }
}
