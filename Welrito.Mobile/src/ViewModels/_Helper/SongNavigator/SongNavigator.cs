/*
 * Opens the track detail page with the entry passed under "EntryModel" when the entry's
 * IsUserAllowedToPlaySong is true, and otherwise opens the subscription page instead.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels._Helper.SongNavigator
{
    public class SongNavigator : ISongNavigator
    {
        public Task NavigateToTrackDetailPageAsync(ActivitiesEntryBaseModel activitiesEntryBaseModel, PrismViewModelBase prismViewModelBase)
        {
            return activitiesEntryBaseModel.IsUserAllowedToPlaySong ? 
                prismViewModelBase.NavigateAsync("TrackDetailPage", new NavigationParameters { { "EntryModel", activitiesEntryBaseModel } }) : 
                prismViewModelBase.NavigateAsync("SubscriptionPage");

        }
    }
}
