/*
 * Declares the bindable surface of an onboarding step: a read-only list of choices, commands to
 * select an item and to continue, and a validity flag.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Welrito.Mobile.Model.Onboarding;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public interface IOnboardingChoice
    {
        IReadOnlyList<OnboardingChoiceModel> Choices { get; }

        ICommand SelectItemCommand { get; }

        bool IsValid { get; }

        ICommand ContinueCommand { get; }
    }
}
