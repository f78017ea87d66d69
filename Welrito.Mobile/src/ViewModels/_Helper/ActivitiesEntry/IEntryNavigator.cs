/*
 * Declares navigation from activity or lesson entries through the calling Prism view model, and
 * building main pages for an activities entry. NavigateToEntryAsync is overloaded on the entry
 * type, so the compile-time type of the argument picks which overload runs.
 */
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Welrito.Mobile.ViewModels.Base;

namespace Welrito.Mobile.ViewModels._Helper.ActivitiesEntry
{
    public interface IEntryNavigator
    {
        Task NavigateToEntryAsync(ActivitiesEntryBaseModel entryBaseModel, PrismViewModelBase viewModelBase);

        Task NavigateToEntryAsync(LessonEntryModel entryBaseModel, PrismViewModelBase viewModelBase);

        PageWithNavigation GetMainPage(ActivitiesEntryBaseModel activitiesEntryBaseModel, IHasUiHandlers hasUiHandlers);

        PageWithNavigation GetPianoMainPage(ActivitiesEntryBaseModel activitiesEntryBaseModel, IHasUiHandlers hasUiHandlers);
    }
}
