/*
 * Carries the star count passed to an entry's completed learn-path animation command.
 */
namespace Welrito.Mobile.ViewModels.LearnPath
{
  public class LearnPathAnimationCommandParameter
  {
    public int NumberOfStars { get; }

    public LearnPathAnimationCommandParameter(int numberOfStars)
    {
      NumberOfStars = numberOfStars;
    }
  }
}
