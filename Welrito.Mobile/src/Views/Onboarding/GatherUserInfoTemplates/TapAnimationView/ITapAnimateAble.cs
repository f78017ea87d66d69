/*
 * Views that play a tap animation asynchronously and return a bool as the task result.
 */
using System.Threading.Tasks;

namespace Welrito.Mobile.Views.Onboarding.GatherUserInfoTemplates.TapAnimationView
{
    public interface ITapAnimateAble
    {
        Task<bool> AnimateTapAsync();
    }
}
