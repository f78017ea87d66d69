/*
 * Configures the onboarding carousel whenever the page appears, wiring its incremental loading to
 * the view model and then loading the item source and first items.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Prism.Navigation;
using Welrito.Mobile.Common.Config;
using Welrito.Mobile.Common.Extensions;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroPage : PrismPageBase
    {

        #region OnAppering

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The method returns to its caller here, so the steps below run after appearing
            // completes.
            await Task.Delay(100);

            // The view model's command fires when two or fewer items remain unseen.
            Carousel.RemainingItemsThreshold = 2;
            Carousel.RemainingItemsThresholdReachedCommand = ViewModel.RemainingItemsThresholdReachedCommand;

            await ViewModel.LoadItemsSourceAsync();

            await ViewModel.LoadFirstItemsAsync();
        }

        #endregion
    }
}
