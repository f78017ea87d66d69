/*
 * Declares the contract for learn path progress lookups, keyed by lesson id and, for some calls,
 * the current instrument group id. Each fetch method takes the caller's IHasUiHandlers with the
 * request. The two Nuke methods take no handlers and return a bare Task. Preload returns void, so
 * callers get nothing to await from it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.RestClient.Proxy.Models;

namespace Welrito.Mobile.ViewModels.LearnPath
{
    public interface ILearnPathProgressFetcher
    {
        /// <summary>
        /// Returns progress for the lessons selected by instrument group id and campaignPathMarker.
        /// removeBusyIndicator is optional and defaults to false.
        /// </summary>
        Task<IReadOnlyList<LessonProgressInfo>> GetProgressForAllLessonsCachedAsync(IHasUiHandlers hasUiHandlers,
                                                                                    Guid currentInstrumentGroupId, string campaignPathMarker,
                                                                                    bool removeBusyIndicator = false);

        Task<LessonProgressInfo> GetLessonProgressForAsync(IHasUiHandlers hasUiHandlers, Guid lessonId);

        /// <summary>
        /// Takes the exercise ids as an IList and the owning lesson id, and returns a read-only
        /// list pairing exercise ids with client accomplishments.
        /// </summary>
        Task<IReadOnlyList<ExerciseIdWithClientAccomplishment>> GetExerciseIdsWithAccomplishmentsAsync(IHasUiHandlers hasUiHandlers,
                                                                                                        IList<Guid> exerciseIds,
                                                                                                        Guid lessonId);

        /// <summary>
        /// Takes both the lesson id and the instrument group id, although the matching getter takes
        /// only a lesson id, so callers must supply the group id separately here.
        /// </summary>
        Task NukeExerciseIdsWithAccomplishmentsCacheForAsync(Guid lessonId, Guid currentInstrumentGroupId);

        Task<IReadOnlyList<ExplanationIdWithFinishedInfo>> GetExplanationIdsWithFinishedInfosAsync(IHasUiHandlers hasUiHandlers,
                                                                                                    IList<Guid> explanationIds, Guid lessonId);

        Task NukeExplanationIdsWithFinishedInfosCacheForAsync(Guid lessonId, Guid currentInstrumentGroupId);

        void Preload(IHasUiHandlers hasUiHandlers, Guid currentInstrumentGroupId, string campaignPathMarker);
    }
}
