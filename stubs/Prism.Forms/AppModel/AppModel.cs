// Stands in for Prism.AppModel (Prism.Forms 7.2): the lifecycle interfaces of pages and view
// models, and the platform names IDeviceService reports.
namespace Prism.AppModel
{
    /// <summary>Called on the page on top (and its view models) when the app sleeps or resumes.</summary>
    public interface IApplicationLifecycleAware
    {
        void OnResume();

        void OnSleep();
    }

    /// <summary>Called when a page that navigation built appears or disappears.</summary>
    public interface IPageLifecycleAware
    {
        void OnAppearing();

        void OnDisappearing();
    }

    public enum RuntimePlatform
    {
        Android,
        iOS,
        macOS,
        Tizen,
        UWP,
        WPF,
        GTK,
        Unknown
    }
}
