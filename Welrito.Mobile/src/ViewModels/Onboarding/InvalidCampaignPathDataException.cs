/*
 * A message-only exception type that hands its text straight to MessageOnlyException.
 */
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    internal class InvalidCampaignPathDataException : MessageOnlyException
    {
        public InvalidCampaignPathDataException(string message)
            : base(message)
        {
        }
    }
}
