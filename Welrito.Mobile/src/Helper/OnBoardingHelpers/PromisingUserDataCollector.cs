/*
 * Fires the "PromisingUser" funnel event and a Facebook app event once the user has both an
 * instrument and a suitable age group. Each property setter stores its value and then re-checks
 * both values. The events therefore fire whichever answer arrives last, and again on every later
 * set while both stay true.
 */
using Welrito.Mobile.Tracking.FunnelTracking;
using Welrito.Mobile.Tracking.FunnelTracking.Facebook;

namespace Welrito.Mobile.Helper.OnBoardingHelpers
{
    public class PromisingUserDataCollector : IPromisingUserDataCollector
    {
        private readonly IFunnelTracker _funnelTracker;
        private readonly IFacebookTracker _facebookTracker;

        private bool? _hasInstrument;
        public bool? HasInstrument
        {
            get => _hasInstrument;
            set
            {
                _hasInstrument = value;
                CheckIfUserIsPromising();
            }
        }

        private bool? _isInProperAgeGroup;
        public bool? IsInProperAgeGroup
        {
            get => _isInProperAgeGroup;
            set
            {
                _isInProperAgeGroup = value;
                CheckIfUserIsPromising();
            }
        }

        public PromisingUserDataCollector(IFunnelTracker funnelTracker, IFacebookTracker facebookTracker)
        {
            _funnelTracker = funnelTracker;
            _facebookTracker = facebookTracker;
        }

        /// <summary>
        /// A null answer counts as false, so nothing is tracked until both properties have been set
        /// to true.
        /// </summary>
        private void CheckIfUserIsPromising()
        {
            if (HasInstrument ?? false)
            {
                if (IsInProperAgeGroup ?? false)
                {
                    _funnelTracker.TrackEvent("PromisingUser", null);
                    _facebookTracker.TrackEvent(FacebookAppEvent.AddedToWishlist);
                }
            }
        }
    }
}
