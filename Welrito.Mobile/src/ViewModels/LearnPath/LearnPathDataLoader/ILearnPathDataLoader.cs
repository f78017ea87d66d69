/*
 * Declares loading of learn path data for an instrument: the campaign path, single lessons, lesson
 * entry models built from a fetched lesson, and Prism navigation details for opening a path node.
 * GetLessonEntryModels and GetNavigationInformationToOpenLesson are synchronous, so they work only
 * on data the caller already holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader
{
    public interface ILearnPathDataLoader
    {
        Task<LearnPathData> GetCampaignPathDataAsync(IHasUiHandlers hasUiHandlers, InstrumentModel currentInstrument,
                                                     bool removeBusyIndicator = false);

        /// <summary>
        /// Returns a pair: a string as the first item and the Prism NavigationParameters to go with
        /// it as the second.
        /// </summary>
        Tuple<string, NavigationParameters> GetNavigationInformationToOpenLesson(LearnPathNode pathNodeData, Guid currentInstrumentId);

        Task<ClientFlatLesson> GetLessonAsync(IHasUiHandlers hasUiHandlers, Guid lessonId, bool removeBusyIndicator = false);

        IList<LessonEntryModel> GetLessonEntryModels(ClientFlatLesson lesson, Guid currentInstrumentId, bool isUserPremium);

        Task PreloadAsync(IHasUiHandlers hasUiHandlers, InstrumentModel currentInstrument);
    }
}
