/*
 * Three exception types, each only forwarding its message to the shared base type.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.TabbedPage.Profile
{
    /// <summary>
    /// Without an access modifier this class is internal, so code outside this assembly can't catch
    /// it by type, unlike the two public ones below.
    /// </summary>
    class AccomplishNameUnsupportedException : MessageOnlyException
    {
        public AccomplishNameUnsupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }

    public class SelfUnfollowUnsupportedException : MessageOnlyException
    {
        public SelfUnfollowUnsupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }

    public class SelfFollowUnsupportedException : MessageOnlyException
    {
        public SelfFollowUnsupportedException(string errorMessage) : base(errorMessage)
        {
        }
    }
}
