/*
 * An abstract popup page base that lets derived pages set a title and a body view through two
 * bindable properties. Each property's change callback copies the new value into the TitleLabel
 * and ContentContainer elements that InitializeComponent builds.
 */
using Microsoft.Maui.Controls;
using NLog;

namespace Welrito.Mobile.Views.Base;

public abstract partial class BottomPopupPageBase : BlankBottomPopupPageBase
{

    /// <summary>
    /// With OneTime as the default binding mode, a binding sets Title once and later source changes
    /// are not pushed.
    /// </summary>
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(
        nameof(Title),
        typeof(string),
        typeof(BottomPopupPageBase),
        string.Empty,
        defaultBindingMode: BindingMode.OneTime,
        defaultValueCreator:null,
        propertyChanged: OnTitlePropertyChanged);

    public static readonly BindableProperty ContentViewProperty = BindableProperty.Create(
        nameof(ContentView),
        typeof(View),
        typeof(BottomPopupPageBase),
        null,
        defaultBindingMode: BindingMode.OneTime,
        defaultValueCreator:null,
        propertyChanged: OnContentChanged);

    protected BottomPopupPageBase(Logger logger) : base(logger)
    {
        // This creates TitleLabel and ContentContainer, which both change callbacks write into.
        InitializeComponent();
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public View ContentView
    {
        get => (View)GetValue(ContentViewProperty);
        set => SetValue(ContentViewProperty, value);
    }

    private static void OnContentChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // A null new value fails the pattern match, so the previous content stays displayed.
        if (bindable is BottomPopupPageBase control && newvalue is View view)
            control.ContentContainer.Content = view;
    }
                        
    private static void OnTitlePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // Setting Title to null likewise leaves the label's earlier text unchanged.
        if (bindable is BottomPopupPageBase control && newvalue is string value)
            control.TitleLabel.Text = value;
    }
}
