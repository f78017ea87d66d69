/*
 * Groups component names as string constants. Because they are const fields, assemblies that
 * reference them copy the values in when they are compiled, so a changed value reaches those
 * assemblies only once they are rebuilt.
 */
namespace Welrito.Common
{
    /// <summary>
    /// Class containing components which should be deleted sooner or later...
    /// </summary>
    public static class ObsoleteComponents
    {
        public const string LifecycleNotifier = "LivecycleNotifier";
        public const string BaseViewModel = "BaseViewModel";
        public const string BasePage = "BasePage";
        public const string BaseModel = "BaseModel";
        public const string CleanupPage = "CleanupPage";
        public const string DialogService = "DialogService";
        public const string ExtNavigationService = "ExtNavigationService";
        public const string HandleNavigationArguments = "HandleNavigationArguments";
        public const string HasActiveIndicator = "HasActiveIndicator";
        public const string ObservableObject = "ObservableObject";
        public const string OnSendToBackground = "OnSendToBackground";
        public const string PopupViewBase = "PopupViewBase";
        public const string PopupBaseViewModel = "PopupBaseViewModel";
        public const string HasErrorIndicator = "HasErrorIndicator";
        public const string StyleV1 = "StyleV1";
        public const string CustomLogger = "CustomLogger";
        /// <summary>
        /// Unlike the other values, this one is all lowercase, so any case-sensitive comparison
        /// against it must use that casing.
        /// </summary>
        public const string PushTest = "pushtest";        
    }
}
