// Stand-in for Xamarin.Forms' FormsAppCompatActivity: the activity that hosts the Forms
// application. LoadApplication makes it Application.Current and starts it; the lifecycle calls
// pass on to the application (start, sleep, resume), and the page that comes on screen gets
// Appearing (the one it covers Disappearing) and the screen's size, as the renderers give them on a device.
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

        /// <summary>The Forms application this activity hosts (Activity.Application stays Android's).</summary>
        private Application _formsApplication;
        private Page _shownPage;
        private readonly System.Collections.Generic.HashSet<Element> _watched = new System.Collections.Generic.HashSet<Element>();

        protected void LoadApplication(Application application)
        {
            _formsApplication = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.Current = application;
            application.DescendantAdded += (sender, e) =>
            {
                EnablePlatform(e.Element);
                WatchNavigation(e.Element);
            };
            application.ModalPushing += (sender, e) => EnablePlatform(e.Modal);
            application.ModalPushed += (sender, e) => ShowTopPage();
            application.ModalPopped += (sender, e) => ShowTopPage();
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                {
                    EnablePlatform(application.MainPage);
                    // The main page itself is no descendant event: its pushes are watched from here.
                    WatchNavigation(application.MainPage);
                    ShowTopPage();
                }
            };
            EnablePlatform(application.MainPage);
            ShowTopPage();
            _started = true;
            application.SendStart();
        }

        /// <summary>What the renderers do when the page on screen changes: the page that goes gets
        /// Disappearing, the page now on top (and the containers it is in) Appearing.</summary>
        private void ShowTopPage()
        {
            var chain = new System.Collections.Generic.List<Page>();
            Page page = _formsApplication?.MainPage;
            if (page != null && page.Navigation.ModalStack.Count > 0)
            {
                page = page.Navigation.ModalStack[page.Navigation.ModalStack.Count - 1];
            }

            while (page != null && !chain.Contains(page))
            {
                chain.Add(page);
                page = page is IPageContainer<Page> container ? container.CurrentPage : page is FlyoutPage flyout ? flyout.Detail : null;
            }

            var top = chain.Count > 0 ? chain[chain.Count - 1] : null;
            if (top == _shownPage)
            {
                return;
            }

            ((IPageController)_shownPage)?.SendDisappearing();
            _shownPage = top;
            chain.ForEach(shown => ((IPageController)shown).SendAppearing());
            // The renderers size what is on screen to the phone's screen (dp), as the layout passes do.
            var screen = Device.Info.ScaledScreenSize;
            chain[0].Layout(new Rectangle(0, 0, screen.Width, screen.Height));
        }

        private void WatchNavigation(Element element)
        {
            if (!_watched.Add(element))
            {
                return;
            }

            if (element is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) => ShowTopPage();
                navigation.Popped += (sender, e) => ShowTopPage();
                navigation.PoppedToRoot += (sender, e) => ShowTopPage();
            }
            else if (element is MultiPage<Page> tabs)
            {
                tabs.CurrentPageChanged += (sender, e) => ShowTopPage();
            }
        }

        /// <summary>Marks elements as shown by the platform (what renderers do on a device), so
        /// that pages deliver their alerts and layouts run: the children first, as their renderers
        /// are made before their parent's, so a parent's layout reaches them at once.</summary>
        private static void EnablePlatform(Element element)
        {
            if (element is IElementController controller)
            {
                foreach (var child in controller.LogicalChildren)
                {
                    EnablePlatform(child);
                }
            }

            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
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
                _formsApplication?.SendResume();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _formsApplication?.SendSleep();
        }

        /// <summary>Back goes to the Forms navigation first; the activity finishes when nothing
        /// there handles it.</summary>
        public override void OnBackPressed()
        {
            var page = _formsApplication?.MainPage;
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
