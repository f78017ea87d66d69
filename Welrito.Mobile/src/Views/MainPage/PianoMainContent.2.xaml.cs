/*
 * Defines static members of a Xamarin.Forms content view: a cubic-out easing and a mutex, both
 * held once for the class rather than per instance, plus two two-way bindable properties. Each
 * property routes value changes to its own static callback.
 */
using Prism.AppModel;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.Interfaces;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Welrito.Mobile.Views.MainPage
{
    public partial class PianoMainContent : ContentView, ISkiaComponentsAware, ILazyViewLifecycleAware, IApplicationLifecycleAware, ISafeAreaInsetsAware, IDestructible
    {
        // ReSharper disable once StaticMemberInGenericType
        // ReSharper disable once InconsistentNaming
        private static readonly Easing AnimationEasingFunction = Easing.CubicOut;
        // ReSharper disable once StaticMemberInGenericType
        // ReSharper disable once InconsistentNaming
        private static readonly AsyncMutex AnimationMutex = new AsyncMutex();

        /// <summary>
        /// Defaults to false and binds two-way, so the view can write session state back to its
        /// binding source. SessionStartedPropertyChanged runs when the stored value changes.
        /// </summary>
        public static readonly BindableProperty SessionStartedProperty =
            BindableProperty.Create(nameof(SessionStarted), typeof(bool), typeof(PianoMainContent), false, BindingMode.TwoWay, null, SessionStartedPropertyChanged);

        /// <summary>
        /// Starts as null, so the first assignment reaches SettingsModelPropertyChanged with a null
        /// old value.
        /// </summary>
        public static readonly BindableProperty SettingsModelProperty =
            BindableProperty.Create(nameof(SettingsModel), typeof(MainPageSettingsModel), typeof(MainPage), null, BindingMode.TwoWay, null, SettingsModelPropertyChanged);
    }
}
