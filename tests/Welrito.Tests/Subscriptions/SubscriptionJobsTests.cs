using System;
using System.IO;
using System.Linq;
using System.Threading;
using Prism.Ioc;
using Prism.Navigation;
using Welrito.Host;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model;
using Welrito.Tests.RestClient;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.RevenueCat.Android.Extensions;
using Xunit;

namespace Welrito.Tests.Subscriptions
{
    /// <summary>
    /// Buying, restoring and managing a subscription through the program's own start (in this process, as the host runs it), signed in as a
    /// guest; the paywall is opened by name as the app's callers open it. Billing is the stand-in: unpaid
    /// unless the test's own call completes the next purchase.
    /// </summary>
    [Collection("In-process app")]
    public class SubscriptionJobsTests : IClassFixture<BackendFixture>
    {
                public SubscriptionJobsTests(BackendFixture backend)
        {
        }

        [Fact]
        public void PaywallShowsTheStoreProductsAndOnlyACompletedPurchaseSucceeds()
        {
            RevenueCatTestStore.Reset();
            var screen = InProcessApp.Open("SimpleSubscriptionPage", "== SimpleSubscriptionPage");
            Assert.Contains("ANNUALLY", screen);
            Assert.Contains("59.99 / year", screen);
            Assert.Contains("9.99 / month", screen);

            InProcessApp.Screen.Tap("Try Now");
            // With no completed purchase queued, the paywall must still be showing after eight
            // seconds.
            Assert.StartsWith("== SimpleSubscriptionPage", InProcessApp.Screen.Settle(8000));

            RevenueCatTestStore.CompleteNextPurchase();
            InProcessApp.Screen.Tap("Try Now");
            InProcessApp.WaitFor("== SubscriptionSuccessPopUpPage");

            // The server knows the subscription: settings offer to manage it (the store's page),
            // and restoring finds it.
            InProcessApp.Open("SettingsPage", "Manage subscription");
            // Managing a subscription is expected to open the store's subscriptions page through
            // the launcher; the wait allows up to 15 s for that call.
            InProcessApp.Screen.Tap("Manage subscription");
            InProcessApp.Screen.WaitFor(_ => Xamarin.Essentials.Recorded.All.Contains("Launcher.OpenAsync https://play.google.com/store/account/subscriptions"), 15_000);
            Assert.Contains("Launcher.OpenAsync https://play.google.com/store/account/subscriptions", Xamarin.Essentials.Recorded.All);
            InProcessApp.Open("SimpleSubscriptionPage", "== SimpleSubscriptionPage");
            // The restore finds the purchase completed earlier in this same test, so these steps
            // depend on that order.
            InProcessApp.Screen.Tap("Restore Purchases");
            InProcessApp.WaitFor("== SubscriptionRestoreSuccessPopUpPage");
        }

        [Fact]
        public void RestoreWithNothingOwnedShowsRestoreFailed()
        {
            RevenueCatTestStore.Reset();
            InProcessApp.Open("SimpleSubscriptionPage", "== SimpleSubscriptionPage");
            // Right after the reset nothing is owned, so the restore must fail.
            InProcessApp.Screen.Tap("Restore Purchases");
            InProcessApp.WaitFor("== SubscriptionRestoreFailedPopUpPage");
        }

        [Fact]
        public void CancelledFreeTrialLeadsOnResumeToTheReasonPageThenTheOfferPopup()
        {
            RevenueCatTestStore.Reset();
            // A cancelled trial of this product that still has five days left.
            RevenueCatTestStore.CancelFreeTrial("ft7_p8_1ypremium", DateTime.UtcNow.AddDays(5));
            InProcessApp.Open("SettingsPage", "== SettingsPage");
            // Going to the background and back is the resume that makes the app check the trial.
            InProcessApp.Screen.Background(true);
            InProcessApp.Screen.Background(false);
            InProcessApp.WaitFor("== FreeTrialCancellationReasonPage", 90_000);
            InProcessApp.Screen.Tap("The price is too expensive");
            InProcessApp.Screen.Tap("Send");
            InProcessApp.WaitFor("== OfferSubscriptionPopupPage");
            // Resets again so that the cancelled trial does not reach later tests.
            RevenueCatTestStore.Reset();
        }

        [Theory]
        [InlineData("FriendPassRedemptionPage", "Share this passes", "/pages/invite?code=")]
        [InlineData("SettingsPage", "Invite Friends", "https://app-links.example/invite?navigation-path=ProfilePage")]
        public void FriendPassAndInviteShareTheirLinks(string page, string button, string link)
        {
            InProcessApp.Open(page, "== " + page);
            // Counts the recorded calls made before the tap, so that only calls made after it are
            // searched.
            var shared = Xamarin.Essentials.Recorded.All.Count;
            InProcessApp.Screen.Tap(button);
            InProcessApp.Screen.WaitFor(_ => Xamarin.Essentials.Recorded.All.Skip(shared).Any(c => c.StartsWith("Share.RequestAsync") && c.Contains(link)), 15_000);
            Assert.Contains(Xamarin.Essentials.Recorded.All.Skip(shared), c => c.StartsWith("Share.RequestAsync") && c.Contains(link));
        }
    }
}
