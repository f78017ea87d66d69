/*
 * Receives the Play Store install-referrer broadcast and passes the "referrer" extra to the
 * completion source shared through ReferrerReporterDroid.ReferrerReceivedSource, so code awaiting
 * that source gets the first referrer delivered.
 */
using Android.App;
using Android.Content;
using NLog;
using Welrito.Mobile.Droid.Impl;

namespace Welrito.Mobile.Droid
{
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { "com.android.vending.INSTALL_REFERRER" })]
    public class InstallReferrerBroadcastReceiver : BroadcastReceiver
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string ReferrerIntentKey = "referrer";

        public override void OnReceive(Context context, Intent intent)
        {
            // On API 26 and later, a broadcast that arrives while App.AppIsOnSleep is set is
            // dropped before the extra is read.
            if ((int) global::Android.OS.Build.VERSION.SdkInt >= 26 && App.AppIsOnSleep)
            {
                return;
            }
            var referrerSource = intent.GetStringExtra(ReferrerIntentKey);
            // A broadcast without a "referrer" extra leaves the completion source pending.
            if (referrerSource == null)
            {
                return;
            }

            // TrySetResult returns false once the source holds a result, so only the first
            // referrer is kept and later ones are only logged.
            var taskCompletionSucceeded =
                ReferrerReporterDroid.ReferrerReceivedSource.TrySetResult(referrerSource);

            if (!taskCompletionSucceeded)
            {
                Logger.Warn("referrer source was resolved an additional time with \"{0}\"",
                    referrerSource);
            }
        }
    }
}
