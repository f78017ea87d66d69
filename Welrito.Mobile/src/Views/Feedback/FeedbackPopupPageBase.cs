using System;
using NLog;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Feedback;

/// <summary>
/// Base of the feedback popups: a white card at the bottom of the screen holding PopupContent,
/// scrolling when it is taller than the screen.
/// </summary>
public abstract partial class FeedbackPopupPageBase : Base.PrismPopupPageBase
{
    public static readonly BindableProperty PopupContentProperty = BindableProperty.Create(nameof(PopupContent), typeof(View), typeof(FeedbackPopupPageBase),
        propertyChanged: (bindable, _, newValue) => ((FeedbackPopupPageBase)bindable).Container.Content = (View)newValue);

    protected readonly ContentView Container;

    protected FeedbackPopupPageBase(Logger logger) : base(logger)
    {
        Container = new ContentView { BackgroundColor = Color.White, VerticalOptions = LayoutOptions.End };
        Container.SizeChanged += ContainerOnSizeChanged;
        Content = new ScrollView { Content = Container };
    }

    public View PopupContent
    {
        get => (View)GetValue(PopupContentProperty);
        set => SetValue(PopupContentProperty, value);
    }

    /// <summary>
    /// A card that fits stays at the bottom; a taller one starts at the top so it can scroll.
    /// </summary>
    private void ContainerOnSizeChanged(object sender, EventArgs e)
    {
        var options = Container.Height < Height ? LayoutOptions.EndAndExpand : LayoutOptions.Start;
        if (Container.VerticalOptions.Alignment != options.Alignment)
        {
            Container.VerticalOptions = options;
        }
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
