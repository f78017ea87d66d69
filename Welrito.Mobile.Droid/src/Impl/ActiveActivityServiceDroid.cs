/*
 * Reports whether the current Android activity is finishing, and treats a missing activity as
 * finishing.
 */
namespace Welrito.Mobile.Droid.Impl
{
    using Welrito.Mobile.Api;

    public class ActiveActivityServiceDroid : IActiveActivityService
    {
        public bool IsActivityFinishing =>
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity?.IsFinishing ?? true;
    }
}
