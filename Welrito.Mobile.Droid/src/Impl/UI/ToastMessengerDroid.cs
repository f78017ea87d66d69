/*
 * Shows Android toasts on the main thread so that only the newest one from this class stays
 * visible: each alert cancels every toast still held in the collection, then shows and stores the
 * new one. On Android 7.1 the message goes instead to the injected popup-based messenger.
 * LongAlert and ShortAlert differ only in the toast length.
 */
using Android;
using Android.App;
using Android.Views.InputMethods;
using Android.Widget;
using NLog;
using Welrito.Mobile.Interfaces.UI.Platform;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Welrito.Mobile.Droid.Impl.UI
{
    public class ToastMessengerDroid : IToastMessenger
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IToastMessengerForAndroid7 _toastForDroid7;

        /// <summary>
        /// Toasts shown so far; it is drained before each new toast, so it normally holds at most
        /// one.
        /// </summary>
        private readonly BlockingCollection<Toast> _toasts = new BlockingCollection<Toast>();

        public ToastMessengerDroid(IToastMessengerForAndroid7 toastForDroid7)
        {
            _toastForDroid7 = toastForDroid7;
        }

        public void LongAlert(string message)
        {
            Alert(message, ToastLength.Long);
        }

        public void ShortAlert(string message)
        {
            Alert(message, ToastLength.Short);
        }

        /// <summary>
        /// Takes toasts out one by one until empty; if one fails to cancel, the error is logged and
        /// the loop goes on with the rest.
        /// </summary>
        private void CancelAllPendingToasts()
        {
            while (_toasts.TryTake(out var toast))
            {
                try
                {
                    toast.Cancel();
                }
                catch (System.Exception wtf)
                {
                    Logger.Error(wtf, "Failed to cancel android toast. Continuing gracefully.");
                }
            }
        }

        private void Alert(string message, ToastLength length)
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
           {
               // API level 25 (Android 7.1) goes to the popup messenger, and the requested length
               // is ignored on that path.
               if (Android.OS.Build.VERSION.SdkInt == Android.OS.BuildVersionCodes.NMr1)
               {
                   await _toastForDroid7.ShowToastAsync(message).ConfigureAwait(false);
                   return;
               }

               // Built before the old toasts are cancelled; a null from MakeText is neither shown
               // nor stored.
               var toast = Toast.MakeText(Android.App.Application.Context, message, length);
               CancelAllPendingToasts();
               if (toast != null)
               {
                   toast.Show();
                   _toasts.Add(toast);
               }
           });
        }
    }
}
