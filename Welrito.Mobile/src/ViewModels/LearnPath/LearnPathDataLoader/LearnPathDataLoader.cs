/*
 * Loads the data behind the learning path screen: the selected course, premium state, the grid of
 * path nodes, lesson progress, and single lessons with their entries. Fetches go through the web
 * request manager's cached handlers, keyed by the class name, an operation name and the course
 * marker or lesson id. GetCampaignPathDataAsync runs the path grid and progress fetches together
 * and combines them into one result. PreloadAsync uses the same handlers in the background to fill
 * them for the first lesson of the active course. The remaining methods turn a fetched lesson into
 * ordered entry models and build the page name and parameters for opening a node.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using NLog;
using Prism.Navigation;
using Welrito.Mobile.Interfaces.UI;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.RestClient.Proxy;
using Welrito.Mobile.RestClient.Proxy.Models;
using Welrito.Mobile.ViewModels._Helper.CourseSelectionManager;
using Welrito.Mobile.ViewModels._Helper.SubscriptionsStateFetcher;
using Welrito.Mobile.ViewModels.Onboarding;
using Welrito.Mobile.WebRequestManagement.Api;

namespace Welrito.Mobile.ViewModels.LearnPath.LearnPathDataLoader
{
    public class LearnPathDataLoader : ILearnPathDataLoader
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ICourseSelectionManager _courseSelectionManager;
        private readonly ILearnPathProgressFetcher _learnPathProgressFetcher;
        private readonly IWebRequestManager _webRequestManager;
        private readonly ISubscriptionsStateManager _subscriptionsStateManager;

        public LearnPathDataLoader(ICourseSelectionManager courseSelectionManager,
            ILearnPathProgressFetcher learnPathProgressFetcher,
            IWebRequestManager webRequestManager,
            ISubscriptionsStateManager subscriptionsStateManager)
        {
            _courseSelectionManager = courseSelectionManager;
            _learnPathProgressFetcher = learnPathProgressFetcher;
            _webRequestManager = webRequestManager;
            _subscriptionsStateManager = subscriptionsStateManager;
        }

        /// <summary>
        /// The course and premium state are awaited one after the other before the path fetches
        /// start. A null active course gives a null marker, which is passed on to both fetches
        /// unchanged. currentInstrument must not be null, because its InstrumentGroupId is read.
        /// </summary>
        public async Task<LearnPathData> GetCampaignPathDataAsync(IHasUiHandlers hasUiHandlers, InstrumentModel currentInstrument, bool removeBusyIndicator = false)
        {
            var result = new LearnPathData();

            result.ActiveCourse = await _courseSelectionManager.GetSelectedCourseAsync().ConfigureAwait(false);
            result.IsCourseSelectionSupported = _courseSelectionManager.IsCourseSelectionSupported();
            result.IsUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(hasUiHandlers).ConfigureAwait(false);

            var activeCampaignMarker = result.ActiveCourse?.Marker;
            // Both tasks are started before either is awaited, so the path grid and progress
            // requests run at the same time. Awaiting the first before starting the second would
            // run them one after the other.
            var pathGridTask = GetRootCampaignEntryCachedAsync(activeCampaignMarker, hasUiHandlers, removeBusyIndicator);
            var getProgressForAllLessonsTask = _learnPathProgressFetcher.GetProgressForAllLessonsCachedAsync(hasUiHandlers, currentInstrument.InstrumentGroupId, activeCampaignMarker, removeBusyIndicator);

            result.PathGrid = await pathGridTask.ConfigureAwait(false);
            result.LessonProgress = await getProgressForAllLessonsTask.ConfigureAwait(false);

            return result;
        }

        public Tuple<string, NavigationParameters> GetNavigationInformationToOpenLesson(LearnPathNode pathNodeData, Guid currentInstrumentId)
        {
            // Exam nodes go to the exam detail page and all other nodes to the lesson detail page,
            // and both receive the same parameter object.
            var pageName = pathNodeData.IsExam ? nameof(Views.LearnPath.ExamDetailPage) : nameof(Views.LearnPath.LessonDetailPage);

            // An exam opens its song list. The key string must match the one the lesson detail
            // page (and the exam page built on it) reads. pathNodeData must not be null.
            var parameters = new NavigationParameters
            {
                {
                    "LessonDetailPageNavParamKey",
                    new LessonDetailPageNavParam
                    {
                        CurrentInstrumentId = currentInstrumentId, LessonId = pathNodeData.Id
                    }
                }
            };

            return new Tuple<string, NavigationParameters>(pageName, parameters);
        }

        public async Task<ClientFlatLesson> GetLessonAsync(IHasUiHandlers hasUiHandlers, Guid lessonId, bool removeBusyIndicator = false)
        {
            // The cache key is built from the class name, "lessonbyid" and the lesson id, so each
            // lesson id is cached separately. On failure, the default handlers use the
            // unexpected-error resource key together with the given log text.
            var handler = _webRequestManager
                          .FetchCached<ClientFlatLesson>(hasUiHandlers,
                              (client, cancellationToken) => client.GetLessonByIdAsync(lessonId, cancellationToken),
                              nameof(LearnPathDataLoader), "lessonbyid", lessonId)
                          .WithDefaultFailureHandlers(hasUiHandlers, nameof(Resources.AppResources.ApplicationAnUnexpectedErrorOccuredMessage), $"Something went wrong downloading lesson for id {lessonId}");

            // PreloadAsync passes true here so that its background lesson fetch shows no busy
            // indicator.
            if (removeBusyIndicator)
                handler.RemoveDefaultBusyHandling();

            // Value can be null when the fetch fails. The null is logged as fatal but still
            // returned, so callers must check it, as PreloadAsync does.
            var result = (await handler.FetchAsync().ConfigureAwait(false)).Value;

            if (result == null)
            {
                var message = $"Got null lesson for id {lessonId}. Please check previous log output for errors.";

                Logger.Fatal(new NoLessonFoundForIdException(message), message);
            }

            return result;
        }

        public IList<LessonEntryModel> GetLessonEntryModels(ClientFlatLesson lesson, Guid currentInstrumentId, bool isUserPremium)
        {
            // A null lesson gives an empty list without logging. A lesson whose entries are
            // missing or empty also gives an empty list, but logs an error.
            if (lesson == null)
                return new List<LessonEntryModel>();

            var entries = lesson.Entries;

            if (entries == null || entries.Count <= 0)
            {
                var message = $"A lesson {lesson.Id} without entries was opened";

                Logger.Error(new LessonWithoutEntriesException(message), message);

                return new List<LessonEntryModel>();
            }

            // Only a category whose internal name is exactly "Exam" (case-sensitive) counts as an
            // exam. A null category counts as not an exam.
            var isExam = lesson.Category?.InternalName == "Exam";

            // Entries that convert to null are dropped, and the rest are sorted by ascending
            // Ordinal. For example, entries with ordinals 3, 1 and 2, plus one that converts to
            // null, come out as 1, 2, 3.
            return entries.Select(l => l.TransferToClientModel(currentInstrumentId, isExam, lesson.InstrumentGroupId, isUserPremium))
                          .Where(l => l != null).OrderBy(l => l.Ordinal).ToList();
        }

        public async Task PreloadAsync(IHasUiHandlers hasUiHandlers, InstrumentModel currentInstrument)
        {
            var activeCourse = await _courseSelectionManager.GetSelectedCourseAsync().ConfigureAwait(false);

            // With no selected course, nothing is preloaded, including progress.
            if (activeCourse == null)
            {
                const string message = "Active course is null";

                Logger.Error(new InvalidCampaignPathDataException(message), message);
                return;
            }

            var campaignPathMarker = activeCourse.Marker;

            // This is the same handler builder that GetRootCampaignEntryCachedAsync uses, so both
            // share a cache key. Here, however, no default failure handlers are added. Preload is
            // not awaited, so PreloadAsync does not wait for this callback's lesson work.
            GetWebHandlerForRootCampaign(campaignPathMarker, hasUiHandlers).Preload(async (data, _) =>
            {
                if (data == null)
                {
                    const string message = "PathGrid is null";

                    Logger.Error(new InvalidCampaignPathDataException(message), message);
                    return;
                }

                if (data.Count == 0)
                {
                    const string message = "PathGrid is empty";

                    Logger.Error(new InvalidCampaignPathDataException(message), message);
                    return;
                }

                // Picks the first row that has at least two nodes and whose node at index 1 is not
                // empty. For example, for rows [a], [a, empty] and [a, b], the third row is chosen
                // and node b is used.
                var firstPathGrid = data.FirstOrDefault(pathGrid => pathGrid.Count > 1 && !pathGrid[1].IsEmpty);

                if (firstPathGrid == null)
                {
                    const string message = "Can't find first lesson";

                    Logger.Error(new InvalidCampaignPathDataException(message), message);
                    return;
                }

                var isUserPremium = await _subscriptionsStateManager.IsUserPremiumAsync(hasUiHandlers).ConfigureAwait(false);

                // The view model is built here only to get the node's Id for the lesson fetch
                // below.
                var view = new LearnPathEntryViewModel(firstPathGrid[1], 1, null, isUserPremium, true, false);

                var lesson = await GetLessonAsync(hasUiHandlers, view.Id, true).ConfigureAwait(false);

                if (lesson == null)
                    return;

                var lessonId = lesson.Id;

                var entryModels = GetLessonEntryModels(lesson, currentInstrument.Id, isUserPremium).ToList();

                // Entries are split by runtime type. Entries that are neither explanations nor
                // exercises are ignored.
                var explanations = entryModels.Where(l => l is ExplanationModel).Cast<ExplanationModel>().ToList();

                var explanationIds = explanations.Select(e => e.Id).ToList();

                var exercises = entryModels.Where(l => l is ExerciseModel).Cast<ExerciseModel>().ToList();

                var exerciseIds = exercises.Select(e => e.Id).ToList();

                // The two progress requests run one after the other for this lesson, and their
                // results are not used here.
                await _learnPathProgressFetcher.GetExerciseIdsWithAccomplishmentsAsync(hasUiHandlers, exerciseIds, lessonId).ConfigureAwait(false);
                await _learnPathProgressFetcher.GetExplanationIdsWithFinishedInfosAsync(hasUiHandlers, explanationIds, lessonId).ConfigureAwait(false);
            });

            // The progress preload starts right after the path preload is registered, not after
            // its callback has run.
            _learnPathProgressFetcher.Preload(hasUiHandlers, currentInstrument.InstrumentGroupId, campaignPathMarker);
        }

        private async Task<IReadOnlyList<IList<LearnPathNode>>> GetRootCampaignEntryCachedAsync(string campaignPathMarker, IHasUiHandlers hasUiHandlers, bool removeBusyIndicator = false)
        {
            // Unlike the preload path, this adds the default failure handlers, so a failed fetch
            // here reports the unexpected-error message.
            var handler = GetWebHandlerForRootCampaign(campaignPathMarker, hasUiHandlers)
                                     .WithDefaultFailureHandlers(hasUiHandlers, nameof(Resources.AppResources.ApplicationAnUnexpectedErrorOccuredMessage), "Something went wrong getting campaign path");

            if (removeBusyIndicator)
                handler.RemoveDefaultBusyHandling();

            return (await handler.FetchAsync()).Value;
        }

        private IWebRequestHandler<IReadOnlyList<IList<LearnPathNode>>> GetWebHandlerForRootCampaign(string campaignPathMarker, IHasUiHandlers hasUiHandlers)
        {
            // The request sends the two-letter language of CurrentCulture (for example "de" under
            // a German culture). The cache key uses only the class name, the method name and the
            // marker.
            return _webRequestManager.FetchCached(hasUiHandlers,
                (TaltatraClient client, CancellationToken cancellationToken) => client.GetMyLearnPathNodesAsync(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, campaignPathMarker, cancellationToken),
                nameof(LearnPathDataLoader), nameof(GetRootCampaignEntryCachedAsync), campaignPathMarker);
        }
    }
}
