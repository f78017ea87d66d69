/*
 * Code-behind whose constructor only loads the view's XAML layout through InitializeComponent.
 */
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Chat;

public partial class OutgoingMessageAvatarView : ContentView
{
    public OutgoingMessageAvatarView()
    {
        InitializeComponent();
    }
}
