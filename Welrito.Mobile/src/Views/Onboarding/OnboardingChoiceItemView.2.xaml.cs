/*
 * Gives the onboarding choice item an ItemTappedCommand property that reads and writes the
 * ItemTappedCommandProperty value.
 */
using Welrito.Mobile.Model.Onboarding;

using System.Windows.Input;

namespace Welrito.Mobile.Views.Onboarding;

public partial class OnboardingChoiceItemView
{
    public ICommand ItemTappedCommand
    {
        get => (ICommand)GetValue(ItemTappedCommandProperty);
        set => SetValue(ItemTappedCommandProperty, value);
    }
}
