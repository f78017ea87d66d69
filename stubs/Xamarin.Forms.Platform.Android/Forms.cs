// Stand-in for Xamarin.Forms' Android platform entry points: Forms.Init/SetFlags set up the
// platform services, and page alerts, action sheets and prompts (which Xamarin.Forms raises
// through MessagingCenter) go to replaceable handlers; by default the user answers cancel.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static readonly object Gate = new object();
        private static readonly List<Uri> OpenedUris = new List<Uri>();
        private static readonly object Subscriber = new object();

        public static bool IsInitialized { get; private set; }

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static global::Android.Content.Context Context { get; private set; }

        /// <summary>Answers a page's DisplayAlert; default: cancel (false).</summary>
        public static Action<Page, AlertArguments> AlertHandler { get; set; } = (page, args) => args.SetResult(false);

        /// <summary>Answers a page's DisplayActionSheet; default: the cancel button.</summary>
        public static Action<Page, ActionSheetArguments> ActionSheetHandler { get; set; } = (page, args) => args.SetResult(args.Cancel);

        /// <summary>Answers a page's DisplayPromptAsync; default: cancel (null).</summary>
        public static Action<Page, PromptArguments> PromptHandler { get; set; } = (page, args) => args.SetResult(null);

        /// <summary>Where the app's files are kept on this machine ($WELRITO_ANDROID_DATA).</summary>
        public static string AppDataDirectory => Environment.GetEnvironmentVariable("WELRITO_ANDROID_DATA")
            ?? Path.Combine(Path.GetTempPath(), "welrito-android", "data");

        /// <summary>URIs the app asked the platform to open.</summary>
        public static IReadOnlyList<Uri> OpenedUriList
        {
            get
            {
                lock (Gate)
                {
                    return OpenedUris.ToArray();
                }
            }
        }

        public static bool QuitRequested { get; internal set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void SetFlags(IReadOnlyList<string> flags) => Device.SetFlags(flags);

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            lock (Gate)
            {
#pragma warning disable CS0618
                Context = activity;
#pragma warning restore CS0618
                if (IsInitialized)
                {
                    return;
                }

                Device.PlatformServices = new AndroidPlatformServices();
                Device.Info = new AndroidDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();

                MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, args) => AlertHandler(page, args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, args) => ActionSheetHandler(page, args));
                MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (page, args) => PromptHandler(page, args));
                IsInitialized = true;
            }
        }

        internal static void RecordOpenedUri(Uri uri)
        {
            lock (Gate)
            {
                OpenedUris.Add(uri);
            }
        }
    }
}
