/*
 * Shows the last onboarding step after the skill evaluation. When navigation reaches the page, it
 * reads the stored evaluation result and puts it into a localized motivation text. Its finish
 * command continues onboarding on the intro page. The result read here is the one the skill level
 * page saves just before it navigates to this page.
 */
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Welrito.Mobile.Helper;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.BehaviorTracking;
using System.Windows.Input;

namespace Welrito.Mobile.ViewModels.Onboarding
{
    public class SkillLevelFinishedPageViewModel : PrismViewModelBase, INavigatingAware
    {
        public SkillLevelFinishedPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDeviceService deviceService,
            IBehaviorTracker behaviorTracker)
            : base(navigationService, pageDialogService, deviceService, behaviorTracker)
        {
        }

        private string _skillLevelEvaluationCompletedText;
        public string SkillLevelEvaluationCompletedText
        {
            get => _skillLevelEvaluationCompletedText;
            set => SetProperty(ref _skillLevelEvaluationCompletedText, value);
        }
        private ICommand _finishCommand;
        /// <summary>
        /// Built on first access and cached in the field, so bindings get the same command instance
        /// each time.
        /// </summary>
        public ICommand FinishCommand
        {
            get
            {
                return _finishCommand
                       ?? (_finishCommand = new BusinessAwareDelegateCommand(this, GetCommandName(), Finish));
            }
        }

        private async Task Finish()
        {
            var p = new NavigationParameters();
            p.Add("IsOnboarding", true);
            // Passes IsOnboarding = true, the same parameter the skill level page sends when it
            // skips this page, so the intro page is reached the same way on both paths.
            await NavigationService.NavigateAsync("IntroPage", p);
        }

        public async void OnNavigatingTo(INavigationParameters parameters)
        {
            // The stored integer level is passed as the format argument of the localized hint.
            int skillLevelEvaluationResult = await SkillLevelHelper.GetSkillEvaluationResultAsync();
            SkillLevelEvaluationCompletedText = ResxHelper.Localize("SkillLevelPageFinishedMotivationHint", skillLevelEvaluationResult);
        }

        /// <summary>
        /// Empty override: the back action does nothing on this page.
        /// </summary>
        public override async Task GoBackAsync()
        {
        }
    }
}
