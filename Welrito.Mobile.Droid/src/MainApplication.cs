/*
 * Runs when the process starts, before any activity. It builds App.Settings, sets up the SQLite
 * provider, starts current-activity tracking and configures the purchases SDK. MainActivity reads
 * App.Settings, so this setup has to finish first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Akavache;
using Akavache.Sqlite3;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Renderscripts;
using Android.Runtime;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using Org.Json;
using Android.Views;
using Android.Views.InputMethods;
using Com.Revenuecat.Purchases;
using NLog;
using Plugin.CurrentActivity;
using SQLitePCL;
using Android.Content.Res;
using Android.Preferences;
using Java.Util;
using Firebase;
using Welrito.Common;
using Application = Android.App.Application;
using String = System.String;
using Thread = System.Threading.Thread;
using Uri = Android.Net.Uri;

namespace Welrito.Mobile.Droid
{
    [Application(Debuggable = false,
        ExtractNativeLibs = true
    )]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            // Comes first because the RevenueCat key below and MainActivity's AppCenter token are
            // both read from App.Settings.
            App.Settings = AppSettingsCreatorDroid.Create();

            Batteries_V2.Init();
            // Batteries_V2.Init installs the bundled SQLite provider, and freezing it stops later
            // initialisation from replacing it.
            raw.FreezeProvider(true);

            base.OnCreate();
            CrossCurrentActivity.Current.Init(this);

            Com.Revenuecat.Purchases.Purchases.Configure(this, App.Settings.RevenueCatKey);
            // Sends an empty attribution dictionary for the Facebook network with a null user id.
            Com.Revenuecat.Purchases.Purchases.AddAttributionData(new Dictionary<string, Java.Lang.Object>(), Com.Revenuecat.Purchases.Purchases.AttributionNetwork.Facebook, null);
        }
    }
}
