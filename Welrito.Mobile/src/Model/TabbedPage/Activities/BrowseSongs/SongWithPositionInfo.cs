/*
 * A bindable wrapper that pairs an activities entry with an IsLastElement flag, both raising
 * change notifications through SetProperty. The two Wrap overloads accept only general-track or
 * challenge entries and leave IsLastElement false until it is set.
 */
using Prism.Mvvm;
using Welrito.Mobile.Model.TabbedPage.Activities.Challenge;

namespace Welrito.Mobile.Model.TabbedPage.Activities.BrowseSongs
{
    public class SongWithPositionInfo : BindableBase
    {
        private ActivitiesEntryBaseModel _value;
        private bool _isLastElement;

        public ActivitiesEntryBaseModel Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        public bool IsLastElement
        {
            get => _isLastElement;
            set => SetProperty(ref _isLastElement, value);
        }

        public static SongWithPositionInfo Wrap(GeneralTrackEntryModel value)
        {
            return new SongWithPositionInfo() { Value = value, };
        }

        public static SongWithPositionInfo Wrap(ChallengeEntryModel value)
        {
            return new SongWithPositionInfo() { Value = value, };
        }
    }
}
