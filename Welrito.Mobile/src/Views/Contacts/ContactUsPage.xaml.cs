/*
 * Keeps the screen in portrait while this page is shown, and moves focus from the email entry to
 * the message editor when the email entry completes. Orientation is locked through the injected
 * service on navigating to the page and unlocked on navigating away. The Completed handler
 * attached in the constructor is detached in SafeDestroy.
 */
#nullable enable

using NLog;
using Prism.Navigation;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Views.Base;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Contacts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : PrismPageWithNavigationHeaderBase, INavigatedAware
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        public ContactUsPage(IDeviceOrientationService deviceOrientationService) : base(LogManager.GetCurrentClassLogger())
        {
            InitializeComponent();

            EmailEntry.Completed += EmailEntryOnCompleted;

            _deviceOrientationService = deviceOrientationService;
        }

        protected override void SafeDestroy()
        {
            base.SafeDestroy();

            // Removes the handler attached in the constructor, so the entry's event no longer
            // holds a reference to this page.
            EmailEntry.Completed -= EmailEntryOnCompleted;
        }

        private void EmailEntryOnCompleted(object sender, EventArgs e)
        {
            MessageEditor.Focus();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Pairs with the portrait lock in OnNavigatedTo, so the lock does not outlast this
            // page.
            _deviceOrientationService.UnlockOrientation();
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            _deviceOrientationService.LockOrientation(DisplayOrientation.Portrait);
        }
    }
}
