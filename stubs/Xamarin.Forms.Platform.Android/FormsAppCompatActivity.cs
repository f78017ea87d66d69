// Stand-in for Xamarin.Forms' FormsAppCompatActivity: the activity that hosts the Forms
// application. LoadApplication makes it Application.Current and starts it; the lifecycle calls
// pass on to the application (start, sleep, resume).
using System;
using Android.Runtime;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private bool _started;

        public FormsAppCompatActivity()
        {
        }

        protected FormsAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>The application this activity hosts.</summary>
        public Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
            Application.Current = application;
            application.DescendantAdded += (sender, e) => EnablePlatform(e.Element);
            application.ModalPushing += (sender, e) => EnablePlatform(e.Modal);
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                {
                    EnablePlatform(application.MainPage);
                }
            };
            EnablePlatform(application.MainPage);
            _started = true;
            application.SendStart();
        }

        /// <summary>Marks elements as shown by the platform (what renderers do on a device), so
        /// that pages deliver their alerts and layouts run.</summary>
        private static void EnablePlatform(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
            }

            if (element is IElementController controller)
            {
                foreach (var child in controller.LogicalChildren)
                {
                    EnablePlatform(child);
                }
            }
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_started)
            {
                Application?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            Application?.SendSleep();
        }

        /// <summary>Back goes to the Forms navigation first; the activity finishes when nothing
        /// there handles it.</summary>
        public override void OnBackPressed()
        {
            var page = Application?.MainPage;
            if (page != null && page.SendBackButtonPressed())
            {
                return;
            }

            base.OnBackPressed();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, global::Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnNewIntent(global::Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);
        }
    }
}
