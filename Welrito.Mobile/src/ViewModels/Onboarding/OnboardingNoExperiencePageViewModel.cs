/*
 * Shows a single instrument-specific picture to users who have no prior experience, then continues
 * to the song page. The constructor picks the picture once, from the cached current instrument and
 * the screen density, by calling GetCompressedImage. That method maps the instrument's group name
 * to a fixed image address and passes the address with the density to CompressedImageUrlUtil. An
 * instrument that is not in the mapping gets an empty address, which is handed to the same
 * utility.
 */
using System.Threading.Tasks;
using NLog;
using Prism.Navigation;
using Prism.Services;
using Welrito.Common;
using Welrito.Mobile.Auth;
using Welrito.Mobile.CanvasComponents;
using Welrito.Mobile.DisplayInformation;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Mobile.MobileStorage;
using Welrito.Mobile.Tracking.BehaviorTracking.Amplitude;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class OnboardingNoExperiencePageViewModel : OnboardingViewModelBase
    {
        /// <summary>
        /// Assigned only in the constructor, so it never raises a change notification and keeps the
        /// image chosen when the page was created.
        /// </summary>
        public string ImageUrl { get; }

        public OnboardingNoExperiencePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDeviceService deviceService, IBehaviorTracker behaviorTracker, IAuthManager authManager, IMobileStorageFactory mobileStorageFactory, IMainThreadService mainThreadService, ICurrentInstrumentHelper currentInstrumentHelper, IDisplayInformationProvider displayInformationProvider, IEnvironmentProvider environmentProvider)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker, authManager, mobileStorageFactory, mainThreadService, LogManager.GetCurrentClassLogger(), environmentProvider)
        {
            // Arrange: Setting up the ViewModel
            ImageUrl = GetCompressedImage(currentInstrumentHelper.GetCurrentCachedInstrument(), displayInformationProvider.GetDensity());
        }

        /// <summary>
        /// Static and dependent only on its arguments, so the mapping can be called without
        /// building the view model.
        /// </summary>
        public static string GetCompressedImage(InstrumentModel currentInstrument, double screenDensity)
        {
            // Arrange: Setting up the method
            var compressedUrlSb = "";
            // The group name is lower-cased with the invariant culture and trimmed before
            // matching, so " Violin " selects the violin case; a null group name throws here
            // instead of reaching the default.
            switch (currentInstrument.InstrumentGroupInternalName.ToLowerInvariant().Trim())
            {
                // Each recognized group maps to exactly one fixed image address; adding an
                // instrument means adding a case here.
                case "clarinet":
                    compressedUrlSb = "https://files.example/in-app-images/9c6d0b9a-c02c-4821-b1ad-9aa1a76bf222-tc.jpg";
                    break;
                case "euphonium":
                    compressedUrlSb = "https://files.example/in-app-images/25ad43ac-104d-438b-9eb0-d9ef6434740f-tc.jpg";
                    break;
                case "flute":
                    compressedUrlSb = "https://files.example/in-app-images/435a603f-d562-4b29-8d65-9d28e84bb0de-tc.jpg";
                    break;
                case "horn":
                    compressedUrlSb = "https://files.example/in-app-images/ee63f417-660f-4133-987a-9095346c2e54-tc.jpg";
                    break;
                case "recorder":
                    compressedUrlSb = "https://files.example/in-app-images/4f1b9959-6ba8-448c-a2a3-67bbddae0208-tc.jpg";
                    break;
                case "saxophone":
                    compressedUrlSb = "https://files.example/in-app-images/a6d25292-bed0-4401-984b-da9dadff4d38-tc.jpg";
                    break;
                case "trombone":
                    compressedUrlSb = "https://files.example/in-app-images/66cbe29c-5589-4fbf-a05f-ebd132bf20b3-tc.jpg";
                    break;
                case "trumpet":
                    compressedUrlSb = "https://files.example/in-app-images/36522744-72d4-4b9b-a1a5-afc6ee4230c1-tc.jpg";
                    break;
                case "tuba":
                    compressedUrlSb = "https://files.example/in-app-images/2ac5c767-0847-4a91-a7b6-6680457f0cc4-tc.jpg";
                    break;
                case "violin":
                    compressedUrlSb = "https://files.example/in-app-images/effe2c85-6d49-4b96-a21e-3aa7741ef93c-tc.jpg";
                    break;
                case "piano":
                    compressedUrlSb = "https://files.example/in-app-images/c438aadf-616a-49f7-9c54-15b7da5bf19e-tc.jpg";
                    break;
                // Unknown groups fall through to an empty address rather than an error; the result
                // then depends on how CompressedImageUrlUtil handles an empty input.
                default:
                    compressedUrlSb = "";
                    break;
            }

            // Act: Get the image
            return CompressedImageUrlUtil.GetCompressedUrl(compressedUrlSb, screenDensity);
        }

        /// <inheritdoc/>
        protected override Task ContinueAsync()
        {
            // Act: Navigate to the next page
            return NavigateAsync("OnboardingSongPage");
        }
    }
}
