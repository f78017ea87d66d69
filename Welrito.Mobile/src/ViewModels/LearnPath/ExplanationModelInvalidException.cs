/*
 * Exception logged when the explanation view model has no model to post a result for.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
  public class ExplanationModelInvalidException : MessageOnlyException
  {
    public ExplanationModelInvalidException(string errorMessage)
      : base(errorMessage)
    {
    }
  }
}
