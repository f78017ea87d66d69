/*
 * Asynchronously navigates from the given view model to the track detail page for an activities
 * entry.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels._Helper.SongNavigator
{
    public interface ISongNavigator
    {
        Task NavigateToTrackDetailPageAsync(ActivitiesEntryBaseModel activitiesEntryBaseModel,
                                            PrismViewModelBase prismViewModelBase);
    }
}
