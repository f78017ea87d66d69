/*
 * Partial page class whose constructor only loads its XAML-generated components.
 */
namespace Welrito.Mobile.Views.Onboarding;

public partial class OnboardingSubscriptionPage
{
   public OnboardingSubscriptionPage()
   {
      this.InitializeComponent();
   }
}
