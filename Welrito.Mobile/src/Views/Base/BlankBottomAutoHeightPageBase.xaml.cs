/*
 * Abstract popup page base that exposes two bindable properties, a content view and a background
 * color, where only the color has a change handler, which copies each new Color onto the private
 * container view. It also overrides the safe-area callback so the page padding is reset to zero
 * instead of following the insets.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Mopups.Pages;
using Prism.Navigation;

namespace Welrito.Mobile.Views.Base;

public abstract class BlankBottomAutoHeightPageBase : PrismPopupPageBase, IDestructible
{
    private double _previousHeight;
    private double _previousWidth;

    private double _previousContainerHeight;
    private double _previousContainerWidth;


    private readonly ContentView _container;

    public static readonly BindableProperty ViewContentProperty = BindableProperty.Create(
        nameof(ViewContent),
        typeof(View),
        typeof(BlankBottomAutoHeightPageBase),
        null);
    public static readonly BindableProperty ContentBackgroundColorProperty = BindableProperty.Create(
        nameof(ContentBackgroundColor),
        typeof(Microsoft.Maui.Graphics.Color),
        typeof(BlankBottomAutoHeightPageBase),
        propertyChanged: OnContentBackgroundColorChanged);


    public View ViewContent
    {
        get => (View)GetValue(ViewContentProperty);
        set => SetValue(ViewContentProperty, value);
    }

    private static void OnContentBackgroundColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Null or non-Color values are ignored, so clearing the property leaves the container's
        // last color in place.
        if (bindable is not BlankBottomAutoHeightPageBase page || newValue is not Microsoft.Maui.Graphics.Color backgroundColor)
        {
            return;
        }

        page._container.BackgroundColor = backgroundColor;
    }

    public Microsoft.Maui.Graphics.Color ContentBackgroundColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(ContentBackgroundColorProperty);
        set => SetValue(ContentBackgroundColorProperty, value);
    }

    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        // The insets argument is ignored; padding becomes zero on every call.
        Padding = new Thickness(0);
    }
}
