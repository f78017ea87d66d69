/*
 * Hosts an onboarding carousel, locked to portrait, that steps the user through views that gather
 * profile details. When the carousel's binding context becomes a collection of page models, the
 * page builds the step views, gives each one the model at the same position and sets them as the
 * carousel's items. Safe-area insets are passed on to items that accept them. The back button
 * moves the carousel back one step, and reaching the login position starts that view's animation
 * while the page is visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PanCardView;
using Welrito.Mobile.Api.DeviceOrientationService;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.Onboarding;
using Welrito.Mobile.ViewModels.Onboarding.GatherUserInfo;
using Welrito.Mobile.Views.Base;
using Welrito.Mobile.Views.Onboarding.GatherUserInfoViews;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Onboarding
{
    public partial class GatherUserInfoPage : PrismPageBase
    {
        private readonly IDeviceOrientationService _deviceOrientationService;

        /// <summary>
        /// Kept so the property-change handler can start the login view's animation. It stays null
        /// until a suitable binding context has been handled.
        /// </summary>
        private UserProfileWithLogin _userProfileWithLogin;

        public GatherUserInfoPage(IDeviceOrientationService deviceOrientationService)
        {
            _deviceOrientationService = deviceOrientationService;
            InitializeComponent();
            // Portrait is locked here at construction and again in SafeOnAppearing each time the
            // page appears.
            _deviceOrientationService.LockOrientation(DeviceOrientation.Portrait);
        }

        public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
        {
            // Only items that implement ISafeAreaInsetsAware receive the insets. The Notch spacer
            // then takes the top inset as its height.
            foreach (object element in CarouselPanCard.ItemsSource)
            {
                if (element is ISafeAreaInsetsAware safeAreaInsetsAware)
                {
                    safeAreaInsetsAware.OnSafeAreaInsetsSet(safeAreaInsets);
                }
            }
            Notch.HeightRequest = safeAreaInsets.Top;
        }

        protected override void SafeOnAppearing()
        {
            _deviceOrientationService.LockOrientation(DeviceOrientation.Portrait);
            // Subscribing here and unsubscribing on disappearing means the handler runs only while
            // the page is shown and is attached once per appearance.
            CarouselPanCard.PropertyChanged += CarouselPanCard_PropertyChanged;
        }

        protected override void SafeOnDisappearing()
        {
            base.SafeOnDisappearing();
            CarouselPanCard.PropertyChanged -= CarouselPanCard_PropertyChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            if (CarouselPanCard.SelectedIndex > 0)
            {
                // Since the index is above zero, this steps back one card and returns true, which
                // consumes the back press. For example, index 3 becomes 2. At index 0 the default
                // back handling applies.
                return CarouselPanCard.SelectedIndex-- > 0;
            }
            return base.OnBackButtonPressed();
        }

        private void CarouselPanCard_BindingContextChanged(object sender, EventArgs e)
        {
            // Anything other than a collection of page models leaves the carousel untouched.
            if (!((CarouselPanCard.BindingContext as ObservableCollection<GatherUserInfoPageModel>) is ObservableCollection<GatherUserInfoPageModel> observableCollection))
            {
                return;
            }
            UserInfoSchedulePractice userInfoSchedulePractice = new UserInfoSchedulePractice();
            // Keeps the schedule view's CurrentPosition in step with the carousel's SelectedIndex.
            userInfoSchedulePractice.SetBinding(UserInfoSchedulePractice.CurrentPositionProperty, new Binding("SelectedIndex", BindingMode.Default, null, null, null, CarouselPanCard));
            _userProfileWithLogin = new UserProfileWithLogin();
            List<View> list = (from i in
                new List<View>
                {
                    new UserInfoGoal(),
                    new UserInfoChooseInstrumentGroup(),
                    new UserInfoChooseInstrument(),
                    new UserInfoExperience(),
                    new UserInfoInstrumentAvailable(),
                    userInfoSchedulePractice,
                    _userProfileWithLogin
                }
                select i).ToList();
            // Models are paired by position before any view is removed, so model j goes to the
            // j-th view in the list above.
            for (int j = 0; j < observableCollection.Count; j++)
            {
                list[j].BindingContext = observableCollection[j];
            }
            if (CarouselPanCard.IsInstrumentGroupPreconfigured)
            {
                // Removal happens after binding, so the remaining views keep their models.
                list.RemoveAll((View i) => i is UserInfoChooseInstrumentGroup);
            }
            // With all seven views this is 6; with the group view removed it is 5.
            CarouselIndicator.Number = list.Count - 1;
            CarouselPanCard.ItemsSource = list;
        }

        private void CarouselPanCard_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is PanCardView.CarouselView carouselView))
            {
                return;
            }
            if (!(e.PropertyName != CardsView.SelectedIndexProperty.PropertyName) && carouselView.SelectedIndex == GatherUserInfoTemplatesPosition.UserProfileWithLogin)
            {
                UserProfileWithLogin userProfileWithLogin = _userProfileWithLogin;
                userProfileWithLogin?.StartAnimation();
            }
        }
    }
}
