/*
 * Picks the chat bubble view for each message by its runtime type: system, user and incoming
 * messages each get their own view, and any other item falls back to SfChat's default template.
 */
using Welrito.Mobile.Model.Chat;
using Syncfusion.XForms.Chat;
using Xamarin.Forms;

namespace Welrito.Mobile.Views.ContactTeacher.Templates;

public class CustomMessageTemplateSelector : ChatMessageTemplateSelector
{
    private readonly DataTemplate _teacherDataTemplate;
    private readonly DataTemplate _userDataTemplate;
    private readonly DataTemplate _systemDataTemplate;

    /// <summary>
    /// Each template is built once here and reused for every message the chat renders.
    /// </summary>
    public CustomMessageTemplateSelector(SfChat chat) : base(chat)
    {
        _teacherDataTemplate = new DataTemplate(typeof(TeacherMessageView));
        _systemDataTemplate = new DataTemplate(typeof(SystemMessageView));
        _userDataTemplate = new DataTemplate(typeof(UserMessageView));
    }

    /// <summary>
    /// The first matching type case wins, so an item matching several cases gets the earliest
    /// template listed.
    /// </summary>
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        return item switch
        {
            SystemMessage => _systemDataTemplate,
            UserMessage => _userDataTemplate,
            IncomingMessage => _teacherDataTemplate,
            _ => base.OnSelectTemplate(item, container)
        };
    }
}
