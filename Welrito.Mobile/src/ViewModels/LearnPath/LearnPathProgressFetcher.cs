/*
 * Reads learn path progress, per-lesson progress, and exercise and explanation completion from the
 * server through the web request manager's cache, and clears those cache entries after a result
 * changes them. Each fetch registers a cache entry under this class name, the fetching method's
 * name and extra key values, and the clear methods pass the same names and key values to
 * ClearCacheAsync. The two public clear methods remove a lesson's list together with that lesson's
 * progress and the whole path's progress, so all three reads fetch again next time. The list
 * fetches return an empty list when the fetched value is null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrito.Mobile.Helper;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.RestClient;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels._Helper.CourseSelectionManager;
using Welrito.Mobile.WebRequestManagement.Api;
using Welrito.Mobile.WebRequestManagement.Impl;
using Welrito.Common;

namespace Welrito.Mobile.ViewModels.LearnPath
{
  public class LearnPathProgressFetcher : ILearnPathProgressFetcher
  {
    private readonly WebRequestManager _webRequestManager;
    private readonly ICourseSelectionManager _courseSelectionManager;

    public LearnPathProgressFetcher(
      WebRequestManager webRequestManager,
      ICourseSelectionManager courseSelectionManager)
    {
      _webRequestManager = webRequestManager;
      _courseSelectionManager = courseSelectionManager;
    }

    public async Task<IReadOnlyList<LessonProgressInfo>> GetProgressForAllLessonsCachedAsync(
      IHasUiHandlers hasUiHandlers, Guid currentInstrumentGroupId, string campaignPathMarker, bool removeBusyIndicator = false)
    {
      var webRequestHandler = GetWebHandler(hasUiHandlers, currentInstrumentGroupId, campaignPathMarker)
        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting lesson progress");

      if (removeBusyIndicator)
      {
        webRequestHandler.RemoveDefaultBusyHandling();
      }

      // A null Value becomes an empty list, so this method never returns null.
      return (await webRequestHandler
        .FetchAsync())
        .Value ?? new List<LessonProgressInfo>();
    }

    /// <summary>
    /// Uses the same handler and cache key as GetProgressForAllLessonsCachedAsync, but without
    /// failure handlers, and starts loading without awaiting a result.
    /// </summary>
    public void Preload(IHasUiHandlers hasUiHandlers, Guid currentInstrumentGroupId, string campaignPathMarker)
    {
      GetWebHandler(hasUiHandlers, currentInstrumentGroupId, campaignPathMarker)
        .Preload();
    }

    private IWebRequestHandler<IReadOnlyList<LessonProgressInfo>> GetWebHandler(IHasUiHandlers hasUiHandlers, Guid currentInstrumentGroupId, string campaignPathMarker)
    {
      // Only campaignPathMarker is sent to the server; currentInstrumentGroupId is used only in
      // the cache key, so each instrument group keeps its own cached list.
      return _webRequestManager.FetchCached(hasUiHandlers,
          (client, cancellationToken) => client.GetProgressForAllLessonsAsync(campaignPathMarker, cancellationToken),
          nameof(LearnPathProgressFetcher),
          nameof(GetProgressForAllLessonsCachedAsync),
          campaignPathMarker,
          currentInstrumentGroupId);
    }

    private async Task NukeProgressForCurrentlySelectedPath(Guid currentInstrumentGroupId)
    {
      // The marker comes from the selected course rather than the caller, so this clears the list
      // only if it was fetched with that course's marker; with no selected course a null marker is
      // passed.
      var selectedCourse = await _courseSelectionManager.GetSelectedCourseAsync().ConfigureAwait(false);
      await _webRequestManager.ClearCacheAsync(nameof(LearnPathProgressFetcher),
                                               nameof(GetProgressForAllLessonsCachedAsync),
                                               selectedCourse?.Marker,
                                               currentInstrumentGroupId).ConfigureAwait(false);
    }

    public async Task<LessonProgressInfo> GetLessonProgressForAsync(IHasUiHandlers hasUiHandlers, Guid lessonId)
    {
      // Unlike the list fetches, busy handling is always removed and a null Value is returned as
      // is.
      return (await _webRequestManager.FetchCached(hasUiHandlers,
          (client, cancellationToken) => client.GetLessonProgressAsync(lessonId, cancellationToken),
          nameof(LearnPathProgressFetcher),
          nameof(GetLessonProgressForAsync),
          lessonId)
        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting lesson progress")
        .RemoveDefaultBusyHandling()
        .FetchAsync())
        .Value;
    }

    private Task NukeLessonProgressCacheForAsync(Guid lessonId)
    {
      return _webRequestManager.ClearCacheAsync(nameof(LearnPathProgressFetcher), nameof(GetLessonProgressForAsync), lessonId);
    }

    public async Task<IReadOnlyList<ExerciseIdWithClientAccomplishment>> GetExerciseIdsWithAccomplishmentsAsync(IHasUiHandlers hasUiHandlers, IList<Guid> exerciseIds, Guid lessonId)
    {
      // The cache key uses lessonId only; exerciseIds are sent in the request but are not part of
      // the key.
      return (await _webRequestManager.FetchCached(hasUiHandlers,
          (client, cancellationToken) => client.GetExerciseIdsWithAccomplishmentsAsync(exerciseIds, cancellationToken),
          nameof(LearnPathProgressFetcher),
          nameof(GetExerciseIdsWithAccomplishmentsAsync),
          lessonId)
        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting lesson progress")
        .FetchAsync())
        .Value ?? new List<ExerciseIdWithClientAccomplishment>();
    }

    public Task NukeExerciseIdsWithAccomplishmentsCacheForAsync(Guid lessonId, Guid currentInstrumentGroupId)
    {
      // The three clears run concurrently; the returned task completes when all have finished and
      // faults if any of them fails.
      return Task.WhenAll(_webRequestManager.ClearCacheAsync(nameof(LearnPathProgressFetcher), 
                                                             nameof(GetExerciseIdsWithAccomplishmentsAsync), 
                                                             lessonId),
                          NukeLessonProgressCacheForAsync(lessonId), 
                          NukeProgressForCurrentlySelectedPath(currentInstrumentGroupId));
    }

    public async Task<IReadOnlyList<ExplanationIdWithFinishedInfo>> GetExplanationIdsWithFinishedInfosAsync(IHasUiHandlers hasUiHandlers, IList<Guid> explanationIds, Guid lessonId)
    {
      // Same pattern as the exercise fetch: keyed by lessonId, with the ids sent in the request
      // and a null value replaced by an empty list.
      return (await _webRequestManager.FetchCached(hasUiHandlers,
          (client, cancellationToken) => client.GetExplanationIdsWithFinishedInfosAsync(explanationIds, cancellationToken),
          nameof(LearnPathProgressFetcher),
          nameof(GetExplanationIdsWithFinishedInfosAsync),
          lessonId)
        .WithDefaultFailureHandlers(hasUiHandlers, "ApplicationAnUnexpectedErrorOccuredMessage", "Something went wrong getting lesson progress")
        .FetchAsync())
        .Value ?? new List<ExplanationIdWithFinishedInfo>();
    }

    public Task NukeExplanationIdsWithFinishedInfosCacheForAsync(Guid lessonId, Guid currentInstrumentGroupId)
    {
      // ExplanationDetailPageViewModel calls this after posting a result; it clears the
      // finished-info list, the lesson progress and the path progress together.
      return Task.WhenAll(_webRequestManager.ClearCacheAsync(nameof(LearnPathProgressFetcher), 
                                                             nameof(GetExplanationIdsWithFinishedInfosAsync), 
                                                             lessonId),
                          NukeLessonProgressCacheForAsync(lessonId), 
                          NukeProgressForCurrentlySelectedPath(currentInstrumentGroupId));
    }
  }
}
