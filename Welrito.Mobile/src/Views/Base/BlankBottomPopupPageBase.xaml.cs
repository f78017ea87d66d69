/*
 * Base for bottom popups that puts a bound view into the Frame named Container and resizes that
 * frame to suit the device idiom and orientation. Setting ViewContent copies the view into
 * Container through the property-changed callback. Each size allocation that passes the
 * IsSizeAllocated check recomputes the frame's alignment, margin, size requests and rounded clip.
 */
using Welrito.Mobile.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Base;

public abstract partial class BlankBottomPopupPageBase : PrismPopupPageBase
{
    protected BlankBottomPopupPageBase(NLog.Logger logger) : base(logger)
    {
        InitializeComponent();     
    }

    /// <summary>
    /// Page padding is kept at zero, so the frame sits against the screen edges whatever insets are
    /// reported.
    /// </summary>
    public override void OnSafeAreaInsetsSet(Thickness safeAreaInsets)
    {
        Padding = new Thickness(0);
    }

    private static void OnContentChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // A null or non-View value changes nothing, so the previous content stays in the frame.
        if(bindable is BlankBottomPopupPageBase page && newvalue is View v)
        {
            page.Container.Content = v;
        }
    }

    public static readonly BindableProperty ViewContentProperty;

    public View ViewContent
    {
        get => (View)GetValue(ViewContentProperty);
        set => SetValue(ViewContentProperty, value);
    }

    static BlankBottomPopupPageBase()
    {
        ViewContentProperty = BindableProperty.Create(nameof(ViewContent), typeof(View), typeof(BlankBottomPopupPageBase), defaultValue: null, defaultBindingMode: BindingMode.OneTime, validateValue: null, propertyChanged: OnContentChanged);
    }

    protected Frame ContainerView => Container;
    double _previousWidth = 0, _previousHeight = 0;
    protected override void OnSizeAllocated(double width, double height)
    {

        base.OnSizeAllocated(width, height);

        // The stored size is updated only after this check passes.
        if(!this.IsSizeAllocated(_previousWidth, _previousHeight))
        {
            return;
        }

        _previousHeight = height;
        _previousWidth = width;


        var isLandscape = width > height;

        // These defaults stay in effect for an unrecognised idiom: full width and height, anchored
        // to the bottom, top corners rounded.
        double containerWidth = width, containerHeight = height;
        CornerRadius radius = new CornerRadius(10, 10, 0, 0);
        var verticalOption = LayoutOptions.End;
        var horizontalOption = LayoutOptions.Fill;

        var margin = new Thickness(0);
        if(DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
            verticalOption = LayoutOptions.Center;
            horizontalOption = LayoutOptions.Center;
            margin = new Thickness(0);
            // Tablet example: a 1000x800 page gives a centred 600x480 card with all four corners
            // rounded.
            containerWidth = width * 0.6;
            containerHeight = height * 0.6;
            radius = new CornerRadius(10);
        } else if(DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            if(isLandscape)
            {
                verticalOption = LayoutOptions.Fill;
                horizontalOption = LayoutOptions.Center;
                margin = new Thickness(0, 16, 0, 0);
                // Landscape phone example: an 800x400 page gives a 480-wide, full-height column,
                // 16 below the top, centred horizontally.
                containerWidth = width * 0.6;
                containerHeight = height;
                radius = new CornerRadius(10, 10, 0, 0);
            }
            else
            {
                verticalOption = LayoutOptions.End;
                horizontalOption = LayoutOptions.Fill;
                margin = new Thickness(0);
                containerWidth = width;
                // Portrait phone example: a 400x800 page gives a full-width sheet 480 tall at the
                // bottom.
                containerHeight = height * 0.6;
                radius = new CornerRadius(10, 10, 0, 0);
            }
            
        } 
        else
        {
            Logger.Warn($"Not defined idiom. Detected idiom is {DeviceInfo.Idiom}");
        }

        Container.VerticalOptions = verticalOption;
        Container.HorizontalOptions = horizontalOption;
        Container.Margin = margin;
        Container.WidthRequest = containerWidth;
        Container.HeightRequest = containerHeight;
        // The clip uses the same width and height as the size requests, so the rounded corners
        // line up with the frame's requested bounds.
        Container.Clip = new Xamarin.Forms.Shapes.RoundRectangleGeometry(radius, new Rect(0, 0, containerWidth, containerHeight));
    }
}
