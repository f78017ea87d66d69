/*
 * Adds an ICommand-typed DisposeVideoViewCommand bindable property to VideoPage. Its
 * OneWayToSource default means the page pushes the command it holds out to the bound source, such
 * as a view model, rather than reading one in.
 */
using System.Windows.Input;
using Prism.Navigation;
using Welrito.Mobile.Auth;
using Welrito.Mobile.Resources;
using Welrito.Mobile.TaltatraVideoPlayer;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Videos;
using Welrito.Mobile.Views.Base;
using Xamarin.Forms;
using Welrito.Mobile.CustomControls.Buttons.WithConfig;

namespace Welrito.Mobile.Views.Videos
{
    public partial class VideoPage : PrismPageBase, IInitialize
    {
        public static readonly BindableProperty DisposeVideoViewCommandProperty = BindableProperty.Create(propertyName: "DisposeVideoViewCommand", returnType: typeof(ICommand), declaringType: typeof(VideoPage), defaultBindingMode: BindingMode.OneWayToSource);
    }
}
