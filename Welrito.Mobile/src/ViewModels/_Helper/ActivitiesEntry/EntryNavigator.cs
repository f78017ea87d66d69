/*
 * Chooses which page an entry opens and navigates to it. Activities entries open PianoMainPage
 * when the current instrument group's internal name is piano (ignoring case), and MainPage
 * otherwise. In both cases the entry is passed under "EntryModel". Lesson entries are dispatched
 * by type: violin tuner entries, explanations with or without video, and exercises each go to
 * their own page.
 */
using System;
using System.Linq;
using Welrito.Mobile.Helper.CurrentInstrumentHelper;
using Welrito.Mobile.Model.LearnPath;
using Welrito.Mobile.Model.TabbedPage;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.Interfaces.UI;
using System.Threading.Tasks;
using Welrito.Mobile.Model;
using Welrito.Mobile.Model.LearnPath.Exercises;
using Welrito.Mobile.Model.LearnPath.Explanations;
using Welrito.Mobile.Model.LearnPath.Tuner;
using Welrito.Mobile.Model.TabbedPage.Activities;
using Prism.Navigation;

namespace Welrito.Mobile.ViewModels._Helper.ActivitiesEntry
{
    public class EntryNavigator : IEntryNavigator
    {
        private readonly ICurrentInstrumentHelper _currentInstrumentHelper;

        public EntryNavigator(ICurrentInstrumentHelper currentInstrumentHelper)
        {
            _currentInstrumentHelper = currentInstrumentHelper;
        }

        /// <summary>
        /// Only the page name and parameters of the chosen page are used for navigation.
        /// </summary>
        public Task NavigateToEntryAsync(ActivitiesEntryBaseModel activitiesEntryBaseModel, PrismViewModelBase viewModelBase)
        {
            var pageInformation = GetMainPage(activitiesEntryBaseModel, viewModelBase);

            return viewModelBase.NavigateAsync(pageInformation.Page, pageInformation.NavigationParameters);
        }

        public PageWithNavigation GetMainPage(ActivitiesEntryBaseModel activitiesEntryBaseModel, IHasUiHandlers hasUiHandlers)
        {
            // For example, "Piano" or "PIANO" both select PianoMainPage.
            if (_currentInstrumentHelper.GetInstrumentGroupInternalName().Equals("piano", StringComparison.OrdinalIgnoreCase))
                return new PageWithNavigation("PianoMainPage", new NavigationParameters { { "EntryModel", activitiesEntryBaseModel } }, false);

            return new PageWithNavigation("MainPage", new NavigationParameters { { "EntryModel", activitiesEntryBaseModel } }, false);
        }

        /// <summary>
        /// Always returns the piano page, whatever the current instrument.
        /// </summary>
        public PageWithNavigation GetPianoMainPage(ActivitiesEntryBaseModel activitiesEntryBaseModel, IHasUiHandlers hasUiHandlers)
        {
            return new PageWithNavigation("PianoMainPage", new NavigationParameters { { "EntryModel", activitiesEntryBaseModel } }, false);
        }

        public async Task NavigateToEntryAsync(LessonEntryModel entryBaseModel, PrismViewModelBase viewModelBase)
        {
            // The first matching case wins; entry types that match no case complete without
            // navigating.
            switch (entryBaseModel)
            {
                // Listed before ExplanationModel, so a tuner entry reaches its own page even if it
                // would also match that later case.
                case ViolinTunerEntryModel tunerEntryModel:
                    await viewModelBase.NavigateAsync("ViolinTunerExplanationPage", new NavigationParameters { { "ExplanationModelNavParamKey", tunerEntryModel } }).ConfigureAwait(false);
                    break;
                case ExplanationModel explanationModel:
                    // If any explanation entry has a non-blank VideoUrl, the video page opens and
                    // receives only those entries. The Select is passed unevaluated, so each Uri
                    // is built when the receiving page enumerates it. A malformed URL throws at
                    // that point.
                    if (explanationModel.ExplanationEntryModels.FirstOrDefault(e => !string.IsNullOrWhiteSpace(e.VideoUrl)) != null)
                    {
                        await viewModelBase.NavigateAsync("VideoPage", new NavigationParameters { { "VideoParamKey", explanationModel.ExplanationEntryModels.Where(x => !string.IsNullOrWhiteSpace(x.VideoUrl)).Select(x => new VideoModel(new Uri(x.VideoUrl), x.ImageUrl, x.HtmlDescription, x.AutoContinue)) }, { "VideoIdParamKey", explanationModel.Id }, {"ExplanationModelParamKey", explanationModel } }).ConfigureAwait(false);
                        break;
                    }
                    else
                    {
                        await viewModelBase.NavigateAsync("ExplanationDetailPage", new NavigationParameters { { "ExplanationModelNavParamKey", explanationModel } }).ConfigureAwait(false);
                        break;
                    }
                // Exercises always open MainPage with their activities entry, without the piano
                // check that GetMainPage makes.
                case ExerciseModel exerciseModel:
                    await viewModelBase.NavigateAsync("MainPage", new NavigationParameters
                    {
                        {
                            "EntryModel",
                            exerciseModel.ActivitiesEntryBaseModel
                        }
                    }).ConfigureAwait(false);
                    break;
            }
        }
    }

}
