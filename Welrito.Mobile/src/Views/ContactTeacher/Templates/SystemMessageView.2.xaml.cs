/*
 * Code-behind that only loads this Border's XAML layout.
 */
using Welrito.Mobile.Model.Chat;

namespace Welrito.Mobile.Views.ContactTeacher.Templates;

public partial class SystemMessageView : Border
{
    public SystemMessageView()
    {
        InitializeComponent();
    }
}
