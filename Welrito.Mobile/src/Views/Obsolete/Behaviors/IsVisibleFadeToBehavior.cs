/*
 * Animates a view's visibility. When the IsVisibleAnimated value on the view is about to change,
 * the behavior either fades the view to opacity 0 and hides it, or shows it and fades it to
 * opacity 1. The animation runs on the main thread. The event subscription is added in
 * OnAttachedTo and removed in OnDetachingFrom.
 */
using System;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.Obsolete.Behaviors
{
    public class IsVisibleFadeToBehavior : Behavior<View>
{
    public const int AnimationLengthInMillis = 250;

    public bool IsVisibleAnimated
    {
        get { return (bool)GetValue(IsVisibleAnimatedProperty); }
        set { SetValue(IsVisibleAnimatedProperty, value); }
    }

    public static readonly BindableProperty IsVisibleAnimatedProperty =
        BindableProperty.CreateAttached("IsVisibleAnimated", typeof(bool), typeof(IsVisibleFadeToBehavior), false, BindingMode.OneWay, null, IsVisibleAnimatedChanged);

    public static bool GetIsVisibleAnimated(BindableObject view)
    {
        return (bool)view.GetValue(IsVisibleAnimatedProperty);
    }

    public static void SetIsVisibleAnimated(BindableObject view, bool value)
    {
        view.SetValue(IsVisibleAnimatedProperty, value);
    }

    private static void IsVisibleAnimatedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        SetIsVisibleAnimated(bindable, (bool)newValue);
    }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        // PropertyChanging fires before the new value is stored, so the handler sees the value
        // that is about to be replaced.
        bindable.PropertyChanging += BindableOnPropertyChanged;
    }

    private void BindableOnPropertyChanged(object sender, PropertyChangingEventArgs propertyChangedEventArgs)
    {
        if (propertyChangedEventArgs.PropertyName == "IsVisibleAnimated")
        {
            if (sender is View view)
            {
                // This reads the value being replaced. For example, true means it is changing to
                // false, so the view fades out and is hidden.
                var isVisible = GetIsVisibleAnimated(view);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (isVisible)
                    {
                        // Hiding waits for the fade to finish, whereas showing sets IsVisible
                        // first so that the fade-in can be seen.
                        await view.FadeTo(0);
                        view.IsVisible = false;
                    }
                    else
                    {
                        view.IsVisible = true;
                        await view.FadeTo(1);
                    }
                });
            }
        }
    }

    protected override void OnDetachingFrom(View bindable)
    {
        base.OnDetachingFrom(bindable);
        // Removes the handler added in OnAttachedTo, so the view's event no longer references this
        // behavior.
        bindable.PropertyChanging -= BindableOnPropertyChanged;
    }
}
}
