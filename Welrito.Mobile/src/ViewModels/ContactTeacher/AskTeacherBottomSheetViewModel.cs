/*
 * Backs a bottom sheet for contacting a teacher. Its command shows the toolbar, then navigates to
 * the AI chat page and tells that page it was opened from here.
 */
using NLog;
using Prism.Navigation;
using Welrito.Common;
using Welrito.Mobile.BaseServices;
using Welrito.Mobile.ViewModels.Base;
using Welrito.Mobile.ViewModels.Commands;
using Welrito.Mobile.ViewModels.Events;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel;
using Welrito.Mobile.ConfigAndUser;
using Welrito.Mobile.Helper;
using Welrito.Mobile.UiProviders;

namespace Welrito.Mobile.ViewModels.ContactTeacher;

public partial class AskTeacherBottomSheetViewModel : BottomPopupViewModelBase, IInitialize
{
    public TeacherModel CurrentTeacher { get; private set; }
    
    public const string TeacherParamKey = "TeacherParamKey";
    
    public ICommand OpenAiChatCommand { get; }
    
    private ICommand _openAiChatCommand;
    private TeacherModel _currentTeacher;
    private ICommand _openForteCommand;
    
    public ICommand OpenForteCommand { get; }
    
    public AskTeacherBottomSheetViewModel(BaseServicesProvider baseServicesProvider)
        : base(baseServicesProvider, LogManager.GetCurrentClassLogger())
    {
        OpenAiChatCommand = new AsyncDelegateCommand(this, GetCommandName(nameof(OpenAiChatCommand)), com =>
        {
            // Published before the navigation call, so subscribers receive it first.
            EventAggregator.GetEvent<OnShowToolbarEvent>().Publish(true);

            // The path goes through MainPage and HamburgerPage to ChatPage. The true flag under
            // OpenedViaTeacherParamKey marks that the chat was opened via a teacher.
            NavigateForwardAsync("MainPage/HamburgerPage/%info/NavigationWrapperForAskTeacherBottomSheetViewModel/ChatPage", new NavigationParameters
            {
                { AiChatViewModel.OpenedViaTeacherParamKey, true }
            });

            // The navigation task is not awaited, so the command finishes right away.
            return Task.CompletedTask;
        });
    }
}
