using Microsoft.Extensions.Logging;
using Welrito.Common.Services;
using Welrito.Mobile.Services;
using Welrito.Mobile.ViewModels.Feedback;

namespace Welrito.Mobile.Views.Feedback;

public abstract partial class FeedbackPopupPageBase : Base.PrismPopupPageBase
{
    public View PopupContent
    {
        get => (View)GetValue(PopupContentProperty);
        set => SetValue(PopupContentProperty, value);
    }


    /// <summary>
    /// Unhooks the container size handler so a destroyed popup no longer receives layout callbacks.
    /// </summary>
    protected override void SafeDestroy()
    {
        Container.SizeChanged -= ContainerOnSizeChanged;
    }

    /// <summary>
    /// Insets are ignored and page padding is zeroed; the popup content handles the edges itself.
    /// </summary>
    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        Padding = new Thickness(0);
    }
}

public partial class FeedbackReviewPopupPage : FeedbackPopupPageBase, Prism.Navigation.INavigatedAware
{
    public void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
    {
        
    }
}
